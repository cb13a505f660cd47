/*
 * Shows an enemy's immune attributes as a row of sprites cloned from sp_attr, one per attribute
 * and keyed by attribute in dic_attr. SetAttr rebuilds the row and hides the whole object when the
 * list is empty. Show pops one attribute's sprite and reveals its shied child, and Hide turns off
 * every shied child. Show depends on SetAttr having filled the dictionary first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KLib;
using DG.Tweening;

public class UIEnemyImmune : PanelEx<object>
{
    private UISprite sp_attr;
    private UIGrid grid;

    private Dictionary<int, UISprite> dic_attr = new Dictionary<int, UISprite>();

    private Vector3 startScale;
    private Vector3 middleScale;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        startScale = sp_attr.transform.localScale;
        // The peak scale is 0.5 larger on each axis, so a start scale of (1,1,1) pops to
        // (1.5,1.5,1.5).
        middleScale = startScale + new Vector3(0.5f, 0.5f, 0.5f);
        UIExtension.SafeSetActive(sp_attr, false);
    }

    public void SetAttr(IList<int> list_attr)
    {
        dic_attr.Clear();
        gameObject.SetActive(list_attr.Count != 0);
        List<Transform> childs = grid.GetChildList();
        foreach (Transform child in childs)
        {
            // Destroy only takes effect at the end of the frame, so detaching first removes the
            // old sprites from the grid right away.
            child.parent = null;
            Destroy(child.gameObject);
        }

        for (int i = 0; i < list_attr.Count; i++)
        {
            GameObject go = Instantiate(sp_attr.gameObject) as GameObject;
            go.SetActive(true);
            grid.AddChild(go.transform);
            go.transform.localScale = startScale;
            UISprite sp = go.GetComponent<UISprite>();
            sp.spriteName = "immune_" + list_attr[i];
            this.SearchChild(sp, "shied").SetActive(false);
            // Dictionary.Add throws if the list repeats an attribute.
            dic_attr.Add(list_attr[i], sp);
        }
    }

    public void Show(int attr)
    {
        // An unknown attribute is logged and nothing is shown.
        if (!dic_attr.ContainsKey(attr))
        {
            Logger.LogError("不存在的免疫属性", attr);
            return;
        }
        UISprite sp = dic_attr[attr];
        // Killing the running tweens lets a repeated Show restart the pop from startScale instead
        // of stacking on a half-finished one.
        DOTween.Kill(sp.transform);
        sp.transform.localScale = startScale;
        this.SearchChild(sp, "shied").SetActive(true);
        // The sprite grows linearly for 0.2 s, then eases back over 0.2 s, while the shield stays
        // visible until Hide.
        sp.transform.DOScale(middleScale, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            sp.transform.DOScale(startScale, 0.2f).SetEase(Ease.OutQuad);
        });

    }

    public void Hide()
    {
        foreach(UISprite sp  in dic_attr.Values)
        {
            this.SearchChild(sp, "shied").SetActive(false);
        }
    } 

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
    }

    protected override void onActive()
    {
        base.onActive();

    }
    void _ClickHandler(GameObject btn)
    {

    }

    protected override void onSleep()
    {
        base.onSleep();
    }

    protected override void onDispose()
    {
        base.onDispose();
    }

}
