/*
 * Hides an Image and/or a Text on the same object at start. After Delay seconds it fades them in
 * for four seconds, then removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Animations
{
    public class StartFadein : MonoBehaviour
    {
        public float Delay;

        private float _timer;

        private Image _image;
        private Text _text;

        // Use this for initialization
        void Start()
        {
            _timer = 0;

            _image = GetComponent<Image>();
            _text = GetComponent<Text>();

            // Only alpha is reset, and the implicit bool check skips any component that is absent.
            if (_image)_image.color = new Color(_image.color.r, _image.color.g,_image.color.b,0);
            if (_text) _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, 0);
        }

        // Update is called once per frame
        void Update()
        {
            _timer += Time.deltaTime;

            if (_timer > Delay)
            {
                if (_timer < Delay + 4)
                {
                    // Lerp with a factor of deltaTime*8 closes a fixed share of the gap each frame
                    // (about 13% at 60 fps), so the image approaches 0.8 alpha and the text
                    // approaches 1.
                    if (_image) _image.color = Color.Lerp(_image.color, new Color(_image.color.r, _image.color.g, _image.color.b, 0.8f), Time.deltaTime * 8);
                    if (_text) _text.color = Color.Lerp(_text.color, new Color(_text.color.r, _text.color.g, _text.color.b, 1), Time.deltaTime * 8);
                }
                else
                {
                    // This removes only this script, and the colours stay wherever the fade left
                    // them.
                    Destroy(this);
                }
            }
        }
    }
}
