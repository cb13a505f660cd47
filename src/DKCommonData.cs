using System;
using UnityEngine;

/// <summary>
/// 全局的战斗和界面参数，存在 Settings/commonData
/// </summary>
public class DKCommonData : ScriptableObject
{
    /// <summary>
    /// 爆炸音效之间至少隔的秒数
    /// </summary>
    public float ExplosionSfxContinueWaitTime = 0.1f;
    public InventoryCommon inventoryCommon = new InventoryCommon();
    public TalentCommon talentCommon = new TalentCommon();

    /// <summary>
    /// 英雄界面
    /// </summary>
    [Serializable]
    public class InventoryCommon
    {
        public float UpArrowY;
        public float DownArrowY;
        /// <summary>
        /// 每一级的进度条长度
        /// </summary>
        public float[] progressLenghtByEvery = new float[DKUtils.MaxHeroLevel + 1];
        public float bodyMaxScale = 1.5f;
        public float bodyScaleBigTime = 0.5f;
        public float bodyScaleToSmallTime = 0.5f;
        public Vector3 bodyMaxScaleMoveToPoint;
        public float bodyMoveToCenterTime = 0.5f;
        public float bodyMoveToBackTime = 0.5f;
        public string SpecialLevelUpAnimation = "shengli";
        public float SpecialBGFadeOutStartWaitTime = 1;
        public float WhiteBGFadeInSpeed = 4;
        public float WhiteBGFadeOutSpeed = 4;
        public float WhiteBGFadeInToFadeOutTime = 0.2f;
        public float HeroHoleShowWaitTime = 0.3f;
        public float LevelUpTextEffectWaitTime = 0.3f;
        public float AtkLevelUpWaitTime = 0.3f;
        public float AtkLevelUpTextWaitTime = 0.3f;
        public float ProgressLevelUpWaitTime = 0.3f;
        public float StarLevelUpWaitTime = 0.3f;
        public float TalentLevelUpWaitTime = 0.3f;
        public float talentIconNormal = 1;
        public float talentIconMaxScale = 1.5f;
        public float talentIconToMaxScaleTime = 0.2f;
        public float talentIconBackToNormalTime = 0.2f;
    }

    /// <summary>
    /// 天赋和选英雄
    /// </summary>
    [Serializable]
    public class TalentCommon
    {
        public float SelectHeroAndCheckInWaitTime = 0.8f;
    }
}
