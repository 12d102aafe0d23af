using System;
using UnityEngine;


#pragma warning disable 282

public class GameTime
{
	public static float time
	{
		get { return Time.time; }
	}

	public static float deltaTime
	{
		get { return Time.deltaTime; }
	}

	public static float fixedDeltaTime
	{
		get { return Time.fixedDeltaTime; }
		set { Time.fixedDeltaTime = value; }
	}

	public static float realtimeSinceStartup
	{
		get { return Time.realtimeSinceStartup; }
	}

	public static float timeScale
	{
		get { return Time.timeScale; }
		set { Time.timeScale = value; }
	}

	static DateTime syncDateTime;
	static float syncTimeOffset;
	public static void SetSyncDateTime(string datetime)
	{
		syncTimeOffset = realtimeSinceStartup;
		syncDateTime = Convert.ToDateTime(datetime);
	}

	/// <summary>
	/// 把时间转换成相对服务器时间的偏差秒数
	/// </summary>
	/// <param name="datetimeStr">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public static float DateTimeOffset2Sec(string datetimeStr)
	{
		DateTime dateTime = Convert.ToDateTime(datetimeStr);
		return DateTimeOffset2Sec(dateTime);
	}

	/// <summary>
	/// 把时间转换成相对服务器时间的偏差秒数
	/// </summary>
	/// <param name="dateTime">
	/// A <see cref="DateTime"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public static float DateTimeOffset2Sec(DateTime dateTime)
	{
		float now = realtimeSinceStartup - syncTimeOffset;
		return (float)( dateTime - syncDateTime ).TotalSeconds - now;
	}
}

#pragma warning restore 282
