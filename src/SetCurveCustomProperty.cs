/*
 * Runs in edit mode as well. When DoSetCustomProperty receives the clip named in curveClip, it
 * writes overrideCurve and overrideTarget onto that clip as custom properties and then removes
 * itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetCurveCustomProperty : MonoBehaviour {

    public Curve overrideCurve;
    public Transform overrideTarget;

    /// <summary>
    /// 来源于哪个clip 
    /// </summary>
    public CurveClip curveClip;

    void Start()
    {

    }

    public void DoSetCustomProperty(CurveClip clip)
    {
        // Calls with any other clip are ignored and leave the component in place.
        if (curveClip != clip)
        {
            return;
        }
        Logger.Log("DoSetCustomProperty", overrideCurve, overrideTarget);
        clip.SetCustomProperty("overrideCurve", overrideCurve);
        clip.SetCustomProperty("overrideTarget", overrideTarget);
        // DestroyImmediate removes the component at once, so the properties are applied only one
        // time.
        DestroyImmediate(this);
    }
}
