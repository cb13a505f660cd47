using UnityEngine;

/// <summary>
/// 星球地图上当前星球的信息，镜头移动时隐藏
/// </summary>
public class UIAreaSelectInfoPanel : MonoBehaviour
{
	public void StopShow()
	{
		gameObject.SetActive(false);
	}
}
