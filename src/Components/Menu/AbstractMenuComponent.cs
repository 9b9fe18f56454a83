/*
 * Base for menu views. It declares the loading, fading, refresh and activation steps that
 * subclasses provide, and it offers shared lookups over the current button ordering. GetMedias
 * returns the neighbours of a media id for previous and next navigation, GetButton finds a button
 * by id, and WaitReady lets coroutines wait until a subclass sets IsReady. On destruction it tears
 * down its nested canvases.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Assets.Scripts.Components.NavigationHelpers;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;
using Button = Renvetec.Api.Common.Button;

namespace Assets.Scripts.Components.Menu
{
    [RequireComponent(typeof(Animator))]
    public abstract class AbstractMenuComponent : MonoBehaviour
    {
        public GameObject StagePrefab;
        public GameObject IsEmpty;
        public Image BackgroundImage;
        public Animator Animator;
        public GameObject _container;
        public ViewComponent View;
        /// <summary>
        /// Buttons in the order currently shown. GetMedias searches this list, not Menu.Buttons.
        /// </summary>
        public List<Button> CurrentOrdering;

        public bool IsReady { get; set; }
        public Renvetec.Api.Common.Menu Menu { get; set; }

        protected bool _isUnloading;
        protected bool _isReload;

        public int MenuIndex;
        public string SortMethod;

        protected abstract IEnumerator InitMenu();
        public abstract IEnumerator ReInstanciateButtons();
        /// <summary>
        /// Runs the subclass rebuild as a coroutine on this object, so the rebuild stops if this
        /// object is deactivated or destroyed.
        /// </summary>
        public void ReInstanciate()
        {
            StartCoroutine(ReInstanciateButtons());
        }

        public abstract void OnFadeInCompleted();
        public abstract void OnFadeOutCompleted();
        public abstract void FadeOut();
        public abstract void FadeIn();
        public abstract void Reload();
        public abstract void SetActive(bool value);

        public abstract void RefreshButton(Button btn);
        public abstract void RefreshPage();
        public abstract void RefreshButtonLayout();

        void OnDestroy()
        {
            // Destroys each canvas's direct children and then the Canvas component itself.
            // GetComponentsInChildren also returns a Canvas on this object.
            foreach (UnityEngine.Canvas canvas in GetComponentsInChildren<UnityEngine.Canvas>())
            {
                foreach (Transform child in canvas.transform)
                {
                    Destroy(child.gameObject);
                }
                Destroy(canvas);
            }
        }

        /// <summary>
        /// A linear search that returns -1 when the id is absent.
        /// </summary>
        private int GetMediaIndex(System.Guid currentId, List<Button> target)
        {
            for (int mediaIndex = 0; mediaIndex < target.Count; mediaIndex++)
            {
                if (target[mediaIndex].Id == currentId)
                {
                    return mediaIndex;
                }
            }
            return -1;
        }

        public System.Guid[] GetMedias(System.Guid currentId, bool playableOnly)
        {
            var target = CurrentOrdering;
            // With playableOnly, only folder and video buttons count, so the neighbours skip all
            // other button types.
            if (playableOnly)
            {
                target = CurrentOrdering.Where(button => button.Type == Renvetec.Api.Common.ButtonType.Folder ||
                                                         button.Type == Renvetec.Api.Common.ButtonType.Video).ToList();
            }
            int mediaIndex = GetMediaIndex(currentId, target);
            System.Guid[] medias = new System.Guid[3];
            // Slots 0, 1 and 2 hold the previous, current and next id, and out-of-range slots get
            // Guid.Empty. With ordering [A,B,C] and current C, the result is [B,C,Empty]. With an
            // absent id, mediaIndex is -1, so the result is [Empty,Empty,first item].
            for (int i = -1; i < 2; i++)
            {
                int index = mediaIndex + i;

                if (index < 0 || index >= target.Count)
                {
                    medias[i + 1] = System.Guid.Empty;
                    continue;
                }

                Button button = target[index];

                medias[i+1] = button.Id;
            }
            return medias;
        }

        public Button GetButton(System.Guid currentId)
        {
            // Returns the first button in CurrentOrdering whose Id matches, or null.
            for (int mediaIndex = 0; mediaIndex < Menu.Buttons.Length; mediaIndex++)
            {
                if (CurrentOrdering[mediaIndex].Id == currentId)
                {
                    return CurrentOrdering[mediaIndex];
                }
            }
            return null;
        }

        public IEnumerator WaitReady()
        {
            // Polls once per frame until IsReady becomes true, with no timeout.
            while (!IsReady)
            {
                yield return null;
            }
        }
    }
}
