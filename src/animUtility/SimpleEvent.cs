/*
 * A parameterless event built on one private delegate. Listeners run in the order they were added,
 * Invoke does nothing when none are set, and RemoveAllListener clears them all.
 */
namespace animUtility
{
    public class SimpleEvent
    {
        private SimpleDelegate Delegate;

        public void Invoke()
        {
            if (Delegate == null)
                return;

            Delegate();
        }

        public void AddListener(SimpleDelegate @delegate)
        {
            Delegate += @delegate;
        }

        public void RemoveListener(SimpleDelegate @delegate)
        {
            if (Delegate == null)
                return;

            Delegate -= @delegate;
        }

        public void RemoveAllListener()
        {
            Delegate = null;
        }
    }
}
