/// <summary>
/// 这一回合的伤害加成：加伤害的积木和破防
/// </summary>
public class DKDamageCaculate
{
    /// <summary>
    /// 加伤害积木加的百分比
    /// </summary>
    public int damageupRaise;
    public bool breakDamage;

    public int getDamageupBlockRaise()
    {
        return damageupRaise;
    }

    public bool hasBreakDamage()
    {
        return breakDamage;
    }
}
