using UnityEngine;

namespace Assets.Scripts
{ 
    public class QuitOnEscape : MonoBehaviour {


        // Update is called once per frame
        void Update () {

            // GetKey is true on every frame the key is held, not only the first.
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
            }
        }
    }

}
