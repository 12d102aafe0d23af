/*
 * Runs the wrapped Action on only the first Count calls to Invoke. Counter rises on every call, so
 * the default Count of 1 fires once.
 */
using System;

namespace animUtility
{
    public class CounterAction
    {
        public int Count;
        public int Counter;
        public Action Action;

        public CounterAction(Action action, int count = 1)
        {
            Count = count;
            Action = action;
        }

        public void Invoke()
        {
            if (Counter++ < Count)
                Action();
        }
    }
}
