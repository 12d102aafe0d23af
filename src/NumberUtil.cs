/*
 * Collects stateless math and formatting helpers: angle conversion and wrapping, clamping,
 * distances, rounding, and turning seconds, ratios and integers into display text.
 * getCloseToTargetAngle relies on convertAngleBetween to wrap both inputs before stepping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 282

public class NumberUtil
{
	public NumberUtil()
	{
	}

	public static float angleToRadian(float angle)
	{
		return angle / 180f * Mathf.PI;
	}

	public static float radianToAngle(float radian)
	{
		return radian / Mathf.PI * 180f;
	}

	public static float getRadianByATan(float targetX, float targetY, float originX, float originY)
	{
		float x = targetX - originX;
		float y = targetY - originY;
		return Mathf.Atan2(y, x);
	}

	/// <summary>
	/// 强制把一个数字控制在一个区间里.min~max;
	/// </summary>
	/// <param name="origin">要控制的数字</param>
	/// <param name="min">区间最小值</param>
	/// <param name="max">区间最大值</param>
	/// <returns></returns>
	public static float forceBetween(float origin, float min, float max)
	{
		if (origin < min)
		{
			return min;
		}
		else if (origin > max)
		{
			return max;
		}
		return origin;
	}

	public static int forceBetween(int origin, int min, int max)
	{
		if (origin < min)
		{
			return min;
		}
		else if (origin > max)
		{
			return max;
		}
		return origin;
	}

	/// <summary>
	/// 获取角度-异速接近某一个角度值.如果比-180度小,+360;如果比180度大-360
	/// </summary>
	/// <param name="origin">原始角度数值</param>
	/// <param name="target">要接近的目标角度值</param>
	/// <param name="step">每次值+/-上这个数异速改变</param>
	public static float getCloseToTargetAngle(float origin, float target, float step)
	{
		origin = NumberUtil.convertAngleBetween(origin, -180f, 180f);
		target = NumberUtil.convertAngleBetween(target, -180f, 180f);
		float dis = Mathf.Abs(target - origin);
		// Snaps to the target when the gap is within one step, directly or across the ±180 seam;
		// for example 178 and -179 differ by 357, which counts as close for step 5.
		if (dis <= step || dis >= 360 - step)
		{
			origin = target;
		}
		else
		{
			if (target > origin)
			{
				// A gap over 180 means the shorter way crosses the seam, so the step goes the
				// other way: origin -170, target 170, step 5 gives -175. The result can leave
				// -180..180 and is wrapped again on the next call.
				if (target - origin > 180f)
				{
					origin = origin - step;
				}
				else
				{
					origin = origin + step;
				}
			}
			else
			{
				if (origin - target > 180)
				{
					origin = origin + step;
				}
				else
				{
					origin = origin - step;
				}
			}
		}
		return origin;
	}

	/// <summary>
	/// 把角度控制在-180~180之间,将角度修正到min~max之间
	/// </summary>
	public static float convertAngleBetween(float angle, float min, float max)
	{
		if (angle < min)
		{
			// Shifts by whole turns until the angle is in range, so 370 becomes 10 for -180..180;
			// a range narrower than 360 can be overshot.
			for (; angle < min; angle += 360f) ;
		}
		else if (angle > max)
		{
			for (; angle > max; angle -= 360f) ;
		}
		return angle;
	}

	public static float distanceVector2(Vector2 origin, Vector2 target)
	{
		return Vector2.Distance(origin, target);
	}

	public static float distanceVector3(Vector3 origin, Vector3 target, bool ignoreY = false)
	{
		if (ignoreY)
		{
			// Vector3 is a struct, so this flattens only the local copies, giving a distance on
			// the horizontal plane.
			origin.y = target.y = 0;
		}
		return Vector3.Distance(origin, target);
	}

	/// <summary>
	/// 把秒数换算为时间显示格式:hour:minute:second
	/// </summary>
	public static string getTimeString(float seconds, bool enableHour = true)
	{
		bool neg = false;
		if (seconds < 0)
		{
			neg = true;
			seconds = -seconds;
		}
		// Fractions are dropped: 3725.9 seconds gives 01:02:05, or 62:05 with enableHour false,
		// because minutes then absorb the hours.
		int secs = Mathf.FloorToInt(seconds);
		int hour = enableHour ? secs / 3600 : 0;
		int exceptHour = enableHour ? secs % 3600 : secs;
		int minute = exceptHour / 60;
		exceptHour = exceptHour % 60;
		int second = exceptHour;
		// Prefixing "00" and keeping the last two characters pads each field to two digits, so a
		// field of 100 or more keeps only its last two digits.
		string h = enableHour ? "00" + hour : string.Empty;
		string m = "00" + minute;
		string s = "00" + second;
		string str = string.Empty;
		if (enableHour)
		{
			str = h.Substring(h.Length - 2, 2) + ":" + m.Substring(m.Length - 2, 2) + ":" + s.Substring(s.Length - 2, 2);
		}
		else
		{
			str = m.Substring(m.Length - 2, 2) + ":" + s.Substring(s.Length - 2, 2);
		}
		if (neg)
		{
			str = "-" + str;
		}
		return str;
	}

	public static string GetPercentText(double value, int digits) {
		// Scales to percent, then rounds: 0.1234 with 1 digit gives "12.3%".
		string percent = Math.Round(( value * 100 ), digits).ToString();
		return percent + "%";
	}

	public static string AddThousandSplit(int value) {
		List<string> numList = new List<string>();
		do {
			int temp = value % 1000;
			value = value / 1000;
			if(value > 0 ) {
				// Peels off groups of three from the right, sending every group but the leading
				// one through StringUtil.FillZero at width 3, so 1234567 yields groups 1, 234 and
				// 567 joined by spaces; 0 still yields "0" because the loop runs once.
				numList.Insert(0 , StringUtil.FillZero( temp ,3 ));
			} else {
				numList.Insert(0 , temp.ToString());
			}
		} while(value != 0);
		return StringUtil.Join(numList , " ");
	}

	public static float Round(float f, int acc)
	{
		// Scales by 10^acc, rounds and scales back, so Round(3.14159f, 2) gives 3.14 within float
		// precision.
		float n = f * Mathf.Pow(10, acc);
		return Mathf.Round(n) / Mathf.Pow(10, acc);
	}
}

#pragma warning restore 282
