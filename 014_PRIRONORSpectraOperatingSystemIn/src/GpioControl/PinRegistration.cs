using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This type encapsulates all the details of pin registration.
    /// </summary>
    /// <typeparam name="T">pinChangedCallback delegate type</typeparam>
    internal class PinRegistration<T> : IDisposable where T : class
    {
        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="deviceIdentification">Device identification</param>
        /// <param name="pinId">Pin identification</param>
        /// <param name="pinChangedCallback">Pin changed callback</param>
        public PinRegistration(string deviceIdentification, int pinId, T pinChangedCallback)
        {
            // The callback is checked before the device identification, so when both are invalid
            // the callback argument is the one reported.
            ParameterHelper.ThrowIfNull(pinChangedCallback, "pinChangedCallback");

            this.DeviceIdentification = ParameterHelper.ThrowIfNullOrWhiteSpace(deviceIdentification, "deviceIdentification");
            this.PinId = pinId;

            // A registration always starts with exactly one callback; unregistering later can
            // leave the list empty while the registration itself remains.
            this._pinChangedCallbacks = new List<T>();
            this._pinChangedCallbacks.Add(pinChangedCallback);
        }

        /// <summary>
        /// Registers a pin changed callback for notification of pin value changes.
        /// </summary>
        /// <param name="pinChangedCallback">Pin changed callback to be registered for notification of pin value changes.</param>
        /// <remarks>This callback will only be registered once.</remarks>
        public void RegisterPinChangedCallback(T pinChangedCallback)
        {
            // Duplicates are found with the default equality of T; for delegates that means same
            // target and method, so an equal but separately created delegate is not added twice.
            if (this._pinChangedCallbacks.Contains(pinChangedCallback) == false)
            {
                this._pinChangedCallbacks.Add(pinChangedCallback);
            }
        }

        /// <summary>
        /// Unregisters a registered pin changed callback.
        /// </summary>
        /// <param name="pinChangedCallback">Pin changed callback to be unregistered.</param>
        public void UnregisterPinChangedCallback(T pinChangedCallback)
        {
            // no exception if this pin changed callback does not exist
            this._pinChangedCallbacks.Remove(pinChangedCallback);
        }

        /// <summary>
        /// Gets the device identification.
        /// </summary>
        /// <value>Device identification.</value>
        public string DeviceIdentification
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the pin identification.
        /// </summary>
        /// <value>Pin identification.</value>
        public int PinId
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the old value of the pin.
        /// </summary>
        /// <value>Old value of the pin.</value>
        public int OldValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the new value of the pin.
        /// </summary>
        /// <value>New value of the pin.</value>
        public int NewValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the registered pin changed callbacks.
        /// </summary>
        /// <value>Registered pin changed callbacks</value>
        public IEnumerable<T> PinChangedCallbacks
        {
            // Returns the live list rather than a copy, so registering or unregistering while a
            // caller enumerates makes that enumeration throw InvalidOperationException.
            get { return this._pinChangedCallbacks; }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when this instance will be disposed.
        /// </summary>
        /// <param name="disposing">True if you can dispose, false otherwise.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed == false)
            {
                if (disposing == true)
                {
                    this._pinChangedCallbacks.Clear();
                    // After disposal the list is null, so Register, Unregister and
                    // PinChangedCallbacks must not be used afterwards.
                    this._pinChangedCallbacks = null;
                }
                this._disposed = true;
            }
        }

        ~PinRegistration()
        {
            // The finalizer leaves the list alone; it is managed memory the collector reclaims
            // anyway.
            this.Dispose(false);
        }

        private bool _disposed = false;
        private List<T> _pinChangedCallbacks;
    }
}
