/*
 * Forwards to UnityEngine.Debug only while EnableLog is true. It starts false, so calls such as
 * ConfigManager's duplicate report print nothing until it is switched on.
 */
using System;
using UnityEngine;

/// <summary>
/// 日志工具类，EnableLog 打开时转发给 UnityEngine.Debug
/// </summary>
public static class Debuger
{
	public static bool EnableLog = false;

	public static void Log(object message)
	{
		if (EnableLog) Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		if (EnableLog) Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		if (EnableLog) Debug.LogError(message);
	}

	public static void LogException(Exception e)
	{
		if (EnableLog) Debug.LogException(e);
	}
}
