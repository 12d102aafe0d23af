/*
 * Converts strings to numbers, flags and arrays without throwing on bad numbers: each parser falls
 * back to its type's default, and the split helpers run every piece through those parsers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 字符串工具类
/// </summary>
public static class StringUtil
{
	public static bool Empty(this string s)
	{
		return string.IsNullOrEmpty(s);
	}

	public static int ToInt(string s)
	{
		int result;
		// A failed parse leaves result at 0, so "abc", "" and null all give 0, as does "1,000",
		// because NumberStyles.Integer allows no thousands separator.
		int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
		return result;
	}

	public static long ToLong(string s)
	{
		long result;
		long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
		return result;
	}

	public static float ToFloat(string s)
	{
		float result;
		// InvariantCulture makes "1.5" parse the same on every machine, while "1,5" fails and
		// gives 0.
		float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		return result;
	}

	public static bool ToBool(string s)
	{
		// Only "1" or a case-insensitive "true", after trimming, count as true; "yes" or "2" give
		// false.
		return s != null && (s.Trim() == "1" || s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
	}

	public static int[] SplitToInt(string s, char separator)
	{
		if (Empty(s)) return new int[0];
		// Each piece parses on its own, so "3,,x" with separator ',' gives [3, 0, 0] rather than
		// dropping the bad pieces.
		return Array.ConvertAll(s.Split(separator), ToInt);
	}

	public static float[] SplitToFloat(string s, char separator)
	{
		if (Empty(s)) return new float[0];
		return Array.ConvertAll(s.Split(separator), ToFloat);
	}

	public static T[] SplitToEnum<T>(string s, char separator)
	{
		return Array.ConvertAll(SplitToInt(s, separator), EnumHelper.GetEnumByCode<T>);
	}

	public static string Join<T>(IEnumerable<T> values, string separator)
	{
		return string.Join(separator, values);
	}

	public static string FillZero(int value, int width)
	{
		// Longer numbers are not cut: FillZero(7, 3) gives "007", but FillZero(1234, 2) gives
		// "1234".
		return value.ToString().PadLeft(width, '0');
	}
}
