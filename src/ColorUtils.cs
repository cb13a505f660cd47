/*
 * Converts between Color and six-digit hex strings with no '#' and no alpha digits; parsed colors
 * always get alpha 1.
 */
using System;
using UnityEngine;

/// <summary>
/// 颜色工具类
/// </summary>
public class ColorUtils
{
	/// <summary>
	/// 16进制色值转化成Color
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public static Color StringToColor (string str)
	{
		Color color = new Color ();
		color.a = 1;
		// Short input is left-padded with 'f', so "ff00" becomes "ffff00" (yellow); only the first
		// six characters are read, and on a parse error the channels set so far are kept.
		while (str.Length < 6) {
			str = "f" + str;
		}
		try {
			color.r = Convert.ToInt32 (str.Substring (0, 2), 16) / 255f;
			color.g = Convert.ToInt32 (str.Substring (2, 2), 16) / 255f;
			color.b = Convert.ToInt32 (str.Substring (4, 2), 16) / 255f;
			return color;
		} catch {
			Logger.LogError ("无效的颜色值", str);
			return color;
		}
	}

	/// <summary>
	/// Color转16进值
	/// </summary>
	/// <param name="color"></param>
	/// <returns></returns>
	public static string ColorToString (Color color)
	{
		// Channels are truncated rather than rounded, so 0.5 gives 127, which is "7f"; single hex
		// digits get a leading zero.
		string r = Convert.ToString ((int)(color.r * 255), 16);
		string g = Convert.ToString ((int)(color.g * 255), 16);
		string b = Convert.ToString ((int)(color.b * 255), 16);
		if (r.Length == 1) {
			r = "0" + r;
		}
		if (g.Length == 1) {
			g = "0" + g;
		}
		if (b.Length == 1) {
			b = "0" + b;
		}
		return r + g + b;
	}
}
