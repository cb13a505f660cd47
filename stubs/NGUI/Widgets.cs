// Stand-in for NGUI's widgets (global namespace, as NGUI is): they only hold their values.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [SerializeField] float mAlpha = 1;
    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
    public int depth;
    public Color color = Color.white;
    public int width = 100, height = 100;
    public override float alpha { get { return color.a; } set { color.a = value; } }
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    public string text { get { return mText; } set { mText = value ?? ""; } }
}

/// <summary>A text field: the Player's `type` command sets its value, which its label shows.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] string mValue = "";
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            var shown = label != null ? label : GetComponent<UILabel>();
            if (shown != null) shown.text = mValue;
        }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public float fillAmount = 1;
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;

    /// <summary>The clipped area in the panel's space: centre x, y and size x, y.</summary>
    public Vector4 baseClipRegion = new Vector4(0, 0, 720, 1280);

    /// <summary>Moves the target by what keeps its bounds (in this panel's space) over the clip region:
    /// inside it when smaller, covering it when larger.</summary>
    public bool ConstrainTargetToBounds(Transform target, ref Bounds targetBounds, bool immediate)
    {
        var offset = Vector3.zero;
        for (int i = 0; i < 2; i++)
        {
            float lo = targetBounds.min[i], hi = targetBounds.max[i];
            float areaLo = (i == 0 ? baseClipRegion.x - baseClipRegion.z / 2 : baseClipRegion.y - baseClipRegion.w / 2);
            float areaHi = areaLo + (i == 0 ? baseClipRegion.z : baseClipRegion.w);
            bool larger = hi - lo > areaHi - areaLo;
            if (larger ? lo > areaLo : lo < areaLo) offset[i] = areaLo - lo;
            else if (larger ? hi < areaHi : hi > areaHi) offset[i] = areaHi - hi;
        }
        if (offset == Vector3.zero) return false;
        target.localPosition += offset;
        targetBounds.center += offset;
        return true;
    }
}

public class UIRoot : MonoBehaviour { }

/// <summary>Lays out its active children in rows of maxPerLine (0: one row), cellWidth by cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;
    public int maxPerLine;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
        return list;
    }
    public void AddChild(Transform t)
    {
        t.SetParent(transform, false);
        Reposition();
    }
    public void Reposition()
    {
        int i = 0;
        foreach (var t in GetChildList())
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, 0);
            i++;
        }
    }
}

/// <summary>A scrolled list; nothing scrolls here, so a reset has nothing to do.</summary>
public class UIScrollView : MonoBehaviour
{
    public void ResetPosition() { }
}

/// <summary>Drags its target inside panelRegion; mBounds holds the target's content bounds in the panel's space.</summary>
public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public UIPanel panelRegion;
    Bounds mBounds;

    void FindPanel()
    {
        if (panelRegion == null) panelRegion = GetComponentInParent<UIPanel>();
    }

    void UpdateBounds()
    {
        var space = panelRegion.transform;
        bool first = true;
        foreach (var w in target.GetComponentsInChildren<UIWidget>(true))
        {
            var c = space.InverseTransformPoint(w.transform.position);
            var b = new Bounds(c, new Vector3(w.width, w.height, 0));
            if (first) { mBounds = b; first = false; }
            else { mBounds.Encapsulate(b.min); mBounds.Encapsulate(b.max); }
        }
    }
}

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}

/// <summary>Runs over time from its start: delay, then duration; calls onFinished at the end.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay, duration = 1;
    public System.Collections.Generic.List<EventDelegate> onFinished = new System.Collections.Generic.List<EventDelegate>();
    float elapsed;

    public void ResetToBeginning() { elapsed = 0; Sample(0); }
    protected abstract void Sample(float factor);

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed - delay;
        if (t < 0) return;
        Sample(Mathf.Clamp01(duration > 0 ? t / duration : 1));
        if (t >= duration)
        {
            enabled = false;
            foreach (var d in onFinished.ToArray()) d.Execute();
        }
    }
}

public class EventDelegate
{
    readonly System.Action callback;
    public EventDelegate(System.Action callback) { this.callback = callback; }
    public void Execute() { callback(); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Sample(float factor)
    {
        var rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}
