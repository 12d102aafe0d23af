/*
 * Runs an action once or repeatedly on coroutines hosted by one persistent object. There is an
 * initial delay in frames or seconds, then invocations separated by a repeat interval, until the
 * invoke count runs out. Call starts the coroutine and registers the data under the returned
 * coroutine. Pause stops the latest coroutine for that data, and Resume starts a fresh one from
 * the same data, so its counters carry over. Calls outside play mode throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace callUtility
{
    public class RepeatCall : MonoBehaviour
    {
        private static RepeatCall instance;
        public static RepeatCall Instance
        {
            get
            {
                if (instance == null)
                {
                    var obj = new GameObject("RepeatCall");
                    instance = obj.AddComponent<RepeatCall>();
                    DontDestroyOnLoad(obj);
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        /// <summary>
        /// Keyed by the first coroutine returned from Call, which stays the caller's handle across
        /// any number of Resumes.
        /// </summary>
        private static Dictionary<Coroutine, RepeatCallData> RepeatCallDataDictionary = new Dictionary<Coroutine, RepeatCallData>();
        /// <summary>
        /// Throws outside play mode. Time.deltaTime is scaled game time, so time delays stretch
        /// with Time.timeScale.
        /// </summary>
        private static float DeltaTime
        {
            get
            {
                if (Application.isPlaying)
                {
                    return Time.deltaTime;
                }
                throw new Exception();
            }
        }

        private static double LastTimeSinceStartup;

        public static object Call(RepeatCallData repeatCallData)
        {
            // The counter is reset from InvokeCount on every Call, so reusing the same data
            // restarts the count.
            repeatCallData.InvokeCounter = repeatCallData.InvokeCount;

            if (Application.isPlaying)
            {
                var coroutine = StartCalls(repeatCallData);

                // With no delay, the coroutine runs its first invocation inside StartCoroutine.
                // DelayCall.Call(0, a) therefore runs a at once, ends with the counter at 0, and
                // returns a handle that Pause and Resume ignore.
                if (coroutine != null && repeatCallData.InvokeCounter > 0)
                {
                    RepeatCallDataDictionary.Add(coroutine, repeatCallData);
                }
                return coroutine;
            }
            else
            {
                throw new Exception();
            }
        }

        // Starts (or, on Resume, starts again) the calls of repeatCallData; its coroutine is the one that Pause stops.
        private static Coroutine StartCalls(RepeatCallData repeatCallData)
        {
            // The repeat counters go back to a full interval on every start, so a resumed call
            // waits a whole interval again. The delay counters are not reset, so any remaining
            // delay carries over.
            repeatCallData.RepeatFramer = repeatCallData.RepeatFrame;
            repeatCallData.RepeatTimer = repeatCallData.RepeatTime;
            return repeatCallData.Coroutine = Instance.StartCoroutine(repeatCall(repeatCallData));
        }

        public static void Pause(object obj)
        {
            // A null or unregistered handle is ignored, and a non-null object that is not a
            // Coroutine fails the cast. The coroutine stopped is the latest one stored in the
            // data, not the handle, so Pause also works after a Resume.
            if (obj == null || !RepeatCallDataDictionary.ContainsKey((Coroutine)obj))
                return;

            if (Application.isPlaying)
            {
                var coroutine = (Coroutine)obj;
                Instance.StopCoroutine(RepeatCallDataDictionary[coroutine].Coroutine);
            }
        }
        public static void Resume(object obj)
        {
            if (obj == null || !RepeatCallDataDictionary.ContainsKey((Coroutine)obj))
                return;

            if (Application.isPlaying)
            {
                var coroutine = (Coroutine)obj;
                var repeatCallData = RepeatCallDataDictionary[coroutine];
                // Starts a new coroutine from where the counters stand. The dictionary key stays
                // the original handle.
                StartCalls(repeatCallData);
            }
        }

        private static void UpdateEnumerators(IEnumerator enumerator)
        {
            enumerator.MoveNext();
        }

        private static IEnumerator repeatCall(RepeatCallData repeatCallData)
        {
            // A frame delay takes priority over a time delay.
            if (repeatCallData.DelayFramer > 0)
            {
                while (repeatCallData.DelayFramer > 0)
                {
                    repeatCallData.DelayFramer--;
                    yield return null;
                }
            }
            else if (repeatCallData.DelayTimer > 0)
            {
                //wait 1 frame for not frame 0
                yield return null;

                // With DelayTimer 0.05 and 0.02-second frames, the timer goes 0.03, then 0.01,
                // then -0.01, so the action runs three frames after the extra first frame.
                while (repeatCallData.DelayTimer > 0)
                {
                    repeatCallData.DelayTimer -= DeltaTime;
                    yield return null;
                }
            }

            // Each invocation is followed by one frame plus the repeat interval. With RepeatFrame
            // 2 that is one yield and then two more frames, so invocations are three frames apart,
            // and RepeatFrame 0 invokes every frame. A repeating call must set RepeatFrame or
            // RepeatTime, since the -1 defaults reach the throw. A single invocation never enters
            // this loop.
            while (!InvokeRepeatCall(repeatCallData))
            {
                yield return null;

                if (repeatCallData.RepeatFramer > -1)
                {
                    while (repeatCallData.RepeatFramer > 0)
                    {
                        repeatCallData.RepeatFramer--;
                        yield return null;
                    }

                    repeatCallData.RepeatFramer = repeatCallData.RepeatFrame;
                }
                else if (repeatCallData.RepeatTimer > -1)
                {
                    while (repeatCallData.RepeatTimer > 0)
                    {
                        repeatCallData.RepeatTimer -= DeltaTime;
                        yield return null;
                    }

                    repeatCallData.RepeatTimer = repeatCallData.RepeatTime;
                }
                else
                {
                    throw new Exception();
                }
            }

            // Breaking right after the removal keeps the dictionary's enumerator from being used
            // once the dictionary has changed.
            foreach (var pair in RepeatCallDataDictionary)
                if (pair.Value == repeatCallData)
                {
                    RepeatCallDataDictionary.Remove(pair.Key);
                    break;
                }

            if (repeatCallData.OnFinish != null)
                repeatCallData.OnFinish.Invoke();
        }

        /// <summary>
        /// The action runs before the count drops, so an InvokeCount of 1 gives exactly one call,
        /// and a count of 0 or less still invokes once. With the infinite default the count never
        /// reaches zero.
        /// </summary>
        private static bool InvokeRepeatCall(RepeatCallData repeatCallData)
        {
            repeatCallData.Action.Invoke();

            if ((repeatCallData.InvokeCounter -= 1) <= 0)
            {
                return true;
            }

            return false;
        }
    }
}
