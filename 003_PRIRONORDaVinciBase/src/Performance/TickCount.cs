using System;

namespace PRIRONOR.DaVinci.Base.Performance
{
    public static class TickCount
    {
        /// <summary>
        /// <seealso cref="Environment.TickCount">Environment.TickCount</seealso> can wind from <see cref="int.MaxValue"/> to <see cref="int.MinValue"/>,
        /// therfore end &lt; start can be true, too! In this case the duration is calculated across the wrap.
        /// </summary>
        public static int CalculateDuration(int startTickCount, int endTickCount)
        {
            // Any end earlier than start is taken as a single wrap of the counter.
            if (endTickCount < startTickCount)
            {
                // Range overflow from positive to cipher to negative
                return checked(int.MaxValue - startTickCount + (endTickCount - Int32.MinValue));
            }
            // Without a wrap, end - start is never negative and cannot overflow.
            return checked(endTickCount - startTickCount);
        }
    }
}
