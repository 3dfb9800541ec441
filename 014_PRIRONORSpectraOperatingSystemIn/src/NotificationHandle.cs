using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// A class representing the native RegisterDeviceNotification and
    /// RegisterHotPlugNotifications handles.
    /// </summary>
    internal class NotificationHandle
    {
        #region Construction and destruction

        /// <summary>
        /// Constructor of the NotificationHandle class.
        /// </summary>
        /// <param name="handle">The handle that represents a certain
        /// device notification registration.</param>
        /// <param name="debounced">if set to true the associated
        /// device will be debounced.</param>
        public NotificationHandle(IntPtr handle, bool debounced)
        {
            // A new handle starts with one registration, for the caller that created it.
            _handle = handle;
            _count = 1;
            _debounced = debounced;
        }
        #endregion Construction and destruction 

        #region Fields

        /// <summary>
        /// Ref count for the registered callback.
        /// </summary>
        private int _count;

        /// <summary>
        /// The associated device will be debounced.
        /// </summary>
        private bool _debounced;
        /// <summary>
        /// Native notification handle.
        /// </summary>
        private readonly IntPtr _handle;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the native notification handle.
        /// </summary>
        /// <value>The notification handle.</value>
        public IntPtr Handle { get { return _handle; } }

        /// <summary>
        /// Is there debouncing needed for the associated device.
        /// </summary>
        /// <value>True if debounced.</value>
        public bool Debounced { get { return _debounced; } }
        #endregion Properties
        #region Methods

        /// <summary>
        /// Increments the ref counter.
        /// </summary>
        public void AddRegistration()
        {
            checked
            {
                // checked makes an overflow past int.MaxValue throw instead of wrapping to a
                // negative count.
                _count++;
            }
        }

        /// <summary>
        /// Decrements the ref counter.
        /// </summary>
        /// <returns>True if still registered.</returns>
        public bool RemoveRegistration()
        {
            checked
            {
                // The check uses the value before the decrement, so the call that removes the last
                // registration (count going from 1 to 0) returns false.
                if (_count-- == 1)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion Methods

    }
}
