using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音：每个声音层一个AudioSource
/// </summary>
public static class SoundManager
{
	static Dictionary<SoundLayer, AudioSource> dic_source = new Dictionary<SoundLayer, AudioSource>();

	static AudioSource getSource(SoundLayer layer)
	{
		AudioSource source;
		if (!dic_source.TryGetValue(layer, out source) || source == null)
		{
			GameObject go = new GameObject("Sound_" + layer);
			Object.DontDestroyOnLoad(go);
			source = go.AddComponent<AudioSource>();
			dic_source[layer] = source;
		}
		return source;
	}

	public static void SetMute(SoundLayer layer, bool mute)
	{
		getSource(layer).mute = mute;
	}

	public static void Pause(SoundLayer layer)
	{
		getSource(layer).Pause();
	}

	/// <summary>
	/// 在这一层播放表里的声音
	/// </summary>
	public static AudioSource Play(SoundLayer layer, AudioVO vo, bool loop = false)
	{
		AudioSource source = getSource(layer);
		source.clip = Resources.Load<AudioClip>(vo.Path);
		source.loop = loop;
		source.Play();
		return source;
	}

	public static AudioSource Play(SoundLayer layer, int id, bool loop = false)
	{
		return Play(layer, AudioVO.GetVO(id), loop);
	}

	public static void Stop(SoundLayer layer)
	{
		getSource(layer).Stop();
	}

	public static float GetVolume(SoundLayer layer)
	{
		return getSource(layer).volume;
	}

	/// <summary>
	/// 继续播放
	/// </summary>
	public static void Play(SoundLayer layer)
	{
		getSource(layer).UnPause();
	}
}
