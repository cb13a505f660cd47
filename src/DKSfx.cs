/*
 * Static helpers that play effect sounds on the effect layer by looking up fixed audio entries.
 * Connection-line sounds choose an entry from the line count, and explosion sounds are throttled
 * by a shared timestamp.
 */
using UnityEngine;

public class DKSfx
{
	private static float ExplosionTime;
	public DKSfx ()
	{
	}

    private static int MAX_CONNECTION_LINES = 15;
    /// <summary>
    /// n counts from 1. For example, n=1 plays entry 100, and any n of 15 or more is clamped to 15
    /// and plays entry 114.
    /// </summary>
    public static void ConnectLineSfx(int n)
    {
        if (n > MAX_CONNECTION_LINES)
        {
            n = MAX_CONNECTION_LINES;
        }
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(100 + n - 1), false);
    }

    public static void OpenUI()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(4), false);
    }

    public static void CloseUI()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(5), false);
    }

    public static void Levelup()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(7), false);
    }

    public static void Starup()
    {
        //星星得到时的音效
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(8), false);
    }

    public static void TimberClear()
    {
        SoundManager.Play (SoundLayer.Effect, AudioVO.GetVO(9), false);
    }

    public static void BlockClear()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(10), false);
    }

    public static void DiamondClear()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(11), false);
    }

    /// <summary>
    /// Plays only when the configured wait has passed since the last explosion that played. Skipped
    /// calls don't move the timestamp, so a burst produces one sound per wait window.
    /// </summary>
    public static void Explosion()
	{
        float now = Time.realtimeSinceStartup;
        if (now - ExplosionTime > DKBattlePool.current.commonData.ExplosionSfxContinueWaitTime) {
			ExplosionTime = now;
            SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(12), false);
		}
	}

    public static void HitBoss()
    {
        SoundManager.Play(SoundLayer.Effect, AudioVO.GetVO(116), false);
    }
}
