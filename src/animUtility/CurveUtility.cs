/*
 * Defines easing curves keyed by the Curve enum. Each curve has a Lerp function that maps progress
 * p from 0 to 1 to an eased value, and a Progress function that maps an eased value back to p. Two
 * dictionaries, filled by reflection on first use, link every enum name to its public static pair,
 * and callers fetch those delegates through GetLerpFunction and GetProgressFunction. Polynomial,
 * sine, exponential and circular curves invert in closed form, while Elastic, Back and Bounce
 * invert by sampling in GetNearestProgress. Only Elastic and Back read the CurveParameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace animUtility
{
    public class CurveUtility
    {
        /// <summary>
        /// Both caches start null and are filled once by their property; later reads reuse the same
        /// delegates.
        /// </summary>
        static Dictionary<Curve, Func<float, CurveParameter, float>> lerpFunctionDictionary;
        static Dictionary<Curve, Func<float, CurveParameter, float>> progressFunctionDictionary;

        static Dictionary<Curve, Func<float, CurveParameter, float>> LerpFunctionDictionary
        {
            get
            {
                if (lerpFunctionDictionary == null)
                {
                    lerpFunctionDictionary = new Dictionary<Curve, Func<float, CurveParameter, float>>();
                    foreach (var name in Enum.GetNames(typeof(Curve)))
                    {
                        // GetMethod finds only public methods, so each Curve name needs a public
                        // static Get<name>Lerp taking (float, CurveParameter) and returning float,
                        // or creating the delegate throws.
                        var func = (Func<float, CurveParameter, float>)Delegate.CreateDelegate(typeof(Func<float, CurveParameter, float>), typeof(CurveUtility).GetMethod("Get" + name + "Lerp"));
                        // Enum.Parse turns the name back into its value; two names sharing one
                        // value would make Add throw on the second.
                        lerpFunctionDictionary.Add((Curve)Enum.Parse(typeof(Curve), name), func);
                    }
                }
                return lerpFunctionDictionary;
            }
        }

        static Dictionary<Curve, Func<float, CurveParameter, float>> ProgressFunctionDictionary
        {
            get
            {
                if (progressFunctionDictionary == null)
                {
                    progressFunctionDictionary = new Dictionary<Curve, Func<float, CurveParameter, float>>();
                    foreach (var name in Enum.GetNames(typeof(Curve)))
                    {
                        // Same lookup with the Progress suffix, so every curve must also define
                        // its inverse under that name.
                        var func = (Func<float, CurveParameter, float>)Delegate.CreateDelegate(typeof(Func<float, CurveParameter, float>), typeof(CurveUtility).GetMethod("Get" + name + "Progress"));
                        progressFunctionDictionary.Add((Curve)Enum.Parse(typeof(Curve), name), func);
                    }
                }
                return progressFunctionDictionary;
            }
        }

        /// <summary>
        /// A value that isn't a named Curve member has no key, and the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static Func<float, CurveParameter, float> GetLerpFunction(Curve curve)
        {
            return LerpFunctionDictionary[curve];
        }

        public static Func<float, CurveParameter, float> GetProgressFunction(Curve curve)
        {
            return ProgressFunctionDictionary[curve];
        }

        // Elastic, Back and Bounce pass some values more than once: their progress is the first one whose lerp is nearest.
        static float GetNearestProgress(Func<float, CurveParameter, float> lerpFunction, float lerp, CurveParameter parameter)
        {
            float progress = 0, nearest = float.MaxValue;
            // Checks 1001 samples from 0 to 1 in steps of 0.001, with both ends included. The
            // result is always one of those sample points, and each call costs 1001 lerp
            // evaluations.
            for (int i = 0; i <= 1000; i++)
            {
                float error = Mathf.Abs(lerpFunction(i / 1000f, parameter) - lerp);
                // Strict < means a later sample with an equal error never replaces an earlier one.
                if (error < nearest)
                {
                    nearest = error;
                    progress = i / 1000f;
                }
            }
            return progress;
        }

        public static float GetLinearLerp(float p, CurveParameter parameter)
        {
            return p;
        }

        public static float GetLinearProgress(float lerp, CurveParameter parameter)
        {
            return lerp;
        }

        public static float GetQuadraticEaseInLerp(float p, CurveParameter parameter)
        {
            return p * p;
        }

        public static float GetQuadraticEaseInProgress(float lerp, CurveParameter parameter)
        {
            return Mathf.Sqrt(lerp);
        }

        public static float GetQuadraticEaseOutLerp(float p, CurveParameter parameter)
        {
            // -p(p − 2) equals 1 − (1 − p)², so p = 0.5 gives 0.75, and the inverse 1 − √(1 −
            // lerp) maps 0.75 back to 0.5.
            return -p * (p - 2);
        }

        public static float GetQuadraticEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return 1 - Mathf.Sqrt(1 - lerp);
        }

        public static float GetQuadraticEaseInOutLerp(float p, CurveParameter parameter)
        {
            // p is doubled first, so each half runs on 0 to 2. Below 1 the result is 0.5·p²; above
            // 1 it is the mirrored ease-out, and the two meet at 0.5 when the original p is 0.5.
            if ((p *= 2) < 1)
                return 0.5f * p * p;

            // C# evaluates left to right, so (p − 2) sees the already decremented p. For 0.75, p
            // becomes 1.5 and then 0.5, giving −0.5·(0.5·(−1.5) − 1) = 0.875.
            return -0.5f * ((--p) * (p - 2) - 1);
        }

        public static float GetQuadraticEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            // lerp is doubled the same way: 0.875 becomes 1.75, and 1 − √0.25 / 2 gives back 0.75.
            if ((lerp *= 2) < 1)
                return Mathf.Sqrt(lerp) / 2;

            return 1 - Mathf.Sqrt(2 - lerp) / 2;
        }

        public static float GetCubicEaseInLerp(float p, CurveParameter parameter)
        {
            return p * p * p;
        }

        public static float GetCubicEaseInProgress(float lerp, CurveParameter parameter)
        {
            // Math.Pow returns NaN for a negative base with a fractional exponent, so a lerp below
            // 0 gives NaN rather than a negative root.
            return (float)Math.Pow(lerp, 1.0 / 3);
        }

        public static float GetCubicEaseOutLerp(float p, CurveParameter parameter)
        {
            // Computes (p − 1)³ + 1, so p = 0.5 gives −0.125 + 1 = 0.875.
            return (--p) * p * p + 1;
        }

        public static float GetCubicEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return 1 - (float)Math.Pow(1 - lerp, 1.0 / 3);
        }

        public static float GetCubicEaseInOutLerp(float p, CurveParameter parameter)
        {
            if ((p *= 2) < 1)
                return 0.5f * p * p * p;

            // p −= 2 happens before the other factors are read, giving 0.5·((p − 2)³ + 2). An
            // original p of 0.75 becomes 1.5 and then −0.5, so the result is 0.5·(−0.125 + 2) =
            // 0.9375.
            return 0.5f * ((p -= 2) * p * p + 2);
        }

        public static float GetCubicEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            if ((lerp *= 2) < 1)
                return (float)Math.Pow(lerp, 1.0 / 3) / 2;

            // Mirrors the first half: lerp 0.9375 doubles to 1.875, and 1 − ∛0.125 / 2 gives 0.75.
            return 1 - (float)Math.Pow(2 - lerp, 1.0 / 3) / 2;
        }

        public static float GetQuarticEaseInLerp(float p, CurveParameter parameter)
        {
            return p * p * p * p;
        }

        public static float GetQuarticEaseInProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Pow(lerp, 0.25);
        }

        public static float GetQuarticEaseOutLerp(float p, CurveParameter parameter)
        {
            // Equals 1 − (1 − p)⁴, so p = 0.5 gives 1 − 0.0625 = 0.9375.
            return -((--p) * p * p * p - 1);
        }

        public static float GetQuarticEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return 1 - (float)Math.Pow(1 - lerp, 0.25);
        }

        public static float GetQuarticEaseInOutLerp(float p, CurveParameter parameter)
        {
            if ((p *= 2) < 1)
                return 0.5f * p * p * p * p;

            return -0.5f * ((p -= 2) * p * p * p - 2);
        }

        public static float GetQuarticEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            if ((lerp *= 2) < 1)
                return (float)Math.Pow(lerp, 0.25) / 2;

            return 1 - (float)Math.Pow(2 - lerp, 0.25) / 2;
        }

        public static float GetQuinticEaseInLerp(float p, CurveParameter parameter)
        {
            return p * p * p * p * p;
        }

        public static float GetQuinticEaseInProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Pow(lerp, 0.2);
        }

        public static float GetQuinticEaseOutLerp(float p, CurveParameter parameter)
        {
            return (p -= 1) * p * p * p * p + 1;
        }

        public static float GetQuinticEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return 1 - (float)Math.Pow(1 - lerp, 0.2);
        }

        public static float GetQuinticEaseInOutLerp(float p, CurveParameter parameter)
        {
            if ((p *= 2) < 1)
                return 0.5f * p * p * p * p * p;

            return 0.5f * ((p -= 2) * p * p * p * p + 2);
        }

        public static float GetQuinticEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            if ((lerp *= 2) < 1)
                return (float)Math.Pow(lerp, 0.2) / 2;

            return 1 - (float)Math.Pow(2 - lerp, 0.2) / 2;
        }

        public static float GetSinusoidalEaseInLerp(float p, CurveParameter parameter)
        {
            // 1 − cos(p·π/2) runs from 0 at p = 0 to 1 at p = 1, and its progress form inverts it
            // with acos(1 − lerp).
            return -(float)Math.Cos(p * (Mathf.PI / 2)) + 1;
        }

        public static float GetSinusoidalEaseInProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Acos(1 - lerp) / (Mathf.PI / 2);
        }

        public static float GetSinusoidalEaseOutLerp(float p, CurveParameter parameter)
        {
            return (float)Math.Sin(p * (Mathf.PI / 2));
        }

        public static float GetSinusoidalEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Asin(lerp) / (Mathf.PI / 2);
        }

        public static float GetSinusoidalEaseInOutLerp(float p, CurveParameter parameter)
        {
            // (1 − cos(p·π))/2 gives 0.5 at p = 0.5, and the progress form acos(1 − 2·lerp)/π maps
            // 0.5 back to acos(0)/π = 0.5.
            return -0.5f * ((float)Math.Cos(p * Mathf.PI) - 1);
        }

        public static float GetSinusoidalEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Acos(1 - 2 * lerp) / Mathf.PI;
        }

        public static float GetExponentialEaseInLerp(float p, CurveParameter parameter)
        {
            // 2^(10(p − 1)) is 2⁻¹⁰ ≈ 0.001 at p = 0, so that case returns exactly 0 instead.
            return p == 0 ? 0 : (float)Math.Pow(2, 10 * (p - 1));
        }

        public static float GetExponentialEaseInProgress(float lerp, CurveParameter parameter)
        {
            // log₂(lerp)/10 + 1 is below 0 for any lerp under 2⁻¹⁰, so small nonzero values give
            // negative progress; exactly 0 is pinned to 0.
            return lerp == 0 ? 0 : (float)Math.Log(lerp, 2) / 10 + 1;
        }

        public static float GetExponentialEaseOutLerp(float p, CurveParameter parameter)
        {
            // 1 − 2^(−10p) is about 0.999 at p = 1, so that end is pinned to exactly 1.
            return p == 1 ? 1 : -(float)Math.Pow(2, -10 * p) + 1;
        }

        public static float GetExponentialEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return lerp == 1 ? 1 : -(float)Math.Log(1 - lerp, 2) / 10;
        }

        public static float GetExponentialEaseInOutLerp(float p, CurveParameter parameter)
        {
            // Both ends are pinned before doubling because each half's formula misses its end by
            // 2⁻¹¹.
            if (p == 0)
                return 0;

            if (p == 1)
                return 1;

            // For p = 0.25, doubling gives 0.5 and the result is 0.5·2⁻⁵ = 0.015625.
            if ((p *= 2) < 1)
                return 0.5f * (float)Math.Pow(2, 10 * (p - 1));

            return 0.5f * (-(float)Math.Pow(2, -10 * --p) + 2);
        }

        public static float GetExponentialEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            if (lerp == 0)
                return 0;

            if (lerp == 1)
                return 1;

            if ((lerp *= 2) < 1)
                return ((float)Math.Log(lerp, 2) / 10 + 1) / 2;

            return (1 - (float)Math.Log(2 - lerp, 2) / 10) / 2;
        }

        public static float GetCircularEaseInLerp(float p, CurveParameter parameter)
        {
            // Computes 1 − √(1 − p²); an input with |p| > 1 gives NaN from the square root.
            return -((float)Math.Sqrt(1 - p * p) - 1);
        }

        public static float GetCircularEaseInProgress(float lerp, CurveParameter parameter)
        {
            return (float)Math.Sqrt(1 - (1 - lerp) * (1 - lerp));
        }

        public static float GetCircularEaseOutLerp(float p, CurveParameter parameter)
        {
            // --p runs before the second read, so this is √(1 − (p − 1)²), which 1 − √(1 − lerp²)
            // inverts.
            return (float)Math.Sqrt(1 - ((--p) * p));
        }

        public static float GetCircularEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return 1 - (float)Math.Sqrt(1 - lerp * lerp);
        }

        public static float GetCircularEaseInOutLerp(float p, CurveParameter parameter)
        {
            if ((p *= 2) < 1)
                return -0.5f * ((float)Math.Sqrt(1 - p * p) - 1);

            // p −= 2 is applied before p is squared, giving 0.5·(√(1 − (p − 2)²) + 1) on the
            // doubled p.
            return 0.5f * ((float)Math.Sqrt(1 - (p -= 2) * p) + 1);
        }

        public static float GetCircularEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            if ((lerp *= 2) < 1)
                return (float)Math.Sqrt(1 - (1 - lerp) * (1 - lerp)) / 2;

            return 1 - (float)Math.Sqrt(1 - (lerp - 1) * (lerp - 1)) / 2;
        }

        public static float GetElasticEaseInLerp(float p, CurveParameter parameter)
        {
            if (p == 0)
                return 0;

            if (p == 1)
                return 1;

            float a = parameter.ElasticA;

            // p −= 1 inside Pow runs before the sine reads p, so both use p − 1. The 2^(10(p − 1))
            // envelope grows to 1 at p = 1, ElasticP sets the period and ElasticS shifts the
            // phase.
            return -(a * (float)Math.Pow(2, 10 * (p -= 1)) * (float)Math.Sin((p - parameter.ElasticS) * (2 * Mathf.PI) / parameter.ElasticP));
        }

        public static float GetElasticEaseInProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetElasticEaseInLerp, lerp, parameter);
        }

        public static float GetElasticEaseOutLerp(float p, CurveParameter parameter)
        {
            if (p == 0)
                return 0;

            if (p == 1)
                return 1;

            // The 2^(−10p) envelope shrinks as p grows, so the wave around 1 dies out. With A = 1
            // and S = P/4 the formula gives 1 − 1 = 0 at p = 0, matching the pinned end.
            return parameter.ElasticA * (float)Math.Pow(2, -10 * p) * (float)Math.Sin((p - parameter.ElasticS) * (2 * Mathf.PI) / parameter.ElasticP) + 1;
        }

        public static float GetElasticEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetElasticEaseOutLerp, lerp, parameter);
        }

        public static float GetElasticEaseInOutLerp(float p, CurveParameter parameter)
        {
            if (p == 0)
                return 0;

            // p is doubled here, so 2 means the original p was 1.
            if ((p *= 2) == 2)
                return 1;

            if (p < 1)
            {
                float a = parameter.ElasticA;

                return -0.5f * (a * (float)Math.Pow(2, 10 * (p -= 1)) * (float)Math.Sin((p - parameter.ElasticS) * (2 * Mathf.PI) / parameter.ElasticP));
            }
            else
            {
                float a = parameter.ElasticA;

                return (a * (float)Math.Pow(2, -10 * (p -= 1)) * (float)Math.Sin((p - parameter.ElasticS) * (2 * Mathf.PI) / parameter.ElasticP)) * 0.5f + 1;
            }
        }

        public static float GetElasticEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetElasticEaseInOutLerp, lerp, parameter);
        }

        public static float GetBackEaseInLerp(float p, CurveParameter parameter)
        {
            // p²((s + 1)p − s) dips below 0 before rising to 1. With the default s = 1.70158, p =
            // 0.5 gives 0.25·(1.35079 − 1.70158) ≈ −0.0877.
            return p * p * ((parameter.BackS + 1) * p - parameter.BackS);
        }

        public static float GetBackEaseInProgress(float lerp, CurveParameter parameter)
        {
            // lerp 0 is reached at p = 0 and again near p = s/(s + 1) ≈ 0.63. p = 0 has zero error
            // and comes first, so it is the one returned.
            return GetNearestProgress(GetBackEaseInLerp, lerp, parameter);
        }

        public static float GetBackEaseOutLerp(float p, CurveParameter parameter)
        {
            return (--p) * p * ((parameter.BackS + 1) * p + parameter.BackS) + 1;
        }

        public static float GetBackEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetBackEaseOutLerp, lerp, parameter);
        }

        public static float GetBackEaseInOutLerp(float p, CurveParameter parameter)
        {
            float s = parameter.BackS;

            // s is a local copy, so the 1.525 scaling happens once per call, in whichever branch
            // runs, and never changes parameter.BackS.
            if ((p *= 2) < 1)
                return 0.5f * (p * p * (((s *= 1.525f) + 1) * p - s));

            return 0.5f * ((p -= 2) * p * (((s *= 1.525f) + 1) * p + s) + 2);
        }

        public static float GetBackEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetBackEaseInOutLerp, lerp, parameter);
        }

        public static float GetBounceEaseInLerp(float p, CurveParameter parameter)
        {
            // Bounce in is bounce out flipped in both time and value.
            return 1 - GetBounceEaseOutLerp(1 - p, parameter);
        }

        public static float GetBounceEaseInProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetBounceEaseInLerp, lerp, parameter);
        }

        public static float GetBounceEaseOutLerp(float p, CurveParameter parameter)
        {
            // Four upward parabolas scaled by 7.5625 = 2.75², split at 1/2.75, 2/2.75 and
            // 2.5/2.75. The curve touches 1 at each split, and the later pieces bottom out at
            // 0.75, 0.9375 and 0.984375.
            if (p < 1 / 2.75f)
                return 7.5625f * p * p;
            if (p < 2 / 2.75f)
                return 7.5625f * (p -= 1.5f / 2.75f) * p + 0.75f;
            if (p < 2.5f / 2.75f)
                return 7.5625f * (p -= 2.25f / 2.75f) * p + 0.9375f;

            // At p = 1, p − 2.625/2.75 ≈ 0.04545, which squared and scaled gives 0.015625; adding
            // 0.984375 gives 1.
            return 7.5625f * (p -= 2.625f / 2.75f) * p + 0.984375f;
        }

        public static float GetBounceEaseOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetBounceEaseOutLerp, lerp, parameter);
        }

        public static float GetBounceEaseInOutLerp(float p, CurveParameter parameter)
        {
            // Each half squeezes a full bounce into half the time and half the range, and the two
            // halves meet at 0.5.
            if (p < 0.5f)
                return GetBounceEaseInLerp(p * 2, parameter) * 0.5f;

            return GetBounceEaseOutLerp(p * 2 - 1, parameter) * 0.5f + 0.5f;
        }

        public static float GetBounceEaseInOutProgress(float lerp, CurveParameter parameter)
        {
            return GetNearestProgress(GetBounceEaseInOutLerp, lerp, parameter);
        }
    }
}
