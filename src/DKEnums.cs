/// <summary>积木的天赋</summary>
public enum TALENT_TYPE
{
    NONE,
    /// <summary>火焰：旁边有炸弹时一起引爆</summary>
    FLAME,
    /// <summary>竖炸弹</summary>
    VBOMB,
    /// <summary>Boss的炸弹，死时按形状炸开</summary>
    BOMB,
}

/// <summary>棋盘状态</summary>
public enum BB_STATUS
{
    NONE,
    SHUFFLE,
    CLEARUP,
}

/// <summary>消除后显示的文字</summary>
public enum ATTACK_UI_TYPE
{
    ATTACK_QUALITY,
    ATTACK_STATUS,
    PRE_DAMAGE,
}

/// <summary>一个回合的流程</summary>
public enum FLOW_TYPE
{
    CLEARUP,
    TALENT,
    LIVEBLOCK,
    BOSSSKILL,
    ALLDONE,
}

/// <summary>奖励的材料</summary>
public enum MakeXKType
{
    Monster,
    Ultraman,
    Gem,
}
