/*
 * Settings and live counters for one RepeatCall. The fields ending in -er count down while it
 * runs, and the others hold the configured intervals, the count and the callbacks. A value of -1
 * means no repeat interval is set.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace callUtility
{
    public class RepeatCallData
    {
        public int DelayFramer;
        public float DelayTimer;
        public int RepeatFramer;
        public float RepeatTimer;

        public int RepeatFrame = -1;
        public float RepeatTime = -1;
        public float InvokeCount = float.PositiveInfinity;
        public float InvokeCounter = float.PositiveInfinity;

        public System.Action Action;
        public System.Action OnFinish;

        public Coroutine Coroutine;
    }
}
