using UnityEngine;

/*
 * Holds an easing curve set in the inspector; a straight line until one is set.
 */
public class CurveMono : MonoBehaviour
{
    public AnimationCurve m_Curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public float GetCurveValue(float pRate)
    {
        return m_Curve.Evaluate(pRate);
    }
}
