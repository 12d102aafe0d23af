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

        private static Dictionary<Coroutine, RepeatCallData> RepeatCallDataDictionary = new Dictionary<Coroutine, RepeatCallData>();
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
            repeatCallData.RepeatFramer = repeatCallData.RepeatFrame;
            repeatCallData.RepeatTimer = repeatCallData.RepeatTime;
            repeatCallData.InvokeCounter = repeatCallData.InvokeCount;

            if (Application.isPlaying)
            {
                var coroutine = Instance.StartCoroutine(repeatCall(repeatCallData));

                if (coroutine != null)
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

        public static void Pause(object obj)
        {
            if (obj == null)
                return;

            if (Application.isPlaying)
            {
                var coroutine = (Coroutine)obj;
                Instance.StopCoroutine(coroutine);
            }
        }
        public static void Resume(object obj)
        {
            if (obj == null)
                return;

            if (Application.isPlaying)
            {
                var coroutine = (Coroutine)obj;
                var repeatCallData = RepeatCallDataDictionary[coroutine];
                Call(repeatCallData);
            }
        }

        private static void UpdateEnumerators(IEnumerator enumerator)
        {
            enumerator.MoveNext();
        }

        private static IEnumerator repeatCall(RepeatCallData repeatCallData)
        {
            if (repeatCallData.DelayFramer > 0)
            {
                while (repeatCallData.DelayFramer > 0)
                {
                    repeatCallData.DelayFramer--;
                    yield return null;
                }

                if (InvokeRepeatCall(repeatCallData))
                {
                    if (repeatCallData.OnFinish != null)
                        repeatCallData.OnFinish.Invoke();
                    yield break;
                }
            }
            else if (repeatCallData.DelayTimer > 0)
            {
                //wait 1 frame for not frame 0
                yield return null;

                while (repeatCallData.DelayTimer > 0)
                {
                    repeatCallData.DelayTimer -= DeltaTime;
                    yield return null;
                }

                if (InvokeRepeatCall(repeatCallData))
                {
                    if (repeatCallData.OnFinish != null)
                        repeatCallData.OnFinish.Invoke();
                    yield break;
                }
            }
            else
            {
                if (InvokeRepeatCall(repeatCallData))
                {
                    if (repeatCallData.OnFinish != null)
                        repeatCallData.OnFinish.Invoke();
                    yield break;
                }

                repeat:
                yield return null;

                if (repeatCallData.RepeatFramer > -1)
                {
                    while (repeatCallData.RepeatFramer > 0)
                    {
                        repeatCallData.RepeatFramer--;
                        yield return null;
                    }

                    repeatCallData.RepeatFramer = repeatCallData.RepeatFrame;
                    if (InvokeRepeatCall(repeatCallData))
                    {
                        if (repeatCallData.OnFinish != null)
                            repeatCallData.OnFinish.Invoke();
                        yield break;
                    }
                }
                else if (repeatCallData.RepeatTimer > -1)
                {
                    while (repeatCallData.RepeatTimer > 0)
                    {
                        repeatCallData.RepeatTimer -= DeltaTime;
                        yield return null;
                    }

                    repeatCallData.RepeatTimer = repeatCallData.RepeatTime;
                    if (InvokeRepeatCall(repeatCallData))
                    {
                        if (repeatCallData.OnFinish != null)
                            repeatCallData.OnFinish.Invoke();
                        yield break;
                    }
                }
                else
                {
                    throw new Exception();
                }
                goto repeat;
            }
        }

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
