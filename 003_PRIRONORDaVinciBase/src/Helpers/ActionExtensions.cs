/*
 * Invokes a parameterless or one-argument action only when it is non-null, so callers need no null
 * check.
 */
using System.Runtime.CompilerServices;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class ActionExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeIfNotNull(this System.Action action)
        {
            // The delegate arrives as a parameter copy, so the check and the call use the same
            // reference even if the caller's field is reassigned meanwhile.
            if (action != null)
            {
                action();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InvokeIfNotNull<TArg1>(this System.Action<TArg1> action, TArg1 arg1)
        {
            if (action != null)
            {
                action(arg1);
            }
        }
    }
}
