using UnityEngine;

namespace Assets.Scripts.Components
{
    public class LoaderSpiner : MonoBehaviour
    {
        public LoaderSpiner()
        {

        }

        // Use this for initialization
        void Start ()
	    {
	        // Ten steps of -36 degrees each second make one full turn per second, whatever the
	        // frame rate.
	        InvokeRepeating("Rotate", 0, 0.1f);
	    }
	
        // Update is called once per frame
	void Update ()
	    {

        }

        void Rotate()
        {
                transform.Rotate(new Vector3(0, 0, -36));
        }
    }
}
