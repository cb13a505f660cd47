using UnityEngine;

/// <summary>
/// 关卡的临时伤害表（只作为 DKLevel 的设置）
/// </summary>
public class DKTempDamageList : ScriptableObject
{
}
