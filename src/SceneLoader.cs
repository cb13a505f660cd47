using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 异步加载场景，完成后通知并销毁自己
/// </summary>
public class SceneLoader : MonoBehaviour
{
	public string sceneName;

	public event Action OnComplete;

	IEnumerator Start()
	{
		DontDestroyOnLoad(gameObject);
		yield return Application.LoadLevelAsync(sceneName);
		if (OnComplete != null)
		{
			OnComplete();
		}
		Destroy(gameObject);
	}
}
