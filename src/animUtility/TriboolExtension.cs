/*
 * Maps Tribool.True and Tribool.False to bool; any other value, Null included, throws a plain
 * Exception, so callers check for Null first.
 */
using System;

namespace animUtility
{
    public static class TriboolExtension
    {
        public static bool ToBool(this Tribool tribool)
        {
            if (tribool == Tribool.True)
                return true;

            if (tribool == Tribool.False)
                return false;

            throw new Exception();
        }
    }
}
