using System;
using UnityEngine;

/// <summary>
/// 枚举工具类
/// </summary>
public class EnumHelper
{
    public static T GetEnumByCode<T>(int code)
    {
        // code is a position in the order of the values, not a numeric value: with values 1, 2 and
        // 4, code 1 gives the member worth 2. A code out of range throws.
        return (T)System.Enum.GetValues(typeof(T)).GetValue(code);
    }
}
