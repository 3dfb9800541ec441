using System;

namespace PRIRONOR.DaVinci.Base.Helpers
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Runs the action with the object, or does nothing when it is null.
        /// </summary>
        public static void WhenNotNull<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }

        /// <summary>
        /// The function's result for the object, or the default of the result type when it is null.
        /// </summary>
        public static TResult WhenNotNull<T, TResult>(this T value, Func<T, TResult> function) where T : class
        {
            return value != null ? function(value) : default(TResult);
        }
        /// <summary>
        /// The function's result for the value, or the given default when the value is null.
        /// </summary>
        public static TResult WhenNotNull<T, TResult>(this T value, Func<T, TResult> function, TResult defaultValue)
        {
            return value != null ? function(value) : defaultValue;
        }
    }
}
