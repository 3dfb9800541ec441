using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// This is a generic thread save reference wrapper to use at instance variable storage.
    /// </summary>
    /// <remarks>
    /// The instance will contain a single <see cref="TReference"/> instance at the same time.
    /// At the time a new reference instance is set, all previous instances will be released.
    /// To prevent suspended locks (deadlock scenarios), please only use this class in combination of thread safe objects.
    /// Performance tested and considered as safe at function call order 1000.
    /// </remarks>
    /// <typeparam name="TReference"><see cref="TReference"/>The reference type to use.</typeparam>
    public class ThreadSafeReference<TReference> where TReference : class
    {
        private readonly Object _lock = new Object();
        private TReference _reference;
        
        /// <summary>
        /// Sets the reference equal to <paramref name="reference"/>.
        /// Please ensure to use the reference in a safe way, by own using the lock 'funcLock'.
        /// </summary>
        /// <param name="reference"><see cref="TReference"/>The reference to set.</param>
        public void Set(TReference reference)
        {
            lock (_lock)
            {
                // Release re-enters the same monitor, which is legal because C# locks are
                // reentrant. The old reference is disposed before the new one is stored.
                Release();
                // Setting the same instance again disposes it first and then stores the disposed
                // object.
                _reference = reference;
            }
        }
        
        /// <summary>
        /// Releases the reference by setting it to null.
        /// </summary>
        public void Release()
        {
            lock (_lock)
            {
                // With nothing stored, nothing is disposed and the call returns at once.
                if (_reference == null) return;

                var disposable = _reference as IDisposable;
                if (disposable != null)
                {
                    // Dispose runs while the lock is held. A disposable that waits on a thread
                    // that needs this reference will deadlock.
                    disposable.Dispose();
                }

                _reference = null;
            }
        }

        /// <summary>
        /// Dispose the reference by setting it to <code>null</code>.
        /// </summary>
        /// <remarks>
        /// If <typeparamref name="TReference"/> is of type <see cref="IDisposable" />, the 'Dispose'-method of that type is invoked.
        /// </remarks>
        public void Dispose()
        {
            Release();
        }

        /// <summary>
        /// Executes an action on the thread save reference.
        /// </summary>
        /// <param name="action"><see cref="Action{TReference}"/>The action to perform.</param>
        /// <returns>
        /// <code>True</code>, if the reference contains a valid instance and the action was performed; 
        /// <code>False</code>, if <typeparamref name="TReference"/> is <code>Null</code>.
        /// </returns>
        public Boolean Execute(Action<TReference> action)
        {
            ParameterHelper.ThrowIfNull(action, "action");

            lock (_lock)
            {
                if (_reference != null)
                {
                    // The action runs inside the lock, so a concurrent Set or Release waits until
                    // it returns. A long action blocks every other caller, and an exception
                    // propagates with the reference unchanged.
                    action(_reference);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Executes a function on the thread save reference.
        /// </summary>
        /// <typeparam name="TResult"><see cref="TResult"/>The result type of the performed function.</typeparam>
        /// <param name="function"><see cref="Func{TReference, TResult}"/>The function to perform.</param>
        /// <param name="result"><see cref="TResult"/>The result of the function.</param>
        /// <returns>
        /// <code>True</code>, if the reference contains a valid instance and the function was performed; 
        /// <code>False</code>, if <typeparamref name="TReference"/> is <code>Null</code>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        public Boolean Execute<TResult>(Func<TReference, TResult> function, out TResult result)
        {
            ParameterHelper.ThrowIfNull(function, "function");

            lock (_lock)
            {
                if (_reference != null)
                {
                    // The function runs under the lock, just as the action does in the other
                    // Execute overload. Only the result escapes the lock; if it is the reference
                    // itself, later use is not guarded.
                    result = function(_reference);
                    return true;
                }

                // The out parameter must be assigned on every path; default gives null for
                // reference types and zero for numbers.
                result = default(TResult);
            }
            return false;
        }
    }
}
