using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>Service locator for access to operating system services.</summary>
    public static class OperatingSystemServicesLocator
    {   
        /// <summary>
        /// A single lock guards every read and write of _current, so initialisation and cleanup on
        /// different threads cannot interleave.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>Get the current operating system service locator.</summary>
        /// <returns>The current operating system service locator.</returns>
        /// <exception cref="InvalidOperationException">
        /// The service locator can not be accessed before it has been initialized
        /// by a call to Initialize().
        /// </exception>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "OperatingSystemServicesLocator")]
        public static IServiceLocator Current
        {
            get 
            {
                lock (Lock)
                {
                    // Accessing the locator before Initialize, or after Cleanup, throws rather
                    // than returning null.
                    if (_current == null)
                    {
                        throw new InvalidOperationException(
                            "The OperatingSystemServicesLocator is not initialized. Call Initialize() first.");
                    }                      
                    return _current;
                }
            }
        }

        /// <summary>Initialize the servicelocator using the specified service locator.</summary>
        /// <param name="serviceLocator">The service locator that should be used as the 
        /// Current service locator.</param>
        /// <remarks>The first service locator passed to Initialize in an application will set 
        /// the current service locator. Subsequent calls to Initialize will have no effect.
        /// </remarks>
        public static void Initialize(IServiceLocator serviceLocator)
        {
            lock (Lock)
            {
                // The first caller wins and later calls are ignored silently. A null argument
                // leaves the locator uninitialised.
                if (_current == null)
                {
                    _current = serviceLocator;
                }
            }
        }

        /// <summary>Initialize the service locator using the built-in
        /// operating system service locator.</summary>
        public static void Initialize()
        {
            lock (Lock)
            {
                if (_current == null)
                {
                    _current = new BuiltInOperatingSystemServicesLocator();
                }
            }
        }

        /// <summary>Cleanup the current operating system service locator.</summary>
        public static void Cleanup()
        {
            lock (Lock)
            {
                if (_current != null)
                {
                    // Dispose runs while the lock is held, so a Dispose that touches Current on
                    // another thread would block.
                    _current.Dispose();
                    // Clearing _current lets a later Initialize install a new locator.
                    _current = null;
                }
            }
        }

        private static IServiceLocator _current;
    }
}
