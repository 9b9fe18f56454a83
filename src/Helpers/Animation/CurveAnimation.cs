/*
 * Maps values between the Min..Max rectangle and the curve's normalized space, so a curve drawn
 * over 0..1 can be applied to real ranges.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers.Animation
{ 
    public class CurveAnimation : MonoBehaviour
    {
        public AnimationCurve Curve;
        public Vector2 Min;
        public Vector2 Max;

        /// <summary>
        /// For example, with Min (10,0) and Max (30,100), an x of 20 gives abscissa 0.5, and a
        /// curve value of 0.25 there yields a y of 25.
        /// </summary>
        public float GetYFromX(float x)
        {
            return GetYfromOrdinate(Curve.Evaluate(GetAbscissFromX(x)));
        }

        public float GetYFromAbsciss(float absciss)
        {
            return GetYfromOrdinate(Curve.Evaluate(absciss));
        }

        public float GetAbscissFromX(float x)
        {
            return (x - Min.x) / Mathf.Abs(Max.x - Min.x);
        }

        public float GetOrdinateFromY(float y)
        {
            return (y - Min.y) / Mathf.Abs(Max.y - Min.y);
        }

        public float GetXFromAbsciss(float absciss)
        {
            return Min.x + absciss*Mathf.Abs(Max.x - Min.x);
        }

        public float GetYfromOrdinate(float ordinate)
        {
            return Min.y + ordinate*Mathf.Abs(Max.y - Min.y);
        }
    }
}
