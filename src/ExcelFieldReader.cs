/*
 * Loads tables from binary assets under Data/excel/. Each asset starts with a row count and a
 * second Int32 that is skipped. A caller-supplied row reader is then called once per row. Row
 * readers build each record with the static field readers, which read a UTF string and convert it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using KLib;

public class ExcelFieldReader
{
	/// <summary>
	/// 读Data/excel/下的一张表：行数、列数，然后逐行读出
	/// </summary>
	public static List<T> ReadTable<T> (string table, Func<EndianBinaryReader, T> readRow)
	{
		return ReadTable (Resources.Load<TextAsset> ("Data/excel/" + table).bytes, readRow);
	}

	public static List<T> ReadTable<T> (byte[] bytes, Func<EndianBinaryReader, T> readRow)
	{
		EndianBinaryReader binReader = new EndianBinaryReader (bytes);
		int rowCount = binReader.ReadInt32 ();
		// The column count is discarded, so each readRow call must consume exactly one row's
		// fields.
		binReader.ReadInt32 ();
		List<T> list = new List<T> ();
		for (int i = 0; i < rowCount; i++) {
			list.Add (readRow (binReader));
		}
		return list;
	}

	/// <summary>
	/// 把excel的字符[1,-1]转化为bool
	/// </summary>
	/// <param name="binReader"></param>
	/// <returns></returns>
	public static bool ReadBool (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		// "true" in any case or "1" gives true; "-1", "0" and blank give false.
		return aVal.ToLower () == "true" || aVal == "1";
	}

	public static int ReadInt (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		// Blank or whitespace-only cells read as 0; other text goes to int.Parse, which throws on
		// non-numbers.
		if (aVal.Trim () == string.Empty) {
			return 0;
		}
		return int.Parse (aVal);
	}

	public static float ReadFloat (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		if (aVal.Trim () == string.Empty) {
			return 0;
		}
		// The invariant culture makes "1.5" parse the same on every device locale.
		return float.Parse (aVal, CultureInfo.InvariantCulture);
	}

	public static string ReadString (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		return aVal;
	}

	public static DateTime ReadDate (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		if (aVal.Trim () == string.Empty) {
			// A blank cell gives default(DateTime), the same as DateTime.MinValue.
			return new DateTime ();
		}
		return DateTime.Parse (aVal, CultureInfo.InvariantCulture);
	}

	public static Vector3 ReadVector3 (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		if (aVal.Trim () == string.Empty) {
			return Vector3.zero;
		}
		// "(1, 2.5, 3)" becomes "1, 2.5, 3" and then (1, 2.5, 3); float.Parse accepts the spaces
		// left after the split, and extra parts are ignored.
		aVal = aVal.Trim (new char[] { ' ', '(', ')' });
		string[] vals = aVal.Split (new string[] { "," }, StringSplitOptions.None);

		return new Vector3 (float.Parse (vals [0], CultureInfo.InvariantCulture), float.Parse (vals [1], CultureInfo.InvariantCulture), float.Parse (vals [2], CultureInfo.InvariantCulture));
	}

	public static GateEnemyInfo ReadGateBossInfo (EndianBinaryReader binReader)
	{
		string aVal = binReader.ReadUTF ();
		if (aVal.Trim () == string.Empty) {
			// Blank cells return null, so callers must handle a missing boss.
			return null;
		}
		return GateEnemyInfo.Parse (aVal);
	}
}
