namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Defines the <see cref="DeviceRegistration" />.
    /// </summary>
    internal class DeviceRegistration : IDeviceRegistration
    {
        /// <summary>
        /// Defines the _deviceRemovedCallbacks.
        /// </summary>
        private List<Action> _deviceRemovedCallbacks;

        /// <summary>
        /// Defines the _pinRegistrations.
        /// </summary>
        private Dictionary<int, PinRegistration<Action<int, int>>> _pinRegistrations;

        /// <summary>
        /// Defines the _disposed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceRegistration"/> class.
        /// </summary>
        /// <param name="deviceIdentifier">
        /// The deviceIdentifier<see cref="string"/>.
        /// </param>
        /// <param name="deviceAccess">
        /// The deviceAccess<see cref="IFtdiDriver"/>.
        /// </param>
        /// <param name="waitForInterruptHandle">
        /// The waitForInterruptHandle<see cref="IntPtr"/>.
        /// </param>
        public DeviceRegistration(string deviceIdentifier, IFtdiDriver deviceAccess, IntPtr waitForInterruptHandle)
        {
            // A zero wait handle is refused before any other argument is checked.
            if (waitForInterruptHandle == IntPtr.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(waitForInterruptHandle));
            }

            // Must be non-empty; each PinRegistration created here also receives it.
            this.DeviceIdentifier = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNullOrEmpty(deviceIdentifier, nameof(deviceIdentifier));
            this.DeviceAccess = PRIRONOR.Spectra.BaseFramework.ParameterHelper.ThrowIfNull(deviceAccess, nameof(deviceAccess));
            this.WaitForInterruptEventHandle = waitForInterruptHandle;
            this._deviceRemovedCallbacks = new List<Action>();
            this._pinRegistrations = new Dictionary<int, PinRegistration<Action<int, int>>>();
        }

        /// <summary>
        /// Gets the DeviceIdentifier.
        /// </summary>
        public string DeviceIdentifier { get; private set; }

        /// <summary>
        /// Gets the DeviceAccess.
        /// </summary>
        public IFtdiDriver DeviceAccess { get; private set; }

        /// <summary>
        /// Gets the WaitForInterruptEventHandle.
        /// </summary>
        public IntPtr WaitForInterruptEventHandle { get; private set; }

        /// <summary>
        /// The RegisterDeviceRemovedCallback.
        /// </summary>
        /// <param name="deviceRemovedCallback">
        /// The deviceRemovedCallback<see cref="Action"/>.
        /// </param>
        public void RegisterDeviceRemovedCallback(Action deviceRemovedCallback)
        {
            // Duplicates are ignored. Delegates compare equal when target and method match, so the
            // same method on the same object is held once.
            if (!this._deviceRemovedCallbacks.Contains(deviceRemovedCallback))
            {
                this._deviceRemovedCallbacks.Add(deviceRemovedCallback);
            }
        }

        /// <summary>
        /// The RegisterPinValueChangedCallback.
        /// </summary>
        /// <param name="pinId">
        /// The pinId<see cref="int"/>.
        /// </param>
        /// <param name="pinValueChangedCallback">
        /// The pinValueChangedCallback<see cref="Action{int, int}"/>.
        /// </param>
        public void RegisterPinValueChangedCallback(int pinId, Action<int, int> pinValueChangedCallback)
        {
            // The first callback for a pin creates its PinRegistration; later ones are added to
            // it.
            var contextForPin = this.GetPinRegistrationOrDefault(pinId);
            if (contextForPin != null)
            {
                contextForPin.RegisterPinChangedCallback(pinValueChangedCallback);
            }
            else
            {
                this._pinRegistrations.Add(pinId, new PinRegistration<Action<int, int>>(this.DeviceIdentifier, pinId, pinValueChangedCallback));
            }
        }

        /// <summary>
        /// The UnregisterDeviceRemovedCallback.
        /// </summary>
        /// <param name="deviceRemovedCallback">
        /// The deviceRemovedCallback<see cref="Action"/>.
        /// </param>
        public void UnregisterDeviceRemovedCallback(Action deviceRemovedCallback)
        {
            // Removing a callback that is not present does nothing.
            this._deviceRemovedCallbacks.Remove(deviceRemovedCallback);
        }

        /// <summary>
        /// The UnregisterPinValueChangedCallback.
        /// </summary>
        /// <param name="pinId">
        /// The pinId<see cref="int"/>.
        /// </param>
        /// <param name="pinValueChangedCallback">
        /// The pinValueChangedCallback<see cref="Action{int, int}"/>.
        /// </param>
        public void UnregisterPinValueChangedCallback(int pinId, Action<int, int> pinValueChangedCallback)
        {
            var contextForPin = this.GetPinRegistrationOrDefault(pinId);
            if (contextForPin != null)
            {
                contextForPin.UnregisterPinChangedCallback(pinValueChangedCallback);

                // A pin whose last callback is gone is dropped, so GetPinRegistrationOrDefault
                // returns null for it again. An unknown pin is ignored.
                if (contextForPin.PinChangedCallbacks.Count() == 0)
                {
                    this._pinRegistrations.Remove(pinId);
                }
            }
        }

        /// <summary>
        /// Gets the DeviceRemovedCallbacks.
        /// </summary>
        public IEnumerable<Action> DeviceRemovedCallbacks
        {
            // Returns the live list, not a copy. Callers see later changes, and changing the list
            // while enumerating it throws.
            get { return this._deviceRemovedCallbacks; }
        }

        /// <summary>
        /// Gets the PinRegistrations.
        /// </summary>
        public IEnumerable<PinRegistration<Action<int, int>>> PinRegistrations
        {
            // A live view of the dictionary values with the same enumeration rule.
            get { return this._pinRegistrations.Values; }
        }

        /// <summary>
        /// The GetPinRegistrationOrDefault.
        /// </summary>
        /// <param name="pinId">
        /// The pinId<see cref="int"/>.
        /// </param>
        /// <returns>
        /// The <see cref="PinRegistration{Action{int, int}}"/>.
        /// </returns>
        public PinRegistration<Action<int, int>> GetPinRegistrationOrDefault(int pinId)
        {
            if (this._pinRegistrations.ContainsKey(pinId))
            {
                return this._pinRegistrations[pinId];
            }

            return null;
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing<see cref="bool"/>.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the callback collections are released; DeviceAccess and the wait handle are
                // not touched here. After Dispose both are null, so any later register or
                // unregister call throws.
                if (this._deviceRemovedCallbacks != null)
                {
                    this._deviceRemovedCallbacks.Clear();
                    this._deviceRemovedCallbacks = null;
                }

                if (this._pinRegistrations != null)
                {
                    this._pinRegistrations.Clear();
                    this._pinRegistrations = null;
                }
            }

            this._disposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DeviceRegistration"/> class.
        /// </summary>
        ~DeviceRegistration()
        {
            this.Dispose(false);
        }
    }
}
