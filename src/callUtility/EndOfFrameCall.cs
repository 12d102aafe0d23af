/*
 * Runs an action once at the end of the current frame, using a coroutine on a host object that is
 * created on first use and kept across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace callUtility
{
    public class EndOfFrameCall : MonoBehaviour
    {
        private static EndOfFrameCall instance;
        public static EndOfFrameCall Instance
        {
            get
            {
                // The host is created on first access. The setter lets another instance be
                // assigned instead.
                if (instance == null)
                {
                    var obj = new GameObject("EndOfFrameCall");
                    instance = obj.AddComponent<EndOfFrameCall>();
                    DontDestroyOnLoad(obj);
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        public static void Call(Action action)
        {
            Instance.StartCoroutine(call(action));
        }
        /// <summary>
        /// No handle is returned, so a caller cannot stop one particular scheduled action.
        /// </summary>
        private static IEnumerator call(Action action)
        {
            yield return new WaitForEndOfFrame();

            action();
        }
    }
}
