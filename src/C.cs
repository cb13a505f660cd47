/// <summary>
/// 常量
/// </summary>
public static class C
{
    public const string INVENTORY_POOL_NAME = "Inventory";
}
