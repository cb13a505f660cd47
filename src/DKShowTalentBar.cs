/*
 * Toggles a talent board on click. The board, its block objects, five attack and level label
 * pairs, and the matching hero info objects are shown or hidden together. Start hides the board
 * and sets the static current. Clicks are ignored while the battle has ended, a tutorial UI is
 * showing, a flow is running, the game is paused, or a toggle is in progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKShowTalentBar : MonoBehaviour
{
    static public DKShowTalentBar current;
    public GameObject talentBoardGo;
    public List<UISprite> talent2Obj = new List<UISprite>();
    public List<DKBlock> talentsObj = new List<DKBlock>();
    private bool isProcessShowTalent = false;
    private bool isTalentAreaShow = false;

    void Start ()
    {
        if (talentBoardGo != null)
        {
            talentBoardGo.SetActive (false);
        }
        current = this;
    }

    void Update ()
    {
    }

    public void ShowTalentArea (bool b)
    {
        isProcessShowTalent = true;
        isTalentAreaShow = b;
        if (talentBoardGo != null)
        {
            talentBoardGo.SetActive (b);
            foreach (DKBlock talent in talentsObj)
            {
                if (talent != null && talent.gameObject != null)
                {
                    talent.gameObject.SetActive (b);
                }
            }
            // Sprites in talent2Obj are shown only when the common battle data asks for the
            // mask-based board, but they are hidden on every close.
            if (DKBlockManager.current.commonData.battleCommon.talentInfoBoardNeedFormMask || !b)
            {
                foreach (UISprite talent in talent2Obj)
                {
                    if (talent != null && talent.gameObject != null)
                    {
                        talent.gameObject.SetActive (b);
                    }
                }
            }
            for (int i = 0; i < 5; i++)
            {
                DKAtkLabel.current.atkLabels [i].gameObject.SetActive(b);
                DKAtkLabel.current.lvlLabels [i].gameObject.SetActive(b);
                // Slot i shows hero info entries i and i+5, toggled only when that slot's level
                // label has text. A slot with an empty label keeps its previous state.
                if (DKAtkLabel.current.lvlLabels [i].text.Length > 0)
                {
                    DKTalentHeroInfo.current.showsGo [i].SetActive (b);
                    DKTalentHeroInfo.current.showsGo [i + 5].SetActive (b);
                }
            }
            isProcessShowTalent = false;
        }
    }

    void OnMouseDown ()
    {
        if (!DKBlockBoard.current.isBattleEnd && !DKBlockBoard.current.isTutorialUIShow() && !isProcessShowTalent && !DKBlockBoard.current.dkFlow && !DKBlockBoard.current.isPauseState)
        {
            ShowTalentArea (!isTalentAreaShow);
        }
    }
}
