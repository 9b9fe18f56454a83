/*
 * Question popup with a variable set of answer buttons. Init must run before Start: it
 * instantiates one answer per model from the prefab inside AnswerContainer, fills the title and
 * disclaimer, hooks an optional cancel callback and chains the buttons left and right. In portrait
 * orientation, Start then replaces the horizontal layout with a vertical one and selects the first
 * answer marked as default. DestroyThis lets an answer close the popup, and WaitForClose lets
 * callers wait for that.
 */
using Assets.Scripts.Models.Buttons;
using Assets.Scripts.Models.Popups;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.Components.Popups
{
    public class SimpleFlexibleQuestionPopupComponent : MonoBehaviour
    {
        public Text Title;
        public Text Disclaimer;

        public GameObject AnswerContainer;
        public GameObject AnswerPrefab;
        private bool _isDisposed;

        protected SimpleFlexibleAnswerComponent[] Answers;
        protected bool _isInit;
        /// <summary>
        /// Runs as a coroutine so the layout swap can wait a frame. If Init has not run, nothing
        /// happens, and no default answer is selected either.
        /// </summary>
        private IEnumerator Start()
        {
            if (!_isInit)
                yield break;

            if(Screen.orientation == ScreenOrientation.Portrait)
            {
                // Destroy only takes effect at the end of the frame, so the one-frame wait lets
                // the horizontal group go before the vertical group is added to the same object.
                Destroy(AnswerContainer.GetComponent<HorizontalLayoutGroup>());
                yield return null;
                var group = AnswerContainer.AddComponent<VerticalLayoutGroup>();
                group.childForceExpandHeight = false;
                group.childAlignment = TextAnchor.LowerCenter;
            }

            RefreshSelection();
        }

        /// <summary>
        /// Selects the first answer whose model is DefaultSelected. If no answer is, the
        /// ViewComponent's selection is left unchanged.
        /// </summary>
        private void RefreshSelection()
        {
            foreach (var answer in Answers)
            {
                if (answer.Model.DefaultSelected)
                {
                    GetComponent<NavigationHelpers.ViewComponent>().SelectedElement = answer.Button.gameObject;
                    return;
                }
            }
        }

        /// <summary>
        /// answers must not be null. An empty array leaves Answers empty, so nothing is selected
        /// and DefaultAnswer returns null.
        /// </summary>
        public void Init(SimpleFlexibleAnswerModel[] answers, string title, string disclaimer, UnityAction onCancel = null)
        {
            var answerList = new System.Collections.Generic.List<SimpleFlexibleAnswerComponent>();
            foreach (var simpleFlexibleAnswerModel in answers)
            {
                answerList.Add(InstanciateAnswer(simpleFlexibleAnswerModel));
            }

            Answers = answerList.ToArray();

            Title.text = title;
            Disclaimer.text = disclaimer;

            if (onCancel != null)
                GetComponent<NavigationHelpers.ViewComponent>().OnCancel.AddListener(onCancel);

            SetNavigation();

            _isInit = true;
        }

        /// <summary>
        /// Builds an explicit left-right chain in order. With A, B and C, A gets right B, B gets
        /// left A and right C, and C gets left B. Up and down links stay unset.
        /// </summary>
        private void SetNavigation()
        {
            SimpleFlexibleAnswerComponent previousButton = null;
            foreach (var answer in Answers)
            {
                answer.Button.navigation = new Navigation()
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnLeft = previousButton != null ? previousButton.Button : null,
                };

                if (previousButton != null)
                {
                    // Navigation is a struct, so it is rebuilt whole; the earlier selectOnLeft is
                    // read back so that link survives.
                    previousButton.Button.navigation = new Navigation()
                    {
                        mode = Navigation.Mode.Explicit,
                        selectOnRight = answer.Button,
                        selectOnLeft = previousButton.Button.navigation.selectOnLeft
                    };
                }

                previousButton = answer;
            }
        }

        private SimpleFlexibleAnswerComponent InstanciateAnswer(SimpleFlexibleAnswerModel answer)
        {
            // The prefab must carry a SimpleFlexibleAnswerComponent, which is initialised here
            // with this popup as its parent.
            var answerObject = Assets.Scripts.Helpers.GUIHelper.Instanciate(AnswerPrefab, AnswerContainer);
            var answerComponent = answerObject.GetComponent<SimpleFlexibleAnswerComponent>();
            answerComponent.Init(answer, this);

            if (answer.ButtonTimerModel != null)
            {
                AddButtonTimer(answerComponent.gameObject, answer.ButtonTimerModel);
            }
            return answerComponent;
        }

        private void AddButtonTimer(GameObject target, ButtonTimerModel buttonTimerModel)
        {
            // Only answers that have a ButtonTimerModel get a timer, added to the answer's own
            // GameObject.
            var buttonTimer = target.AddComponent<global::Assets.Prefabs.UI.Buttons.ButtonTimer>();
            buttonTimer.Init(buttonTimerModel);
        }

        public void DestroyThis()
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            _isDisposed = true;
        }

        public IEnumerator WaitForClose()
        {
            while (!_isDisposed)
                yield return null;
        }

        public Selectable DefaultAnswer
        {
            // Returns the first answer's button, or null when there are no answers, whatever
            // DefaultSelected says.
            get { return Answers.FirstOrDefault() != null ? Answers.FirstOrDefault().Button : null; }
        }
    }
}
