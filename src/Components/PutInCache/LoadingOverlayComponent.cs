/*
 * Loading overlay that fires the Animator's Open trigger at Start and removes its GameObject when
 * Destroy is called. It needs an Animator on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.PutInCache
{
    public class LoadingOverlayComponent : MonoBehaviour
    {
        public Text Message;

        public Text Disclaimer;

        private void Start()
        {
            GetComponent<Animator>().SetTrigger("Open");
        }

        private void Update()
        {
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
