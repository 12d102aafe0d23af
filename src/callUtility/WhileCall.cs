/*
 * Waits until a condition becomes true, checking it once per frame in a coroutine on a host object
 * that persists across scene loads, and then runs an action once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

namespace callUtility
{
    public class WhileCall : MonoBehaviour
    {
        private static WhileCall instance;
        public static WhileCall Instance
        {
            get
            {
                if (instance == null)
                {
                    var obj = new GameObject("WhileCall");
                    instance = obj.AddComponent<WhileCall>();
                    DontDestroyOnLoad(obj);
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        public static void Call(Action action, Func<bool> func)
        {
            Instance.StartCoroutine(call(action, func));
        }
        private static IEnumerator call(Action action, Func<bool> func)
        {
            // The condition is first checked inside Call itself, so if it is already true the
            // action runs before Call returns. Polling goes on with no timeout while it stays
            // false.
            while (!func())
            {
                yield return null;
            }

            action();
        }
    }
}
