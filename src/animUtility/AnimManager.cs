/*
 * Drives tweens and motions from one scene-persistent GameObject. Static lists hold the registered
 * calculators, streams and motions, and the Unity Update of the single AnimManager instance
 * advances each entry by the frame's delta time. Every Add method calls Init first, so the driver
 * object is created on the first registration, and every list refuses an entry it already holds.
 * The Create helpers build a calculator between an origin and a destination and attach a Setter
 * listener that writes each produced value onto a Transform, AudioSource, CanvasGroup, Text,
 * TextMesh, Graphic or SpriteRenderer property. None of these helpers adds the calculator it
 * returns to any list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using animUtility;

namespace animUtility
{
    public class AnimManager : MonoBehaviour
    {

        /// <summary>
        /// These lists are shared by the whole program and the single driver instance. Update steps
        /// the forward lists through UpdateForward and the backward lists through UpdateBackward,
        /// passing each entry the same Time.deltaTime.
        /// </summary>
        public static List<UpdateInterface> ForwardCalculators = new List<UpdateInterface>();
        public static List<UpdateInterface> BackwardCalculators = new List<UpdateInterface>();
        public static List<UpdateInterface> ForwardStreams = new List<UpdateInterface>();
        public static List<UpdateInterface> BackwardStreams = new List<UpdateInterface>();
        /// <summary>
        /// Motions are stepped last each frame, after every calculator and stream, through
        /// RootMotion.Update.
        /// </summary>
        public static List<RootMotion> Motions = new List<RootMotion>();
        /// <summary>
        /// Guards Init so that Init creates only one driver GameObject. Nothing here sets it back
        /// to false.
        /// </summary>
        private static bool Inited = false;
        /// <summary>
        /// Creates the driver on demand. AddComponent gives Unity an AnimManager whose Update runs
        /// every frame, and DontDestroyOnLoad keeps that object, and with it the per-frame
        /// stepping, alive across scene loads. Once Inited is true, any later call returns at once.
        /// </summary>
        public static void Init()
        {
            if (Inited)
            {
                return;
            }
            GameObject obj = new GameObject("AnimManager");
            obj.AddComponent<AnimManager>();
            DontDestroyOnLoad(obj);
            Inited = true;
        }

        /// <summary>
        /// Registers a calculator for forward stepping and creates the driver first if needed.
        /// List.Contains compares with Equals, so an equal calculator already in the list makes
        /// this return false without adding it. As a result, one calculator is stepped at most once
        /// per frame from this list, though the same object may also sit in BackwardCalculators.
        /// </summary>
        public static bool AddForwardCalculator(UpdateInterface calculator)
        {
            Init();
            if (ForwardCalculators.Contains(calculator))
                return false;
            ForwardCalculators.Add(calculator);
            return true;
        }

        /// <summary>
        /// Same duplicate rule as AddForwardCalculator, but the calculator is stepped through
        /// UpdateBackward.
        /// </summary>
        public static bool AddBackwardCalculator(UpdateInterface calculator)
        {
            Init();
            if (BackwardCalculators.Contains(calculator))
                return false;
            BackwardCalculators.Add(calculator);
            return true;
        }

        /// <summary>
        /// Removal does not need the driver, so Init is not called. List.Remove drops only the
        /// first equal entry and returns false when there was none.
        /// </summary>
        public static bool RemoveForwardCalculator(UpdateInterface calculator)
        {
            return ForwardCalculators.Remove(calculator);
        }

        public static bool RemoveBackwardCalculator(UpdateInterface calculator)
        {
            return BackwardCalculators.Remove(calculator);
        }

        /// <summary>
        /// Streams follow the same duplicate rule as calculators. Update steps the stream lists
        /// after both calculator lists, so a stream sees any values the calculators produced in the
        /// same frame.
        /// </summary>
        public static bool AddForwardStream(UpdateInterface stream)
        {
            Init();
            if (ForwardStreams.Contains(stream))
                return false;
            ForwardStreams.Add(stream);
            return true;
        }

        public static bool AddBackwardStream(UpdateInterface stream)
        {
            Init();
            if (BackwardStreams.Contains(stream))
                return false;
            BackwardStreams.Add(stream);
            return true;
        }

        public static bool RemoveForwardStream(UpdateInterface stream)
        {
            return ForwardStreams.Remove(stream);
        }

        public static bool RemoveBackwardStream(UpdateInterface stream)
        {
            return BackwardStreams.Remove(stream);
        }

        /// <summary>
        /// Motions also refuse duplicates, so calling Start twice on the same motion registers it
        /// once.
        /// </summary>
        public static bool AddMotion(RootMotion motion)
        {
            Init();
            if (Motions.Contains(motion))
                return false;
            Motions.Add(motion);
            return true;
        }

        /// <summary>
        /// Returns false when the motion was not registered. Init is not needed for removal.
        /// </summary>
        public static bool RemoveMotion(RootMotion motion)
        {
            return Motions.Remove(motion);
        }

        /// <summary>
        /// Steps every registered entry once per frame in a fixed order: forward calculators,
        /// backward calculators, forward streams, backward streams, then motions. The lists are
        /// walked by index rather than with foreach, because an entry may remove itself, or add
        /// entries, during its own update. Count is re-read on every pass, so an entry added during
        /// a loop is still reached in the same frame.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < ForwardCalculators.Count; ++i)
            {
                // A true result is treated as the entry having left the list during the call.
                // Stepping i back makes the loop revisit the same index, which now holds the next
                // entry. For example, with [a, b, c], if a returns true and removes itself, i goes
                // from 0 to -1 and back to 0, and b is updated next instead of being skipped.
                if (ForwardCalculators[i].UpdateForward(Time.deltaTime))
                    --i;
            }
            // Backward calculators use the same step-back rule, driven through UpdateBackward.
            for (int i = 0; i < BackwardCalculators.Count; ++i)
            {
                if (BackwardCalculators[i].UpdateBackward(Time.deltaTime))
                    --i;
            }
            // Streams run after all calculators and use the same step-back on a true result.
            for (int i = 0; i < ForwardStreams.Count; ++i)
            {
                if (ForwardStreams[i].UpdateForward(Time.deltaTime))
                    --i; ;
            }
            for (int i = 0; i < BackwardStreams.Count; ++i)
            {
                if (BackwardStreams[i].UpdateBackward(Time.deltaTime))
                    --i; ;
            }
            // Motions get no index step-back, so this loop does not look at what an entry's Update
            // does to the list.
            for (int i = 0; i < Motions.Count; ++i)
            {
                Motions[i].Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// Every CreateCalculator overload replaces a missing CurveParameter with a fresh default
        /// one, so the calculator never receives null from here, and the curve defaults to
        /// QuadraticEaseOut. The result is only constructed, not added to any list.
        /// </summary>
        public static IntegerCalculator CreateCalculator(float duration, int origin, int destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            if (parameter == null)
                parameter = new CurveParameter();
            return new IntegerCalculator(duration, origin, destination, curve, parameter);
        }
        /// <summary>
        /// Overload resolution picks this overload only for float arguments. Plain int literals
        /// bind to the int overload instead, so CreateCalculator(1f, 0, 10) yields an
        /// IntegerCalculator, while CreateCalculator(1f, 0f, 10f) yields a FloatCalculator.
        /// </summary>
        public static FloatCalculator CreateCalculator(float duration, float origin, float destination, 
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            if (parameter == null)
                parameter = new CurveParameter();
            return new FloatCalculator(duration, origin, destination, curve, parameter);
        }
        public static ColorCalculator CreateCalculator(float duration, Color origin, Color destination, 
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            if (parameter == null)
                parameter = new CurveParameter();
            return new ColorCalculator(duration, origin, destination, curve, parameter);
        }
        /// <summary>
        /// Vector3 and Vector2 arguments also land here through Unity's implicit conversions to
        /// Vector4, which fill the missing components with zero. For example, a Vector2 (3, 5)
        /// becomes (3, 5, 0, 0).
        /// </summary>
        public static VectorCalculator CreateCalculator(float duration, Vector4 origin, Vector4 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            if (parameter == null)
                parameter = new CurveParameter();
            return new VectorCalculator(duration, origin, destination, curve, parameter);
        }


        /// <summary>
        /// Origin and destination are world-space positions. The Setter listener assigns every
        /// produced value to trans.position, and the lambda keeps a reference to trans for as long
        /// as the calculator holds the listener.
        /// </summary>
        public static VectorCalculator CreatePosition(Transform trans, float duration, Vector3 origin, Vector3 destination, 
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = value;
            });
            return c;
        }
        /// <summary>
        /// Only value.x and value.y are used. The z coordinate is read back from the transform on
        /// every write, so changes made to z elsewhere during the tween are kept. For example,
        /// value (3, 5) with a current position of (0, 0, 7) sets (3, 5, 7).
        /// </summary>
        public static VectorCalculator CreateXYPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(value.x, value.y, trans.position.z);
            });
            return c;
        }
        /// <summary>
        /// The value's y component drives the world z axis. For example, value (3, 5) with a
        /// current position of (1, 2, 9) gives (3, 2, 5).
        /// </summary>
        public static VectorCalculator CreateXZPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(value.x, trans.position.y, value.y);
            });
            return c;
        }
        /// <summary>
        /// value.x goes to world y and value.y goes to world z, while the current x is kept.
        /// </summary>
        public static VectorCalculator CreateYZPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(trans.position.x, value.x, value.y);
            });
            return c;
        }
        /// <summary>
        /// A single float drives world x, and y and z are re-read on every write. Because each
        /// single-axis helper writes only its own axis, two of them on different axes of the same
        /// transform can run together without undoing each other.
        /// </summary>
        public static FloatCalculator CreateXPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(value, trans.position.y, trans.position.z);
            });
            return c;
        }
        /// <summary>
        /// Same pattern as CreateXPosition, with the float driving world y.
        /// </summary>
        public static FloatCalculator CreateYPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(trans.position.x, value, trans.position.z);
            });
            return c;
        }
        /// <summary>
        /// Same pattern as CreateXPosition, with the float driving world z.
        /// </summary>
        public static FloatCalculator CreateZPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.position = new Vector3(trans.position.x, trans.position.y, value);
            });
            return c;
        }


        /// <summary>
        /// Same as CreatePosition but in the parent's space through localPosition, so the animated
        /// object moves along with its parent.
        /// </summary>
        public static VectorCalculator CreateLocalPosition(Transform trans, float duration, Vector3 origin, Vector3 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = value;
            });
            return c;
        }
        /// <summary>
        /// Local counterpart of CreateXYPosition. The kept coordinate is localPosition.z, not world
        /// z.
        /// </summary>
        public static VectorCalculator CreateLocalXYPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(value.x, value.y, trans.localPosition.z);
            });
            return c;
        }
        /// <summary>
        /// Local counterpart of CreateXZPosition. value.y drives localPosition.z, and the local y
        /// is kept.
        /// </summary>
        public static VectorCalculator CreateLocalXZPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(value.x, trans.localPosition.y, value.y);
            });
            return c;
        }
        /// <summary>
        /// value.x drives local y and value.y drives local z, while the local x is kept.
        /// </summary>
        public static VectorCalculator CreateLocalYZPosition(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(trans.localPosition.x, value.x, value.y);
            });
            return c;
        }
        /// <summary>
        /// Single-axis local helpers re-read the other two local coordinates on each write, just
        /// like their world-space versions.
        /// </summary>
        public static FloatCalculator CreateLocalXPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(value, trans.localPosition.y, trans.localPosition.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalYPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(trans.localPosition.x, value, trans.localPosition.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalZPosition(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, value);
            });
            return c;
        }

        /// <summary>
        /// Sets the world rotation through eulerAngles. Unity turns the assigned angles into a
        /// rotation, so reading eulerAngles back later may give different but equivalent numbers.
        /// </summary>
        public static VectorCalculator CreateEuler(Transform trans, float duration, Vector3 origin, Vector3 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = value;
            });
            return c;
        }
        /// <summary>
        /// The kept z angle comes from reading eulerAngles back on each write. That readback is
        /// derived from the stored rotation, so it can be an equivalent angle, for example 270
        /// where -90 was set, rather than the exact value assigned earlier.
        /// </summary>
        public static VectorCalculator CreateXYEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(value.x, value.y, trans.eulerAngles.z);
            });
            return c;
        }
        public static VectorCalculator CreateXZEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(value.x, trans.eulerAngles.y, value.y);
            });
            return c;
        }
        public static VectorCalculator CreateYZEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(trans.eulerAngles.x, value.x, value.y);
            });
            return c;
        }
        /// <summary>
        /// Single-axis world rotation. The other two angles are read back on each write, with the
        /// same readback behaviour noted for CreateXYEuler.
        /// </summary>
        public static FloatCalculator CreateXEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(value, trans.eulerAngles.y, trans.eulerAngles.z);
            });
            return c;
        }
        public static FloatCalculator CreateYEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(trans.eulerAngles.x, value, trans.eulerAngles.z);
            });
            return c;
        }
        public static FloatCalculator CreateZEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.eulerAngles = new Vector3(trans.eulerAngles.x, trans.eulerAngles.y, value);
            });
            return c;
        }


        /// <summary>
        /// localEulerAngles is relative to the parent's rotation, so the result turns along with
        /// the parent.
        /// </summary>
        public static VectorCalculator CreateLocalEuler(Transform trans, float duration, Vector3 origin, Vector3 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = value;
            });
            return c;
        }
        /// <summary>
        /// Local counterpart of CreateXYEuler. The kept z is read back from localEulerAngles on
        /// each write.
        /// </summary>
        public static VectorCalculator CreateLocalXYEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(value.x, value.y, trans.localEulerAngles.z);
            });
            return c;
        }
        public static VectorCalculator CreateLocalXZEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(value.x, trans.localEulerAngles.y, value.y);
            });
            return c;
        }
        public static VectorCalculator CreateLocalYZEuler(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, value.x, value.y);
            });
            return c;
        }
        /// <summary>
        /// Single-axis local rotation. The other two local angles are re-read on each write.
        /// </summary>
        public static FloatCalculator CreateLocalXEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(value, trans.localEulerAngles.y, trans.localEulerAngles.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalYEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, value, trans.localEulerAngles.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalZEuler(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localEulerAngles = new Vector3(trans.localEulerAngles.x, trans.localEulerAngles.y, value);
            });
            return c;
        }

        /// <summary>
        /// Scale is animated in local space only. Transform exposes world scale only as the
        /// read-only lossyScale.
        /// </summary>
        public static VectorCalculator CreateLocalScale(Transform trans, float duration, Vector3 origin, Vector3 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = value;
            });
            return c;
        }
        /// <summary>
        /// The Vector2 scale still goes through the Vector4 overload. The current local z scale is
        /// read back and kept on each write.
        /// </summary>
        public static VectorCalculator CreateLocalXYScale(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(value.x, value.y, trans.localScale.z);
            });
            return c;
        }
        public static VectorCalculator CreateLocalXZScale(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(value.x, trans.localScale.y, value.y);
            });
            return c;
        }
        public static VectorCalculator CreateLocalYZScale(Transform trans, float duration, Vector2 origin, Vector2 destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            VectorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(trans.localScale.x, value.x, value.y);
            });
            return c;
        }
        /// <summary>
        /// A single float drives local x scale. Local y and z scale are re-read on each write, so
        /// other single-axis scale tweens can run alongside.
        /// </summary>
        public static FloatCalculator CreateLocalXScale(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(value, trans.localScale.y, trans.localScale.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalYScale(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(trans.localScale.x, value, trans.localScale.z);
            });
            return c;
        }
        public static FloatCalculator CreateLocalZScale(Transform trans, float duration, float origin, float destination,
            Curve curve = Curve.QuadraticEaseOut, CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y, value);
            });
            return c;
        }


        /// <summary>
        /// Fades an audio source by writing each produced value to AudioSource.volume. Origin and
        /// destination are given directly in volume units.
        /// </summary>
        public static FloatCalculator CreateAudioVolume(AudioSource audioSource, float duration, 
            float origin, float destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                audioSource.volume = value;
            });
            return c;
        }

        /// <summary>
        /// A CanvasGroup's alpha multiplies into every UI element under it, so one calculator fades
        /// the whole group.
        /// </summary>
        public static FloatCalculator CreateCanvasAlpha(CanvasGroup canvasGroup, float duration, 
            float origin, float destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                canvasGroup.alpha = value;
            });
            return c;
        }

        /// <summary>
        /// Uses the int overload because Text.fontSize is an int, so the listener assigns the value
        /// without any conversion.
        /// </summary>
        public static IntegerCalculator CreateFontSize(Text text, float duration,
            int origin, int destination, Curve curve = Curve.QuadraticEaseOut,
            CurveParameter parameter = null)
        {
            IntegerCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                text.fontSize = value;
            });
            return c;
        }

        /// <summary>
        /// Same as the Text overload. The compiler picks between the two by the type of the first
        /// argument.
        /// </summary>
        public static IntegerCalculator CreateFontSize(TextMesh textMesh, float duration,
            int origin, int destination, Curve curve = Curve.QuadraticEaseOut,
            CurveParameter parameter = null)
        {
            IntegerCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                textMesh.fontSize = value;
            });
            return c;
        }

        /// <summary>
        /// Only the alpha channel changes. r, g and b are read from the graphic's current color on
        /// each write, so a tint set elsewhere during the fade survives. For example, value 0.5 on
        /// color (1, 0, 0, 1) gives (1, 0, 0, 0.5).
        /// </summary>
        public static FloatCalculator CreateGraphicAlpha(Graphic graphic, float duration, 
            float origin, float destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, value);
            });
            return c;
        }

        /// <summary>
        /// Replaces all four channels, including alpha. Running this alongside CreateGraphicAlpha
        /// on the same graphic therefore makes the two overwrite each other's alpha.
        /// </summary>
        public static ColorCalculator CreateGraphicColor(Graphic graphic, float duration, 
            Color origin, Color destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            ColorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                graphic.color = value;
            });
            return c;
        }

        /// <summary>
        /// SpriteRenderer counterpart of CreateGraphicAlpha, with the same readback of r, g and b
        /// on each write.
        /// </summary>
        public static FloatCalculator CreateSpriteAlpha(SpriteRenderer sprite, float duration, 
            float origin, float destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            FloatCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
            });
            return c;
        }

        /// <summary>
        /// Replaces the whole sprite color, alpha included, on every write.
        /// </summary>
        public static ColorCalculator CreateSpriteColor(SpriteRenderer sprite, float duration, 
            Color origin, Color destination, Curve curve = Curve.QuadraticEaseOut, 
            CurveParameter parameter = null)
        {
            ColorCalculator c = CreateCalculator(duration, origin, destination, curve, parameter);
            c.Setter.AddListener((value) =>
            {
                sprite.color = value;
            });
            return c;
        }

    }
}
