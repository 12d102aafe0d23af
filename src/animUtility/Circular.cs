/*
 * Turns an angle into a point on a circle, measured clockwise from the top: 0° gives center + (0,
 * r), 90° gives (r, 0), 180° gives (0, -r) and 270° gives (-r, 0). The radian overloads convert to
 * degrees, and every path ends in the static degree method. Inside an open quadrant, the angle is
 * rebuilt so that x comes from a cosine and y from √(r² − x²), and then the signs are set for that
 * quadrant.
 */
using System;
using UnityEngine;

namespace animUtility
{
    public class Circular
    {
        private const float degreeCircle = 360f;
        private const float straightAngle = 180f;

        public float Radius;
        public Vector2 Center;

        public Circular(float radius, Vector2 center)
        {
            Radius = radius;
            Center = center;
        }

        public Vector2 GetPositionByRadian(float radian)
        {
            return GetPositionByDegree(radian * Mathf.Rad2Deg);
        }

        public Vector2 GetPositionByDegree(float angle)
        {
            return GetPositionByDegree(angle, Radius, Center);
        }

        public static Vector2 GetPositionByRadian(float radian, float radius, Vector2 center)
        {
            return GetPositionByDegree(radian * Mathf.Rad2Deg, radius, center);
        }

        public static Vector2 GetPositionByDegree(float angle, float radius, Vector2 center)
        {
            // C# % keeps the sign of the left operand, so -90 stays -90 here and becomes 270 on
            // the next line.
            angle %= degreeCircle;

            if (angle < 0)
                angle += degreeCircle;

            // A tiny negative angle plus 360 can round to exactly 360 in float, so that value is
            // also treated as the top point.
            if (angle == 0 || angle == degreeCircle)
                return center + new Vector2(0, radius);

            if (angle > 0 && angle < straightAngle / 2)
            {
                // For 30° with radius 2, the angle becomes 60, x = 2·cos 60° = 1 and y = √(4 − 1)
                // ≈ 1.732, giving center + (1, 1.732).
                angle = straightAngle / 2 - angle;

                float x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
                float y = Mathf.Sqrt(radius * radius - x * x);

                return center + new Vector2(x, y);
            }

            if (angle == straightAngle / 2)
                return center + new Vector2(radius, 0);

            if (angle > straightAngle / 2 && angle < straightAngle)
            {
                angle -= straightAngle / 2;

                float x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
                float y = Mathf.Sqrt(radius * radius - x * x);

                return center + new Vector2(x, -y);
            }

            if (angle == straightAngle)
                return center + new Vector2(0, -radius);

            if (angle > straightAngle && angle < straightAngle * 1.5f)
            {
                angle = straightAngle / 2 - angle - straightAngle;

                float x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
                float y = Mathf.Sqrt(radius * radius - x * x);

                return center + new Vector2(-x, -y);
            }

            if (angle == straightAngle * 1.5f)
                return center + new Vector2(-radius, 0);

            if (angle > straightAngle * 1.5f && angle < straightAngle * 2)
            {
                angle -= straightAngle * 1.5f;

                float x = radius * Mathf.Cos(angle * Mathf.Deg2Rad);
                float y = Mathf.Sqrt(radius * radius - x * x);

                return center + new Vector2(-x, y);
            }

            // Reached only when no range matched, as with a NaN angle or an infinite one, which %
            // turns into NaN.
            throw new Exception();
        }
    }
}
