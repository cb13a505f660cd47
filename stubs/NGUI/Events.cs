// Stand-in for NGUI's event path: UICamera delivers a click to an object as NGUI does, by the OnClick
// message (a press by OnPress), which UIEventListener turns into its delegate; UIButton.isEnabled switches its collider; UIButtonMessage sends a
// message on a click.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>Sends an NGUI event message to the object, as NGUI's UICamera does.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A click on the object, unless its collider is off (a disabled button).</summary>
    public static bool Click(GameObject go)
    {
        var c = go.GetComponent<Collider>();
        if (c != null && !c.enabled) return false;
        Notify(go, "OnClick", null);
        return true;
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }

    public static UIEventListener Get(GameObject go)
    {
        var listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get { var c = GetComponent<Collider>(); return c == null || c.enabled; }
        set { var c = GetComponent<Collider>(); if (c != null) c.enabled = value; }
    }
}

/// <summary>NGUI's UIButtonMessage: a click sends functionName to the target (or to this object).</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick() { (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}
