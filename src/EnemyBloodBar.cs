using UnityEngine;

/// <summary>
/// 敌人血条：当前血量，和将要受到的伤害的预览
/// </summary>
public class EnemyBloodBar : MonoBehaviour
{
	public UISlider bar;
	public UISlider previewBar;
	public UILabel txt_hp;

	public int MaxHP;
	int nowHP;

	/// <summary>
	/// 将要受到的伤害
	/// </summary>
	public int ReduceHP { get; private set; }

	public int NowHP
	{
		get { return nowHP; }
		set
		{
			nowHP = Mathf.Max(0, value);
			updateView();
		}
	}

	public void SetReduceHP(int damage, int hitCount)
	{
		ReduceHP = damage;
		updateView();
	}

	public void DoReduceHP()
	{
		NowHP -= ReduceHP;
		CancelReduceHP();
	}

	public void CancelReduceHP()
	{
		ReduceHP = 0;
		updateView();
	}

	void updateView()
	{
		previewBar.value = (float)nowHP / MaxHP;
		bar.value = (float)Mathf.Max(0, nowHP - ReduceHP) / MaxHP;
		txt_hp.text = nowHP + "/" + MaxHP;
	}
}
