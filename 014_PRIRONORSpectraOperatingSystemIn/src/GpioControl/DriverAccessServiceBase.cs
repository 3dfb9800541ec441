/*
 * Forms the shared core of a GPIO service for FTDI devices. It keeps one registration per device
 * identifier and sends pin reads, writes and direction changes through the Cbus buffer logic to
 * that device's driver. A background thread waits on Win32 event handles. Caller threads queue
 * DriverRequest objects with ExecuteRequest: the list is guarded by a lock and the wake-up event
 * is set, and the protected HandleOpenDriverRequests later drains that list. Derived classes
 * supply the wait-handle array, what a signaled handle means, and how devices and pin callbacks
 * are added or removed. Most public operations catch every exception, log it and return false.
 * Disposal marks the service aborted, queues a TerminateRequest and joins the thread.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Defines the <see cref="DriverAccessServiceBase" />
    /// </summary>
    internal abstract class DriverAccessServiceBase : IDriverAccessService, IDisposable, IDriverAccessServiceRequestFeatures
    {
        /// <summary>
        /// Defines the Logger
        /// </summary>
        private static readonly log4net.ILog Logger =
            log4net.LogManager.GetLogger(typeof(DriverAccessServiceBase));

        /// <summary>
        /// Defines the FTDI driver factory
        /// </summary>
        private readonly IFtdiDriverFactory _ftdiDriverFactory;

        /// <summary>
        /// Defines the _openRequests
        /// </summary>
        private readonly List<DriverRequest> _openRequests;

        /// <summary>
        /// Defines the _lockObject
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Defines the _ftdiDriverAccessThread
        /// </summary>
        private Thread _ftdiDriverAccessThread;

        /// <summary>
        /// Defines the _aborted
        /// </summary>
        private volatile bool _aborted;

        /// <summary>
        /// Defines the _disposed
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Defines the DefaultIndexForWaitForRequestEvent
        /// </summary>
        protected const int DefaultIndexForWaitForRequestEvent = 0;

        /// <summary>
        /// The HandleRegistrationOfNewDevice
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="deviceRemovedCallback">The deviceRemovedCallback<see cref="Action"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="gpioSize">The gpioSize<see cref="int"/></param>
        /// <param name="ftdiDriver">The ftdiDriver<see cref="IFtdiDriver"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected abstract bool HandleRegistrationOfNewDevice(
            string deviceIdentifier,
            Action deviceRemovedCallback,
            int pinId,
            int gpioSize,
            IFtdiDriver ftdiDriver);

        /// <summary>
        /// The HandlePinInterruptInformationUpdate
        /// </summary>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected abstract bool HandlePinInterruptInformationUpdate(
            IDeviceRegistration existingDeviceRegistration,
            int pinId,
            Action<int, int> pinValueChangedCallback);

        /// <summary>
        /// The HandleRemoveOfPinValueChangedCallback
        /// </summary>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected abstract bool HandleRemoveOfPinValueChangedCallback(
            IDeviceRegistration existingDeviceRegistration,
            int pinId,
            Action<int, int> pinValueChangedCallback);

        /// <summary>
        /// The HandleSignaledEvent
        /// </summary>
        /// <param name="returnValue">The returnValue<see cref="int"/></param>
        protected abstract void HandleSignaledEvent(int returnValue);

        /// <summary>
        /// The UpdateWaitEventHandles
        /// </summary>
        protected abstract void UpdateWaitEventHandles();

        /// <summary>
        /// Initializes a new instance of the <see cref="DriverAccessServiceBase"/> class.
        /// </summary>
        /// <param name="windowsNativeMethods">The windowsNativeMethods<see cref="IWindowsNativeMethods"/></param>
        /// <param name="ftdiDriverFactory">The ftdiDriverFactory<see cref="IFtdiDriverFactory"/></param>
        /// <param name="cbus">The cbus<see cref="ICbus"/></param>
        public DriverAccessServiceBase(
            IWindowsNativeMethods windowsNativeMethods,
            IFtdiDriverFactory ftdiDriverFactory,
            ICbus cbus)
        {
            this.InternalWindowsNativeMethods = ParameterHelper.ThrowIfNull(windowsNativeMethods, nameof(windowsNativeMethods));
            this._ftdiDriverFactory = ParameterHelper.ThrowIfNull(ftdiDriverFactory, nameof(ftdiDriverFactory));

            // Keyed by device identifier, with one registration per opened device; shared by the
            // public methods here and by the derived class.
            this.DeviceRegistrations = new Dictionary<string, IDeviceRegistration>();

            // ExecuteRequest fills this list from caller threads and the loop thread drains it, so
            // every access goes through _lockObject.
            this._openRequests = new List<DriverRequest>();

            // The arguments follow Win32 CreateEvent: no security attributes, auto-reset,
            // initially unsignaled, unnamed. Auto-reset means one SetEvent releases one wait of
            // the loop, and the event then clears itself.
            this.WakeUpEventHandle = this.InternalWindowsNativeMethods.CreateEvent(IntPtr.Zero, false, false, null);

            this._aborted = false;

            this.Cbus = ParameterHelper.ThrowIfNull(cbus, nameof(cbus));

            // This stays null until UpdateWaitEventHandles runs on the loop thread. RequestLoop
            // reads its Length, so a derived UpdateWaitEventHandles must assign a non-null array
            // before the first wait.
            this.WaitEventHandles = null;

            // A background thread does not keep the process alive on its own if Dispose is never
            // called.
            this._ftdiDriverAccessThread = new Thread(this.RequestLoop)
            {
                IsBackground = true,
                Priority = ThreadPriority.Normal
            };
            // The thread starts inside the base constructor, so RequestLoop and its first
            // UpdateWaitEventHandles call can run before a derived constructor body has finished.
            // Overrides must not depend on derived fields that are set there.
            this._ftdiDriverAccessThread.Start();

            Logger.Debug("Successfully created new DriverAccessService.");
        }

        /// <summary>
        /// Gets the InternalWindowsNativeMethods
        /// </summary>
        protected IWindowsNativeMethods InternalWindowsNativeMethods { get; private set; }

        /// <summary>
        /// Gets the eventhandle to wakeup the thread
        /// </summary>
        protected IntPtr WakeUpEventHandle { get; private set; }

        /// <summary>
        /// Gets the DeviceRegistrations
        /// </summary>
        protected Dictionary<string, IDeviceRegistration> DeviceRegistrations { get; private set; }

        /// <summary>
        /// Gets the Cbus
        /// </summary>
        protected ICbus Cbus { get; private set; }

        /// <summary>
        /// Gets or sets the WaitEventHandles
        /// </summary>
        protected IntPtr[] WaitEventHandles { get; set; }

        /// <summary>
        /// The ExecuteRequest
        /// </summary>
        /// <param name="newRequest">The newRequest<see cref="DriverRequest"/></param>
        public void ExecuteRequest(DriverRequest newRequest)
        {
            // Dispose sets _aborted before it queues its own terminate request. After that point,
            // new requests are logged as errors and dropped instead of queued.
            if (!this._aborted)
            {
                lock (this._lockObject)
                {
                    this._openRequests.Add(newRequest);
                }

                // The event is signaled after the add and outside the lock, so the loop it wakes
                // finds the request already in the list.
                this.InternalWindowsNativeMethods.SetEvent(this.WakeUpEventHandle);

                Logger.DebugFormat(
                    "Added new DriverRequest of type {0} for device with device identifier {1}",
                    newRequest.GetType(),
                    newRequest.DeviceIdentifier);
            }
            else
            {
                Logger.Error("Trying to add new DriverRequest if the service is not ready. Request will not be added");
            }
        }

        /// <summary>
        /// The GetValue
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="result">The result<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool GetValue(string deviceIdentifier, int pinId, ref int result)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);
                if (existingDeviceRegistration != null)
                {
                    // int.MinValue marks that no value was read, and it stays there if the write
                    // or read below fails. A missing registration leaves the caller's value
                    // untouched.
                    result = int.MinValue;
                    // The last stored CBus buffer for the device is written back to the device
                    // first, and only then is the bit mode read.
                    var newBufferToSet = this.Cbus.GetCBusBuffer(deviceIdentifier);

                    var deviceAccess = existingDeviceRegistration.DeviceAccess;
                    success = SetValue(deviceAccess, newBufferToSet);

                    if (success)
                    {
                        byte bitModeReadBack;
                        var getValueStatus = deviceAccess.GetValue(out bitModeReadBack);
                        if (getValueStatus == FtdiDriverStatus.OK)
                        {
                            // CalculatePinValue picks this pin's value out of the byte read back
                            // from the device.
                            result = this.Cbus.CalculatePinValue(deviceIdentifier, pinId, bitModeReadBack);
                        }
                        else
                        {
                            // The buffer write succeeded but the read did not, so the method
                            // reports failure with result still at int.MinValue.
                            success = false;
                        }
                    }
                    else
                    {
                        // Only a failed buffer write is logged here; a failed read returns false
                        // without a log entry.
                        Logger.ErrorFormat(
                            "GetValue initialize CBUS failed for device with device identifier {0} / PinId {1}",
                            deviceIdentifier,
                            pinId);
                    }
                }
                else
                {
                    Logger.ErrorFormat(
                        "Failed to call of GetValue on device with device identifier {0} / PinId {1}. No registration available",
                        deviceIdentifier,
                        pinId);
                }
            }
            catch (Exception exception)
            {
                success = false;
                Logger.ErrorFormat(
                    "Failed to execute GetValue on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The SetValue
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="value">The value<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool SetValue(string deviceIdentifier, int pinId, int value)
        {
            var success = false;

            try
            {
                Logger.DebugFormat(
                    "SetValue {2} on device with device identifier {0} / PinId {1}.",
                    deviceIdentifier,
                    pinId,
                    value);
                var deviceRegistration = this.GetDeviceRegistration(deviceIdentifier);
                if (deviceRegistration != null)
                {
                    // Cbus computes the byte to write for this pin and value; the device gets the
                    // whole byte in one call.
                    var cBusBufferToSet = this.Cbus.CalculateBufferForNewPinValue(deviceIdentifier, pinId, value);

                    success = SetValue(deviceRegistration.DeviceAccess, cBusBufferToSet);
                    if (success)
                    {
                        // The buffer is stored only after the device accepted it, so the stored
                        // buffer matches the last successful write. GetValue relies on this when
                        // it writes that buffer back before reading.
                        this.Cbus.StoreCBusBuffer(deviceIdentifier, cBusBufferToSet);
                    }
                }
                else
                {
                    Logger.ErrorFormat(
                        "Failed to call of SetValue on device with device identifier {0} / PinId {1}. No registration available",
                        deviceIdentifier,
                        pinId);
                }
            }
            catch (Exception exception)
            {
                success = false;
                Logger.ErrorFormat(
                    "Failed to execute SetValue on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The RegisterNewDevice
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="deviceRemovedCallback">The deviceRemovedCallback<see cref="Action"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="gpioSize">The gpioSize<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool RegisterNewDevice(
            string deviceIdentifier,
            Action deviceRemovedCallback,
            int pinId,
            int gpioSize)
        {
            Logger.DebugFormat(
                "Start registration for new device with device identifier {0}",
                deviceIdentifier);

            var success = false;
            try
            {
                // A new driver instance is created for each registration attempt, and it must open
                // successfully before the derived class receives it.
                var driverAccess = this._ftdiDriverFactory.CreateFtdiDriver();
                var openCallStatus = driverAccess.Open(deviceIdentifier);

                // A non-OK open status returns false without an error log entry; only exceptions
                // are logged.
                if (openCallStatus == FtdiDriverStatus.OK)
                {
                    Logger.DebugFormat(
                        "Successfully opened driver access for device with device identifier {0}",
                        deviceIdentifier);

                    // The derived class decides how the opened driver is stored and which events
                    // it waits on, and its result becomes this method's result.
                    success = this.HandleRegistrationOfNewDevice(
                        deviceIdentifier,
                        deviceRemovedCallback,
                        pinId,
                        gpioSize,
                        driverAccess);
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the factory, from Open or from the derived handler end here, and
                // success stays false.
                Logger.ErrorFormat(
                    "Failed to connect or register device with device identifier {0} / PinId {1}. Exception {2}",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The UnregisterDevice
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="deviceRemovedCallback">The deviceRemovedCallback<see cref="Action"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool UnregisterDevice(
            string deviceIdentifier,
            int pinId,
            Action deviceRemovedCallback,
            Action<int, int> pinValueChangedCallback)
        {
            var success = false;

            try
            {
                Logger.DebugFormat(
                    "Unregister device removed callback for device with device identifier {0}",
                    deviceIdentifier);

                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);
                if (existingDeviceRegistration != null)
                {
                    // This invokes the caller's removed callback, drops the callback and the pin,
                    // and closes the device if no removed callbacks remain.
                    this.UnregisterExistingDevice(
                        deviceIdentifier,
                        pinId,
                        deviceRemovedCallback,
                        pinValueChangedCallback,
                        existingDeviceRegistration);
                }
                else
                {
                    Logger.DebugFormat(
                        "Did not disconnect or unregister device with device identifier {0}. No registration available",
                        deviceIdentifier);
                }

                // Also reached when no registration exists, so unregistering an unknown device
                // counts as success; only an exception yields false.
                success = true;
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to disconnect or unregister device with device identifier {0} / PinId {1}. Exception {2}",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The IsDeviceRegistered
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public virtual bool IsDeviceRegistered(string deviceIdentifier)
        {
            // Both the registration dictionary and the Cbus must know the device; either one alone
            // gives false. Unlike most methods here, exceptions are not caught, and a null
            // identifier makes ContainsKey throw.
            return this.DeviceRegistrations.ContainsKey(deviceIdentifier) && this.Cbus.IsRegistered(deviceIdentifier);
        }

        /// <summary>
        /// The IsDeviceRegistered
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public virtual bool IsDeviceRegistered(string deviceIdentifier, int pinId)
        {
            // Same double check as the overload above, except that the Cbus must also know this
            // specific pin.
            return this.DeviceRegistrations.ContainsKey(deviceIdentifier) &&
                   this.Cbus.IsRegistered(deviceIdentifier, pinId);
        }

        /// <summary>
        /// The UpdatePinInterruptInformation
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool UpdatePinInterruptInformation(
            string deviceIdentifier,
            int pinId,
            Action<int, int> pinValueChangedCallback)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);

                if (existingDeviceRegistration != null)
                {
                    // The derived class decides how the pin callback is attached and whether new
                    // wait handles are needed; its result is returned unchanged.
                    success = this.HandlePinInterruptInformationUpdate(existingDeviceRegistration, pinId, pinValueChangedCallback);
                }
                else
                {
                    Logger.ErrorFormat(
                        "Registration of new device interrupt callback failed for device with device identifier {0}. No registration available.",
                        deviceIdentifier);
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to execute UpdatePinInterruptInformation on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The UnregisterPinInterruptInformation
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool UnregisterPinInterruptInformation(
            string deviceIdentifier,
            int pinId,
            Action<int, int> pinValueChangedCallback)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);

                if (existingDeviceRegistration != null)
                {
                    // Removal is delegated in the same way; a missing registration or an exception
                    // leaves success false.
                    success = this.HandleRemoveOfPinValueChangedCallback(existingDeviceRegistration, pinId, pinValueChangedCallback);
                }
                else
                {
                    Logger.ErrorFormat(
                        "Unregistration of device interrupt callback failed for device with device identifier {0}. No registration available.",
                        deviceIdentifier);
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to execute UpdatePinInterruptInformation on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The UpdateExistingDeviceRegistration
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="deviceRemovedCallback">The deviceRemovedCallback<see cref="Action"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="gpioSize">The gpioSize<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool UpdateExistingDeviceRegistration(
            string deviceIdentifier,
            Action deviceRemovedCallback,
            int pinId,
            int gpioSize)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);

                if (existingDeviceRegistration != null)
                {
                    Logger.DebugFormat(
                        "Register new device removed callback for device with device identifier {0}",
                        deviceIdentifier);

                    // DeviceRegistration ignores a callback already in its list, so repeating the
                    // same delegate adds no duplicate removed callback.
                    existingDeviceRegistration.RegisterDeviceRemovedCallback(deviceRemovedCallback);
                    // The Cbus pin registration is made on every call. The driver is not opened
                    // again, because the existing registration's driver is reused.
                    this.Cbus.RegisterDevice(deviceIdentifier, pinId, gpioSize);
                    success = true;
                }
                else
                {
                    Logger.ErrorFormat(
                        "Registration of new device removed callback failed for device with device identifier {0}. No registration available.",
                        deviceIdentifier);
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to execute UpdateExistingDeviceRegistration on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The SwitchToOutput
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool SwitchToOutput(
            string deviceIdentifier,
            int pinId)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);

                if (existingDeviceRegistration != null)
                {
                    Logger.DebugFormat(
                        "Switch pin {1} to output on device with device identifier {0}.",
                        deviceIdentifier,
                        pinId);

                    // A direction change follows the same write-then-store rule as SetValue: the
                    // new buffer is kept only if the device accepted it.
                    var cBusBufferToSet = this.Cbus.CalculateBufferToSetPinAsOutput(deviceIdentifier, pinId);
                    var setValueSuccess = SetValue(existingDeviceRegistration.DeviceAccess, cBusBufferToSet);
                    if (setValueSuccess)
                    {
                        this.Cbus.StoreCBusBuffer(deviceIdentifier, cBusBufferToSet);
                        success = true;
                    }
                }
                else
                {
                    Logger.ErrorFormat(
                        "Switch to output failed for device with device identifier {0} and pin {1}. No registration available.",
                        deviceIdentifier,
                        pinId);
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to execute SwitchToOutput on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The SwitchToInput
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool SwitchToInput(
            string deviceIdentifier,
            int pinId)
        {
            var success = false;

            try
            {
                var existingDeviceRegistration = this.GetDeviceRegistration(deviceIdentifier);

                if (existingDeviceRegistration != null)
                {
                    Logger.DebugFormat(
                        "Switch pin {1} to input on device with device identifier {0}.",
                        deviceIdentifier,
                        pinId);

                    // Same as SwitchToOutput with the input buffer. On a failed write, success
                    // stays false and the stored buffer is unchanged.
                    var cBusBufferToSet = this.Cbus.CalculateBufferToSetPinAsInput(deviceIdentifier, pinId);
                    var setValueSuccess = SetValue(existingDeviceRegistration.DeviceAccess, cBusBufferToSet);
                    if (setValueSuccess)
                    {
                        this.Cbus.StoreCBusBuffer(deviceIdentifier, cBusBufferToSet);
                        success = true;
                    }
                }
                else
                {
                    Logger.ErrorFormat(
                        "Switch to input failed for device with device identifier {0} and pin {1}. No registration available.",
                        deviceIdentifier,
                        pinId);
                }
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat(
                    "Failed to execute SwitchToInput on device with device identifier {0} / PinId {1} / Exception {2}.",
                    deviceIdentifier,
                    pinId,
                    exception);
            }

            return success;
        }

        /// <summary>
        /// The TerminateAll
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public virtual bool TerminateAll()
        {
            var success = false;

            try
            {
                // Each registration gets its callbacks, Cbus cleanup, driver close and disposal.
                // An exception stops the loop and skips the Clear below, so any remaining entries
                // stay in the dictionary.
                foreach (var deviceRegistration in this.DeviceRegistrations)
                {
                    if (deviceRegistration.Value != null)
                    {
                        // Removed callbacks run first, while the driver is still open; after that
                        // the driver is closed and the registration disposed.
                        this.InvokeDeviceRemovedCallbackAndCleanUpCBus(deviceRegistration.Value);

                        this.CloseEventHandlesForRegistration(deviceRegistration.Value);

                        deviceRegistration.Value.Dispose();
                    }
                }

                // Cleared after the loop, because a Dictionary cannot be changed while it is being
                // enumerated.
                this.DeviceRegistrations.Clear();
                // Lets the derived class rebuild WaitEventHandles for the now empty set of
                // registrations.
                this.UpdateWaitEventHandles();

                success = true;
            }
            catch (Exception exception)
            {
                Logger.ErrorFormat("Failed to execute TerminateAll. Exception {0}", exception);
            }

            return success;
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is suppressed because Dispose(true) has already stopped the thread and
            // closed the wake-up handle.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Dispose
        /// </summary>
        /// <param name="disposing">The disposing<see cref="bool"/></param>
        protected virtual void Dispose(bool disposing)
        {
            // A second call returns at once, so the terminate request is queued and the thread
            // joined only once.
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                // Set before queuing the terminate request, so ExecuteRequest rejects new work and
                // the loop's while check ends the loop after the current pass.
                this._aborted = true;

                // The using block disposes the request after the wait, whether or not it was
                // signaled.
                using (var terminateRequest = new TerminateRequest())
                {
                    lock (this._lockObject)
                    {
                        // Added under the same lock that ExecuteRequest and
                        // HandleOpenDriverRequests use, so the request is not lost while a
                        // snapshot is being taken.
                        this._openRequests.Add(terminateRequest);
                    }

                    this.InternalWindowsNativeMethods.SetEvent(this.WakeUpEventHandle);
                    // Waits at most 5000 ms (5 seconds) for the request to signal its SyncEvent;
                    // execution then goes on to Join either way.
                    terminateRequest.SyncEvent.WaitOne(5000, false);
                }

                // Wait until the request loop has exited.
                if (this._ftdiDriverAccessThread != null)
                {
                    // Join has no timeout. It returns once the loop thread's current wait returns
                    // and the thread sees _aborted.
                    this._ftdiDriverAccessThread.Join();
                    this._ftdiDriverAccessThread = null;
                }

                // The wake-up handle is closed only after the thread has been joined, so the loop
                // is no longer waiting on it.
                this.InternalWindowsNativeMethods.CloseHandle(this.WakeUpEventHandle);
            }

            // Also reached from the finalizer with disposing false, in which case nothing is
            // released here.
            this._disposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DriverAccessServiceBase"/> class.
        /// </summary>
        ~DriverAccessServiceBase()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The RequestLoop
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RequestLoop()
        {
            // Builds the wait-handle array once before the first wait; later rebuilds come from
            // TerminateAll, CloseDeviceAndCleanupDeviceInformation and the derived class.
            this.UpdateWaitEventHandles();

            do
            {
                try
                {
                    Logger.Debug("Waiting for device interrupt or new requests");

                    // With bWaitAll false, the call returns as soon as any one handle is signaled.
                    // The timeout (uint)int.MaxValue is 2147483647 ms, about 24.8 days.
                    var returnValue = this.InternalWindowsNativeMethods.WaitForMultipleObjects(
                        this.WaitEventHandles.Length,
                        this.WaitEventHandles,
                        false,
                        (uint)int.MaxValue);

                    switch (returnValue)
                    {
                        // 258 is the Win32 WAIT_TIMEOUT value; the loop only logs it and waits
                        // again.
                        case 258:
                            Logger.Debug("Waiting for device interrupt timed out.");
                            break;
                        // -1 is the Win32 WAIT_FAILED value 0xFFFFFFFF read as a signed int.
                        case -1:
                            Logger.Error("Waiting for device interrupt failed with unknown reason.");
                            break;
                        default:
                            // Any other value goes to the derived class. For a signaled handle
                            // this is its index in WaitEventHandles, because WAIT_OBJECT_0 is 0,
                            // so a signal on the third handle gives 2.
                            this.HandleSignaledEvent(returnValue);
                            break;
                    }
                }
                catch (Exception exception)
                {
                    // The exception is logged and the loop continues, so a failing handler does
                    // not end the thread; only _aborted ends it.
                    Logger.ErrorFormat(
                        "Error while executing the driver access request loop. Exception {0}",
                        exception);
                }
            }
            while (!this._aborted);
        }

        /// <summary>
        /// The InvokeDeviceRemovedCallbackAndCleanUpCBus
        /// </summary>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        protected void InvokeDeviceRemovedCallbackAndCleanUpCBus(IDeviceRegistration existingDeviceRegistration)
        {
            // Each registered removed callback is invoked, and Cbus.UnregisterDevice runs after
            // each one. It therefore runs once per callback, and not at all when the list is
            // empty.
            foreach (var deviceRemovedCallback in existingDeviceRegistration.DeviceRemovedCallbacks)
            {
                deviceRemovedCallback.Invoke();

                this.Cbus.UnregisterDevice(existingDeviceRegistration.DeviceIdentifier);
            }
        }

        /// <summary>
        /// The HandleOpenDriverRequests
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected void HandleOpenDriverRequests()
        {
            DriverRequest[] pendingRequests = null;

            lock (this._lockObject)
            {
                // Takes a snapshot and clears the list under the lock, then runs the requests
                // outside it, so caller threads can keep queuing. Requests queued meanwhile wait
                // for the next wake-up.
                pendingRequests = this._openRequests.ToArray();
                this._openRequests.Clear();
            }

            foreach (var request in pendingRequests)
            {
                try
                {
                    // Each request calls back into this service. A failing request is logged, and
                    // the rest of the snapshot still runs.
                    request.ExecuteRequest(this);
                }
                catch (Exception exception)
                {
                    Logger.ErrorFormat(
                        "Request execution of type {0} for device {1} failed with error {2}.",
                        request.GetType(),
                        request.DeviceIdentifier,
                        exception);
                }
            }
        }

        /// <summary>
        /// The GetDeviceRegistration
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <returns>The <see cref="IDeviceRegistration"/></returns>
        protected IDeviceRegistration GetDeviceRegistration(string deviceIdentifier)
        {
            // Returns null for an unknown identifier, and callers treat null as "no registration
            // available". A null identifier throws from ContainsKey.
            if (this.DeviceRegistrations.ContainsKey(deviceIdentifier))
            {
                return this.DeviceRegistrations[deviceIdentifier];
            }

            return null;
        }

        /// <summary>
        /// The SetValue
        /// </summary>
        /// <param name="deviceAccess">The deviceAccess<see cref="IFtdiDriver"/></param>
        /// <param name="bitModeToSet">The bitModeToSet<see cref="byte"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private static bool SetValue(IFtdiDriver deviceAccess, byte bitModeToSet)
        {
            // Any status other than OK becomes false, so the exact driver status is not passed on
            // to callers.
            var status = deviceAccess.SetValue(bitModeToSet);
            if (status == FtdiDriverStatus.OK)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The UnregisterExistingDevice
        /// </summary>
        /// <param name="deviceIdentifier">The deviceIdentifier<see cref="string"/></param>
        /// <param name="pinId">The pinId<see cref="int"/></param>
        /// <param name="deviceRemovedCallback">The deviceRemovedCallback<see cref="Action"/></param>
        /// <param name="pinValueChangedCallback">The pinValueChangedCallback<see cref="Action{int, int}"/></param>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        protected void UnregisterExistingDevice(
            string deviceIdentifier,
            int pinId,
            Action deviceRemovedCallback,
            Action<int, int> pinValueChangedCallback,
            IDeviceRegistration existingDeviceRegistration)
        {
            // The caller's removed callback is invoked before anything is removed, even if it was
            // never registered here. A null delegate throws here, and UnregisterDevice then
            // reports false.
            deviceRemovedCallback.Invoke();
            existingDeviceRegistration.UnregisterDeviceRemovedCallback(deviceRemovedCallback);
            // DeviceRegistration drops the pin entry entirely once its last pin callback is gone.
            existingDeviceRegistration.UnregisterPinValueChangedCallback(pinId, pinValueChangedCallback);
            // Only this pin is dropped from the Cbus here, whereas
            // InvokeDeviceRemovedCallbackAndCleanUpCBus drops the whole device.
            this.Cbus.UnregisterDevice(deviceIdentifier, pinId);

            // Check if this was the last connection to this device, close the device if yes.
            if (existingDeviceRegistration.DeviceRemovedCallbacks.Count() == 0)
            {
                Logger.DebugFormat(
                    "No device removed callbacks left for device with device identifier {0}",
                    existingDeviceRegistration.DeviceIdentifier);

                // The device stays open while any removed callback remains, so several callers
                // share one opened driver and it closes with the last of them.
                this.CloseDeviceAndCleanupDeviceInformation(existingDeviceRegistration);
            }
        }

        /// <summary>
        /// The CloseDeviceAndCleanupDeviceInformation
        /// </summary>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        protected void CloseDeviceAndCleanupDeviceInformation(IDeviceRegistration existingDeviceRegistration)
        {
            // The order is: close the driver, remove the dictionary entry, dispose the
            // registration, then rebuild the wait handles.
            this.CloseEventHandlesForRegistration(existingDeviceRegistration);
            this.DeviceRegistrations.Remove(existingDeviceRegistration.DeviceIdentifier);

            // Disposing the registration clears its callback lists, so it must already be out of
            // the dictionary before this call.
            existingDeviceRegistration.Dispose();

            // Lets the derived class rebuild WaitEventHandles without the removed device, after
            // the dictionary has lost its entry.
            this.UpdateWaitEventHandles();
        }

        /// <summary>
        /// The CloseEventHandlesForRegistration
        /// </summary>
        /// <param name="existingDeviceRegistration">The existingDeviceRegistration<see cref="IDeviceRegistration"/></param>
        protected virtual void CloseEventHandlesForRegistration(IDeviceRegistration existingDeviceRegistration)
        {
            Logger.DebugFormat(
                "Closing access to driver for device with device identifier {0}",
                existingDeviceRegistration.DeviceIdentifier);

            // The status returned by Close is not checked, so callers go on to remove the
            // registration whatever it returns.
            existingDeviceRegistration.DeviceAccess.Close();
        }
    }
}
