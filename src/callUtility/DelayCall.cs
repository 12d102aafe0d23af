/*
 * Schedules an action to run once after a number of frames or seconds. It builds single-invoke
 * RepeatCallData and hands it to RepeatCall. The returned handle is the coroutine, which Pause and
 * Resume pass back to RepeatCall.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

namespace callUtility
{
    public class DelayCall
    {
        /// <summary>
        /// The int overload counts frames and the float overload counts seconds, so Call(1, ...)
        /// waits one frame while Call(1f, ...) waits one second.
        /// </summary>
        public static object Call(int delayFrame, System.Action action)
        {
            var repeatCallData = new RepeatCallData()
            {
                DelayFramer = delayFrame,
                InvokeCount = 1,
                Action = action,
            };

            return RepeatCall.Call(repeatCallData);
        }

        public static object Call(float delayTime, System.Action action)
        {
            var repeatCallData = new RepeatCallData()
            {
                DelayTimer = delayTime,
                InvokeCount = 1,
                Action = action,
            };

            return RepeatCall.Call(repeatCallData);
        }

        public static void Pause(object obj)
        {
            RepeatCall.Pause(obj);
        }
        public static void Resume(object obj)
        {
            RepeatCall.Resume(obj);
        }
    }
}
