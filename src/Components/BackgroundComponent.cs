/*
 * Fades a background in and out with its Animator's FadeIn and FadeOut triggers, and destroys the
 * object once a fade-out requested by Kill completes.
 */
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class BackgroundComponent : MonoBehaviour
    {
        private bool _kill;
        private Animator _animator;
        
        private void Start()
        {
            _animator = gameObject.GetComponent<Animator>();
        }
        
        public void Kill()
        {
            // Set before any fade starts so that FadeOutcompleted, which runs when the fade-out
            // ends, knows to destroy the object.
            _kill = true;
            
            Debug.Log("Kill me" + _kill);
            // Kill can be called before Start has cached the Animator, as FadeIn can.
            if (_animator == null)
            {
                _animator = gameObject.GetComponent<Animator>();
            }

            if (_animator != null)
            {
                _animator.SetTrigger("FadeOut");
            }
            else
            {
                // Without an Animator it tries a FadeOut tween instead, and destroys the object at
                // once if the tween cannot run.
                var success = this.RunTween("FadeOut");
                if (success == false)
                {
                    Destroy(gameObject);
                }
            }
        }

        public void FadeIn()
        {
            if (_animator == null)
            {
                _animator = gameObject.GetComponent<Animator>();
            }

            if (_animator != null)
            {
                _animator.SetTrigger("FadeIn");
            }
        }

        public void FadeOutcompleted()
        {
            Debug.Log("Killed " + _kill);
            // Only a fade-out started by Kill ends in destruction, delayed by 0.1 seconds; any
            // other fade-out leaves the object alive.
            if (_kill)
                Destroy(gameObject, 0.1f);
        }

        public void OnFadeInCompleted()
        {
        }
    }
}
