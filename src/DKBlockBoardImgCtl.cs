/*
 * On Start, if BattleModel.Instance and its GateInfo both exist, the gate's BoardName is used as
 * one index into the board sprite list, the stand-top sprite list and the Y-offset list. The stand
 * top is then moved to that height, so each board style gets its own stand-top position. All of
 * this runs inside DKUtils.SafeRunFunction.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 设置红黑两块地的材质贴图
/// </summary>
public class DKBlockBoardImgCtl : MonoBehaviour {
    public SpriteRenderer blockboard;
    public SpriteRenderer standtop;
    public SpriteRenderer standbottom;
    public SpriteRenderer dangban;
    public Sprite imgSprite;
    public List<Sprite> blockboardSprites;
    public List<Sprite> standTopSprites;
    public List<Sprite> standBottomSprites;
    public List<Sprite> dangbanSprites;
    private List<string> sceneNames = new List<string>(){"forest","city","huoshan_yanjiang", "shui"};
    /// <summary>
    /// These are per-BoardName stand-top local Y values; for example, BoardName 1 sets the stand
    /// top to y = 1.76.
    /// </summary>
    private List<float> fixYList = new List<float>(){1.69f,1.76f,1.74f,1.69f};
    void Start() {
        if (BattleModel.Instance != null && BattleModel.Instance.GateInfo != null) {
            DKUtils.SafeRunFunction(() =>
            {
                blockboard.sprite = blockboardSprites[BattleModel.Instance.GateInfo.BoardName];
                standtop.sprite = standTopSprites[BattleModel.Instance.GateInfo.BoardName];
                //修改y轴
                var pos = standtop.transform.localPosition;
                // If BoardName has no entry in this list, the stand top keeps its existing local
                // Y.
                if (fixYList != null && fixYList.Count > BattleModel.Instance.GateInfo.BoardName) {
                    pos.y = fixYList[BattleModel.Instance.GateInfo.BoardName];
                    standtop.transform.localPosition = pos;
                }
            });
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
