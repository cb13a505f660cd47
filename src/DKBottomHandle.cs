using UnityEngine;

/// <summary>
/// 英雄界面的底栏：五种属性的按钮和返回按钮
/// </summary>
public class DKBottomHandle : MonoBehaviour
{
    public static DKBottomHandle current;

    public UISprite[] bottomBtns;
    public UIButton backBtn;

    void Awake()
    {
        current = this;
    }

    public void SetBackBtnEnable(bool enable)
    {
        backBtn.isEnabled = enable;
    }
}
