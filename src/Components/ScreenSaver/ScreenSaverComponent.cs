/*
 * Bouncing-logo screen saver. Start picks a random normalized direction and halves the logo size
 * for edge tests. Each Update predicts the next position, points any axis that would cross the
 * parent's rect back inward, then moves the logo. Kill fades the logo out over 0.1 seconds through
 * an Anim component and destroys the object, and WaitKillOver lets a coroutine wait while State is
 * Killing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.ScreenSaver
{
    public static class AbstractScreenSaverComponentExtension
    {
        /// <summary>
        /// Returns as soon as State is no longer Killing, so it does not wait at all if Kill was
        /// never called.
        /// </summary>
        public static IEnumerator WaitKillOver(this IScreenSaverComponent screenSaverComponent)
        {
            while (screenSaverComponent.State == ScreenSaverState.Killing)
            {
                yield return null;
            }
        }
    }

    public class ScreenSaverComponent : MonoBehaviour, IScreenSaverComponent
    {
        public CanvasGroup LogoCanvas;
        public RectTransform LogoRectTransform;

        private RectTransform _parentRectTransform;
        private Vector3 _direction;
        private const float Speed = 10f;

        /// <summary>
        /// Full logo size. Start halves it to 128 by 64, which is used as the distance from the
        /// logo's position to each edge.
        /// </summary>
        private Vector2 _logoSize = new Vector2(256f, 128f);

        public ScreenSaverState State { get; private set; }

        public void Start()
        {
            _direction = new Vector3();
            // Each component is drawn from -1 to 1 and then normalized, so the logo moves at 10
            // units per second in any direction.
            _direction.x = Random.Range(-1f, 1f);
            _direction.y = Random.Range(-1f, 1f);
            _direction.Normalize();

            _logoSize *= 0.5f;

            _parentRectTransform = transform as RectTransform;
        }

        public void Update()
        {
            var nextFrameLogoPos = LogoRectTransform.localPosition + _direction * Time.deltaTime * Speed;

            // Setting the sign with Abs instead of flipping it keeps a logo that is already past a
            // wall heading inward, rather than reversing every frame.
            if (nextFrameLogoPos.x + _logoSize.x > _parentRectTransform.rect.x + _parentRectTransform.rect.width)
            {
                _direction.x = -Mathf.Abs(_direction.x);
            }
            else if (nextFrameLogoPos.x - _logoSize.x < _parentRectTransform.rect.x)
            {
                _direction.x = Mathf.Abs(_direction.x);
            }

            if (nextFrameLogoPos.y + _logoSize.y > _parentRectTransform.rect.y + _parentRectTransform.rect.height)
            {
                _direction.y = -Mathf.Abs(_direction.y);
            }
            else if (nextFrameLogoPos.y - _logoSize.y < _parentRectTransform.rect.y)
            {
                _direction.y = Mathf.Abs(_direction.y);
            }

            LogoRectTransform.Translate(_direction * Time.deltaTime * Speed);
        }

        public void Kill()
        {
            State = ScreenSaverState.Killing;

            var anim = gameObject.AddComponent<Anim>();
            anim.Duration = 0.1f;
            anim.OnProgress = (p) =>
            {
                LogoCanvas.alpha = 1f - p;
            };
            anim.OnFinish = () =>
            {
                LogoCanvas.alpha = 0f;
                State = ScreenSaverState.Killed;
                Destroy(gameObject);
            };
        }
    }
}
