/*
 * Hands out GPIO pin controls of two kinds: numbered on-board pins wrapped by the nested
 * InternalGpioControl, and FTDI-attached pins obtained from FtdiGpioControl. InternalGpioControl
 * forwards each read, write and mode change to a native OssGpio call. The FTDI pins get a
 * driver-access service and a Cbus that this service builds once and shares with every such
 * request. A native call that reports failure becomes an exception built from the last Win32
 * error. Subscribing to a pin's ValueChanged starts a background thread that waits for edge events
 * and raises them, and removing the last handler stops it.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Text;
    using System.Threading;
    using PRIRONOR.Spectra.DdkWrapper;
    using PRIRONOR.Spectra.OperatingSystemInterface.GpioControl;
    using log4net;

    internal class GpioControlService : IGpioControlService
    {
        /// <summary>
        /// Built in the constructor and released in Dispose(true), then set to null so a later
        /// managed dispose skips it.
        /// </summary>
        private IDriverAccessService _driverAccessService;

        /// <summary>
        /// One Cbus instance goes both to the driver-access service and to every FTDI control, so
        /// they all work on the same object.
        /// </summary>
        private ICbus _cbus;
        private bool _disposed;

        public GpioControlService()
        {
            _cbus = new Cbus();

            // The _cbus created above is passed here and later to FtdiGpioControl.Get, so it must
            // exist before this line.
            _driverAccessService =
                new DriverAccessService(
                    new WindowsNativeMethods(),
                    new FtdiDriverFactory(),
                    _cbus);
        }

        public IGpioControl GpioControl(int id)
        {
            // Delegates to RequestGpioControl(int), so each call also returns a new wrapper.
            return RequestGpioControl(id);
        }

        public IGpioControl RequestGpioControl(int id)
        {
            // Nothing is cached, so two calls for the same id give separate objects, each with its
            // own ValueChanged subscribers and worker thread.
            return new InternalGpioControl(id);
        }

        public IDynamicGpioControl RequestGpioControl(
            string deviceName,
            int vendorId,
            int productId,
            string deviceIndentifier,
            int pinId,
            int size)
        {
            // The pin is found by device identifier, pin id and size, and it uses the
            // driver-access service and Cbus shared by this instance.
            return FtdiGpioControl.Get(
                deviceIndentifier,
                pinId,
                size,
                _driverAccessService,
                _cbus);
        }

        public void ReleaseGpioControl(IDynamicGpioControl gpioControl)
        {
            // Only FtdiGpioControl instances are disposed; a null or any other IDynamicGpioControl
            // is ignored without error.
            var internalGpioControl = gpioControl as FtdiGpioControl;

            if (internalGpioControl != null)
            {
                internalGpioControl.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the driver-access service is disposed at most once.
            if (_disposed)
            {
                return;
            }

            // The driver-access service is a managed object and is touched only on the explicit
            // Dispose path, never from the finalizer.
            if (disposing)
            {
                if (_driverAccessService != null)
                {
                    _driverAccessService.Dispose();
                    _driverAccessService = null;
                }
            }

            _disposed = true;
        }

        ~GpioControlService()
        {
            // With disposing false nothing is released here; only the disposed flag is set.
            Dispose(false);
        }

        /// <summary>
        /// Wraps one numbered pin: every member calls a native OssGpio function with _gpioId and
        /// throws through ExceptionTranslator when that call returns false, so a failed call never
        /// returns a value.
        /// </summary>
        internal class InternalGpioControl : IGpioControl
        {
            /// <summary>
            /// Values exchanged with the native input-event calls: 0 is passed to clear the mask on
            /// unsubscribe, and WaitForInputChanges maps 1 and 2 to rising and falling edges.
            /// </summary>
            private const int WaitForInputMaskNone = 0;
            private const int WaitForInputMaskRisingEdge = 1;
            private const int WaitForInputMaskFallingEdge = 2;
            /// <summary>
            /// Timeout passed to each OssGpioWaitInputEventEx call; the worker loop re-checks its
            /// stop conditions only between calls.
            /// </summary>
            private const int MaxInputWaitTime = 10000; // ms

            private static readonly ILog Logger =
                LogManager.GetLogger(typeof(InternalGpioControl));

            private readonly int _gpioId;
            /// <summary>
            /// Volatile because the worker thread reads it without taking _lockObject, while add
            /// and remove write it under the lock.
            /// </summary>
            private volatile bool _isThreadStarted;
            /// <summary>
            /// Replaced on each fresh start. The worker compares it with Thread.CurrentThread, so
            /// an older thread from an earlier subscription stops looping and raises nothing once a
            /// newer thread is stored here.
            /// </summary>
            private Thread _waitForInputChangesThread;

            public InternalGpioControl(int id)
            {
                _gpioId = id;
                _isThreadStarted = false;
            }

            public GpioType Type
            {
                get
                {
                    // The vendor and board buffers get a capacity of at least 256, and that
                    // capacity is passed by reference as the buffer length; only the numeric type
                    // is returned, and the strings are dropped.
                    var pbVender = new StringBuilder();
                    pbVender.EnsureCapacity(256);
                    int retVender = pbVender.Capacity;

                    var pbBoard = new StringBuilder();
                    pbBoard.EnsureCapacity(256);
                    int retBoard = pbBoard.Capacity;

                    int type;
                    var result = NativeMethods.OssGpioInfo(_gpioId, out type, pbVender, ref retVender, pbBoard, ref retBoard);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    // The native integer is cast straight to GpioType with no range check.
                    return (GpioType)type;
                }
            }

            public int Value
            {
                get
                {
                    int value = 0;
                    var result = NativeMethods.OssGpioGet(_gpioId, out value);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return value;
                }

                set
                {
                    var result = NativeMethods.OssGpioSet(_gpioId, value);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                }
            }

            public int Target
            {
                get
                {
                    int target = 0;
                    var result = NativeMethods.OssGpioGetTarget(_gpioId, out target);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return target;
                }
            }

            public int Speed
            {
                get
                {
                    int speed;
                    int resolution;
                    var result = NativeMethods.OssGpioPwmConfigGet(_gpioId, out speed, out resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return speed;
                }

                set
                {
                    // The native setter takes speed and resolution together, so the current pair
                    // is read first and written back with only the speed replaced. A failed read
                    // throws before anything is written.
                    int speed;
                    int resolution;
                    var result = NativeMethods.OssGpioPwmConfigGet(_gpioId, out speed, out resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    speed = value;
                    result = NativeMethods.OssGpioPwmConfigSet(_gpioId, speed, resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                }
            }

            public int Resolution
            {
                get
                {
                    int speed;
                    int resolution;
                    var result = NativeMethods.OssGpioPwmConfigGet(_gpioId, out speed, out resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return resolution;
                }

                set
                {
                    // Same steps as the Speed setter: the current speed is read and kept while
                    // only the resolution changes.
                    int speed;
                    int resolution;
                    var result = NativeMethods.OssGpioPwmConfigGet(_gpioId, out speed, out resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    resolution = value;
                    result = NativeMethods.OssGpioPwmConfigSet(_gpioId, speed, resolution);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                }
            }

            public int Min
            {
                get
                {
                    // Min and Max each make their own OssGpioPwmInfo call, so reading both costs
                    // two native calls.
                    int min;
                    int max;
                    var result = NativeMethods.OssGpioPwmInfo(_gpioId, out min, out max);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return min;
                }
            }

            public int Max
            {
                get
                {
                    int min;
                    int max;
                    var result = NativeMethods.OssGpioPwmInfo(_gpioId, out min, out max);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return max;
                }
            }

            public int ResetTime
            {
                get
                {
                    int resetTime;
                    var result = NativeMethods.OssGpioResetConfigGet(_gpioId, out resetTime);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return resetTime;
                }

                set
                {
                    var result = NativeMethods.OssGpioResetConfigSet(_gpioId, value);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                }
            }

            public InputEvent InputMask
            {
                get
                {
                    int inputMask;
                    var result = NativeMethods.OssGpioGetInputMask(_gpioId, out inputMask);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }

                    return (InputEvent)inputMask;
                }

                set
                {
                    // The enum is passed as its integer value, and WaitForInputChanges recognises
                    // only 1 and 2 among the events it gets back.
                    var result = NativeMethods.OssGpioSetInputMask(_gpioId, (int)value);
                    if (result == false)
                    {
                        ExceptionTranslator.ThrowFromLastWin32Error();
                    }
                }
            }

            public void Reset()
            {
                var result = NativeMethods.OssGpioReset(_gpioId);
                if (result == false)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }

            public void ToOutput()
            {
                var result = NativeMethods.OssGpioToOutput(_gpioId);
                if (result == false)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }

            public void ToInput()
            {
                var result = NativeMethods.OssGpioToInput(_gpioId);
                if (result == false)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }

            [Obsolete(@"This function is replaced with the ValueChanged event. Use the ValueChanged to get notified as soon as the pin value changes.")]
            public InputEvent WaitInputEvent()
            {
                // Blocks the caller inside OssGpioWaitInputEvent with no timeout and returns the
                // raw event cast to InputEvent.
                int e;
                var result = NativeMethods.OssGpioWaitInputEvent(_gpioId, out e);
                if (result == false)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }

                return (InputEvent)e;
            }

            public void SetPullMode(GpioPullMode mode)
            {
                var result = NativeMethods.OssGpioSetPullMode(_gpioId, (int)mode);
                if (result == false)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }

            public event EventHandler<GpioControlValueChangedEventArgs> ValueChanged
            {
                add
                {
                    // The first subscriber, or the first one after the last has left, starts a
                    // background worker. The flag is set before Start, so the new thread sees it
                    // true on its first loop check.
                    lock (_lockObject)
                    {
                        ValueChangedEvent += value;

                        if (_isThreadStarted == false)
                        {
                            _waitForInputChangesThread = new Thread(WaitForInputChanges);
                            _waitForInputChangesThread.IsBackground = true;
                            _isThreadStarted = true;
                            _waitForInputChangesThread.Start();
                        }
                    }
                }

                remove
                {
                    // When the last handler goes, the flag is cleared and the mask set to none,
                    // and then the worker gets up to 3 s to end. The join result is ignored, so
                    // remove can return while the worker is still inside a wait of up to 10 s;
                    // that thread exits once it sees the cleared flag or a newer thread in
                    // _waitForInputChangesThread.
                    lock (_lockObject)
                    {
                        ValueChangedEvent -= value;

                        if (ValueChangedEvent == null && _isThreadStarted)
                        {
                            _isThreadStarted = false;
                            NativeMethods.OssGpioSetInputMask(_gpioId, WaitForInputMaskNone);
                            _waitForInputChangesThread.Join(3000);
                        }
                    }
                }
            }

            /// <summary>
            /// Backing delegate list, changed by the public add and remove only under _lockObject.
            /// </summary>
            private event EventHandler<GpioControlValueChangedEventArgs> ValueChangedEvent;

            private void WaitForInputChanges()
            {
                // Either condition ends the loop: the flag cleared by remove, or a newer thread
                // stored in the field by a later add.
                while (_isThreadStarted && _waitForInputChangesThread == Thread.CurrentThread)
                {
                    int returnedInputEvent;
                    var success = NativeMethods.OssGpioWaitInputEventEx(_gpioId, MaxInputWaitTime, out returnedInputEvent);
                    // A failed wait is only logged, and the loop goes straight on to the next
                    // wait.
                    if (success)
                    {
                        if (returnedInputEvent == WaitForInputMaskRisingEdge)
                        {
                            FireValueChangedEvent(DetectedPinEdge.RisingEdge);
                        }
                        else if (returnedInputEvent == WaitForInputMaskFallingEdge)
                        {
                            FireValueChangedEvent(DetectedPinEdge.FallingEdge);
                        }
                        else
                        {
                            // Any other returned value, including 0, is logged and raises no
                            // event.
                            Logger.ErrorFormat("Unknown Gpio input event mask with value {0} returned.", returnedInputEvent);
                        }
                    }
                    else
                    {
                        Logger.Error("Wait for Gpio input event failed.");
                    }
                }
            }

            private void FireValueChangedEvent(DetectedPinEdge detectedPinValueChange)
            {
                // Copying the delegate first means a remove on another thread between the null
                // check and the call cannot leave the call with a null delegate.
                var localValueChangedEvent = ValueChangedEvent;

                // Handlers run on the worker thread, and the thread check drops events from a
                // worker that has already been replaced.
                if (localValueChangedEvent != null && _waitForInputChangesThread == Thread.CurrentThread)
                {
                    localValueChangedEvent(
                        this,
                        new GpioControlValueChangedEventArgs(detectedPinValueChange));
                }
            }

            /// <summary>
            /// Serialises add and remove so that the handler list and the start and stop of the
            /// thread change together.
            /// </summary>
            private object _lockObject = new object();
        }
    }
}
