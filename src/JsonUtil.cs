/*
 * Reads LitJson values leniently: each converter accepts the matching JSON type or a string parsed
 * through StringUtil, and falls back to 0, false or an empty string for null, a missing key or any
 * other type.
 */
using LitJson;

public class JsonUtil
{
	public JsonUtil()
	{
	}

	public static bool ContainKey(JsonData data, string key)
	{
		// Only objects can hold keys, so arrays, scalars and null all report false.
		return data != null && data.IsObject && data.ContainsKey(key);
	}

	public static int ToInt(JsonData data)
	{
		if (data == null) return 0;
		if (data.IsString) return StringUtil.ToInt((string)data);
		// A JSON long is neither a string nor an int, so it falls through to 0 here; ToLong
		// handles large values.
		if (data.IsInt) return (int)data;
		return 0;
	}

	public static int ToInt(JsonData data, string key)
	{
		if (ContainKey(data, key)) return ToInt(data[key]);
		else return 0;
	}

	public static T ToEnum<T>(JsonData data, string key)
	{
		int code = ToInt(data,key);
		return EnumHelper.GetEnumByCode<T>(code);
	}

	public static long ToLong(JsonData data)
	{
		if (data == null) return 0;
		if (data.IsString) return StringUtil.ToLong((string)data);
		if (data.IsInt) return (long)data;
		if (data.IsLong) return (long)data;
		return 0;
	}

	public static long ToLong(JsonData data, string key)
	{
		if (ContainKey(data, key)) return ToLong(data[key]);
		else return 0;
	}

	public static double ToDouble(JsonData data)
	{
		if (data == null) return 0;
		if (data.IsString) return StringUtil.ToFloat((string)data);
		if (data.IsDouble) return (double)data;
		// Whole-number JSON is widened to double, so 3 becomes 3.0.
		if (data.IsInt || data.IsLong) return (long)data;
		return 0;
	}

	public static double ToDouble(JsonData data, string key)
	{
		if (ContainKey(data, key)) return ToDouble(data[key]);
		else return 0;
	}

	public static bool ToBool(JsonData data)
	{
		if (data == null) return false;
		if (data.IsString) return StringUtil.ToBool((string)data);
		if (data.IsBoolean) return (bool)data;
		return false;
	}

	public static bool ToBool(JsonData data, string key)
	{
		if (ContainKey(data, key)) return ToBool(data[key]);
		return false;
	}

	public static string ToString(JsonData data, string key)
	{
		// The value is rendered with its own ToString rather than cast, so numbers and booleans
		// also come back as text.
		if (ContainKey(data, key) && data[key] != null) return data[key].ToString();
		return string.Empty;
	}
}
