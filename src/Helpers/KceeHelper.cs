/*
 * Raises onKc once the buttons listed in keycodes are pressed in order. Update tracks the time
 * since the first match and since the latest match. On each key-down it restarts the sequence if
 * the expected button was missed, or if timeCode or timeKey was reached, and then advances on a
 * match. The static getters return fixed five-entry sequences for keycodes.
 */
using Assets.Scripts.Business.Enum;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Helpers
{
	//Name needs to stay for serialization
    public class KceeHelper : MonoBehaviour
    {

        public float timeKey;
		public float timeCode;

        public UnityEvent onKc;

        public InputEnum[] keycodes;

        int index = 0;

        float timeSinceStartCode = 0;
        float timeSinceLastKey = 0;

		void Start()
		{
							
		}
        void Update()
        {
            timeSinceLastKey += Time.deltaTime;
            timeSinceStartCode += Time.deltaTime ;


            if (!Input.anyKeyDown)
                return;

            // A wrong press resets to the start and is then checked again as a first press. With
            // Up,3,3,8,1, the presses Up,3,Up leave index at 1.
            if (!Input.GetButtonDown (keycodes [index].ToString ()) || timeSinceStartCode >= timeCode || timeSinceLastKey >= timeKey) {
                index = 0;

            }

            if (Input.GetButtonDown (keycodes [index].ToString ())) {
                if (index == 0) {
                    timeSinceStartCode = 0;
                }
                timeSinceLastKey = 0;
                index++;
                if (index >= keycodes.Length) {
                    if (onKc != null) {
                        onKc.Invoke ();
                    }
                    index = 0;
                }
                    
		}
            

        }

		public static InputEnum[] GetReadOnlyCode()
		{
			return new[]
			{
				InputEnum.Up, InputEnum.key_3, InputEnum.key_3, InputEnum.key_8, InputEnum.key_1
			};
		}

		public static InputEnum[] GetIntegratorCode()
		{
			return new[]
			{
				InputEnum.Up, InputEnum.key_6, InputEnum.key_2, InputEnum.key_1, InputEnum.key_9
			};
		}

		public static InputEnum[] GetStandardCode()
		{
			return new[]
			{
				InputEnum.Up, InputEnum.key_1, InputEnum.key_0, InputEnum.key_6, InputEnum.key_5
			};
		}
    }
}
