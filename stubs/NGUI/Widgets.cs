// Stand-in for NGUI's widgets (global namespace, as NGUI is): they only hold their values.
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

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;
}

public class UIRoot : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
    [SerializeField] float mValue = 1;
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }
