using UnityEngine;

/// <summary>
/// 连线时预览的伤害加成：连线加成、加伤害、破防
/// </summary>
public class DKBattleLabel : MonoBehaviour
{
    public static DKBattleLabel current;
    public UILabel clearLabel;
    public UILabel clearValueLabel;
    public UILabel damageLabel;
    public UILabel damageValueLabel;
    public UILabel breakLabel;

    void Awake()
    {
        current = this;
    }
}
