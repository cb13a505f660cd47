/// <summary>
/// 常量
/// </summary>
public static class C
{
    public const string INVENTORY_POOL_NAME = "Inventory";
    public const string BATTLE_POOL_NAME = "Battle";
    /// <summary>
    /// 棋盘上玩家连线消除的动作名
    /// </summary>
    public const string ACTION_NAME_CLEAR_UP = "clear up";
}
