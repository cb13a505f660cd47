/// <summary>
/// 块的类型：前五种是五种颜色的珠子
/// </summary>
public enum BLOCK_TYPE
{
    LIGHT,
    DARK,
    WOOD,
    ICE,
    FIRE,
    DIAMOND,
    BOX,
    FULLBOMB,
    MONSTER,
    BOMB,
    ROCK,
    G_VBOMB,
    G_HBOMB,
    G_FULLBOMB,
    G_3STEP,
    G_4STEP,
    G_5STEP,
    NONE,
}
