using System;
using System.Reflection;

namespace System
{
    /// <summary>
    /// It sits in namespace System so the extension is visible without a using directive. Because
    /// Delegate.DynamicInvoke is an instance method, it takes precedence over this extension when
    /// both fit a call.
    /// </summary>
    internal static class DelegateExtensions
    {
        /// <summary>
        /// Invokes the specified delegate.
        /// </summary>
        /// <param name="method">The delegate.</param>
        /// <param name="args">The arguments to pass to the delegate.</param>
        /// <returns>The result of the delegate's call.</returns>
        public static object DynamicInvoke(this Delegate method, object[] args)
        {
            object result = null;
            // A parameterless Action is called directly and args is ignored; the result stays
            // null.
            var at = method as Action;

            if(at != null)
            {
                at.Invoke();
            }
            else
            {
                // Other delegate types are called through their Invoke method by reflection. An
                // argument count mismatch throws TargetParameterCountException, and exceptions
                // from the target arrive wrapped in TargetInvocationException.
                var mi = method.GetType().GetMethod("Invoke");
                result = mi.Invoke(method, args);
            }

            return result;
        }
    }
}
