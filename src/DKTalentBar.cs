using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 天赋栏：每种颜色连线消除的积木攒到 talentNeed 个，掉落这个颜色英雄的天赋：
/// 天赋1 炸弹、天赋4和5 火焰（飞弹炸掉一个积木，换成天赋积木）、天赋2 白蜘蛛炸掉障碍、天赋3 换出一个新积木；
/// 没有这个颜色的英雄时，显示禁止天赋。连线时预览要增加的值。
/// </summary>
public class DKTalentBar : MonoBehaviour
{
    public static DKTalentBar current;
    /// <summary>
    /// 每种颜色预览增加的值
    /// </summary>
    public List<UILabel> previewLabels = new List<UILabel>();
    /// <summary>
    /// 每种颜色攒的值
    /// </summary>
    public List<UISprite> bars = new List<UISprite>();
    public int talentNeed = 10;
    int[] values = new int[5];
    DKExchangeAction exchangeAction = new DKExchangeAction();
    DKFlyBombAction flyBombAction;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 天赋栏里每种颜色英雄的攻击和等级
    /// </summary>
    void Start()
    {
        for (int i = 0; i < 5; i++)
        {
            HeroVO hero = getHero(i);
            DKAtkLabel.current.atkLabels[i].text = hero != null ? hero.Attack.ToString() : "";
            DKAtkLabel.current.lvlLabels[i].text = hero != null ? "Lv" + hero.Level : "";
        }
    }

    HeroVO getHero(int colour)
    {
        return BattleModel.Instance.Heros.Find(h => h.Attr == colour + 1);
    }

    /// <summary>
    /// 连线时预览这种颜色要增加的值
    /// </summary>
    public void ShowValue(BLOCK_TYPE type, int n)
    {
        previewLabels[(int)type].gameObject.SetActive(true);
        previewLabels[(int)type].text = "+" + n;
    }

    /// <summary>
    /// 不再显示这种颜色的预览值
    /// </summary>
    public void backValueNotShow(BLOCK_TYPE type)
    {
        previewLabels[(int)type].gameObject.SetActive(false);
    }

    /// <summary>
    /// 消除了 n 个这种颜色的积木；攒满时掉落天赋，返回 true
    /// </summary>
    public bool AddValue(BLOCK_TYPE type, int n)
    {
        int i = (int)type;
        values[i] += n;
        bool full = values[i] >= talentNeed;
        if (full)
        {
            values[i] -= talentNeed;
            DropTalent(i);
        }
        bars[i].fillAmount = (float)values[i] / talentNeed;
        return full;
    }

    void DropTalent(int colour)
    {
        HeroVO hero = getHero(colour);
        if (hero == null)
        {
            DKBlockBoard.current.DoStartCoroutine(ShowForbid(colour));
            return;
        }
        switch (hero.Skill)
        {
            case 2:
                if (flyBombAction == null)
                {
                    flyBombAction = new DKFlyBombAction();
                }
                flyBombAction.DoExecute();
                break;
            case 3:
                GameObject icon = Instantiate(Resources.Load("Battle/Scene/Talent/exchange")) as GameObject;
                icon.transform.position = DKUtils.bbCamera.ScreenToWorldPoint(DKUtils.uiCamera.WorldToScreenPoint(bars[colour].transform.position));
                exchangeAction.DoExecute(icon.transform);
                break;
            default:
                XY xy = DKUtils.getRandCanClearBlock(new XY(-1, -1));
                if (xy.x >= 0)
                {
                    DoSpecTalentDrop(DKBlockManager.GetBlock(xy.y, xy.x), hero.Skill == 1 ? 23 : 26, () => { });
                }
                break;
        }
    }

    IEnumerator ShowForbid(int colour)
    {
        int uid = DKID.id;
        DKBlockManager.AddBlockActionInHandleList(uid, "forbid talent");
        GameObject go = Instantiate(Resources.Load("Battle/Scene/Talent/forbid")) as GameObject;
        DKBlock forbid = go.GetComponent<DKBlock>();
        go.transform.position = bars[colour].transform.position;
        DKForbidTalent talent = new DKForbidTalent();
        talent.OnExecute(forbid, 2);
        yield return new WaitForSeconds(0.5f);
        talent.OnExecute(forbid, 1);
        yield return new WaitForSeconds(1);
        talent.OnDone(forbid);
        yield return new WaitForSeconds(1.3f);
        DKUtils.DoDone(uid);
    }

    /// <summary>
    /// 天赋飞弹炸掉这个积木，换成指定的天赋积木，然后调 onDone
    /// </summary>
    public void DoSpecTalentDrop(DKBlock b, int blockId, Action onDone)
    {
        XY xy = b.getXY();
        GameObject ball = Instantiate(Resources.Load("Battle/Scene/Talent/flyBall")) as GameObject;
        ball.transform.position = b.transform.position + new Vector3(0, 3, 0);
        DKFlyBombBall fly = ball.GetComponent<DKFlyBombBall>();
        int uid = DKID.id;
        DKBlockManager.AddBlockActionInHandleList(uid, "talent drop");
        fly.OnComplete = () =>
        {
            DKBlockBoard.current.GenerateBlock2(blockId.ToString(), DKBlockBoard.current.transform, xy.x, xy.y);
            DKUtils.DoDone(uid);
            onDone();
        };
        fly.FlyToTarget(b.transform.position, 0, 0.4f, b, false, false);
    }
}
