/*
 * Pairs a loop count with a LoopStyle; the constructor only stores both values.
 */
namespace animUtility
{
    public class LoopData
    {
        public int LoopCount;
        public LoopStyle LoopStyle;

        public LoopData(int loopCount, LoopStyle loopStyle)
        {
            LoopCount = loopCount;
            LoopStyle = loopStyle;
        }
    }
}
