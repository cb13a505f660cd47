using System;
using DG.Tweening;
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
    public BattleCommon battleCommon = new BattleCommon();
    public BlockCommon blockCommon = new BlockCommon();
    public AwardCommon awardCommon = new AwardCommon();
    public BossBlockCommon bossBlockCommon = new BossBlockCommon();
    public CheckInInfo checkInInfo = new CheckInInfo();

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

    /// <summary>
    /// 战斗：攻击文字、重排文字、回合超时
    /// </summary>
    [Serializable]
    public class BattleCommon
    {
        public float damageNearEffectWaitTime = 0.2f;
        public float AtkLabelShowWaitTime = 0.1f;
        public float AtkLabelMaxScale = 1.2f;
        public float AtkLabelToMaxScaleTime = 0.3f;
        public float AtkLabelScaleBackTime = 0.3f;
        public float AtkLevelLabelY = 1;
        public bool talentInfoBoardNeedFormMask;
        /// <summary>
        /// 一个回合最多的秒数，超过就强制结束
        /// </summary>
        public float turnTimeout = 10;
        public float BossSkillFinishWaitTime = 0.5f;
        public float hitBossEffectInterval = 0.1f;
        public float RerangeMoveDistance = -1.5f;
        public float RerangeMoveTime = 0.3f;
        public float RerangeMaxScale = 1.2f;
        public float RerangeScaleMaxTime = 0.3f;
        public float RerangeMinMoveToValue = -1;
        public float RerangeMinMoveTime = 0.3f;
        public float RerangeScaleMinTime = 0.3f;
        public float RerangeMinScale = 0.5f;
    }

    /// <summary>
    /// 积木：提示间隔、攻击球飞向Boss
    /// </summary>
    [Serializable]
    public class BlockCommon
    {
        public float HintIntervalTime = 5;
        public float ballAttackFlyOutTime = 1;
        public float ballAttackFlyTime = 0.4f;
        public float FirstJumpPower = 0.5f;
        public float FirstJumpTime = 0.2f;
        public float SecondJumpPower = 1;
        public float SecondJumpTime = 0.4f;
        public Ease ballAttackFlyEase = Ease.InQuad;
        public Ease ballAttackFlyEase_1 = Ease.InQuad;
        public Ease ballAttackFlyEase_2 = Ease.InQuad;
        public Ease HitBossEase = Ease.InQuad;
        public Vector3 JumpFirstPoint1 = new Vector3(-0.3f, 0.5f, 0);
        public Vector3 JumpFirstPoint2 = new Vector3(0.3f, 0.5f, 0);
    }

    /// <summary>
    /// 奖励数字的位置
    /// </summary>
    [Serializable]
    public class AwardCommon
    {
        public float AwardNumberDifX = 0.3f;
        public float AwardNumberDifY;
    }

    /// <summary>
    /// Boss扔到棋盘上的积木
    /// </summary>
    [Serializable]
    public class BossBlockCommon
    {
        public float flyStartScale = 0.3f;
        public float maxScale = 1.5f;
        public float startToMaxScaleTime = 0.3f;
        public float endScale = 1;
        public float maxScaleToEndTime = 0.3f;
        public float moveTime = 0.6f;
    }

    /// <summary>
    /// 签到表：格子的排布，标记的跳动，宝箱和奖励
    /// </summary>
    [Serializable]
    public class CheckInInfo
    {
        public float IndexSpriteScale = 1;
        public float JumpPower = 1;
        public float Jump7DayPower = 2;
        public float IndexJumpTime = 0.5f;
        public float BoxToMaxScaleTime = 0.5f;
        public float BoxMaxScale = 50;
        public float FirstLineX = -270;
        public float FirstLineY = 300;
        public float HInterval = 90;
        /// <summary>
        /// 每一行往下的间隔
        /// </summary>
        public float[] VIntervals = new float[] { 150, 150, 150, 150 };
        public bool isRealTimeFixBoxFix = true;
        public Vector3 AwardNumberPos;
        public Vector3 MonthFirstDayPoint;
        public Vector3 IndexJumpFixPos;
        public Vector3 IndexJumpFixPos2;
        public Vector3 CheckInCenter;
        public Vector3 BoxFixPos;
        public Vector3 BoxFixPos2;
        public Vector3 Line1Y;
        /// <summary>
        /// 奖励飞去的地方
        /// </summary>
        public Vector3 UltramanDestPoint;
        public Vector3 MonsterDestPoint;
        public Vector3 DiamondDestPoint;
        public Vector3 GoldDestPoint;
        public float destPointGizSize = 0.1f;
        public float AwardFlyTime = 0.6f;
    }
}
