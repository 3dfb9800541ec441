/*
 * Simulates an antistatic kit peripheral without hardware: attaching and detaching only flip
 * IsAttached, and discharging is a flag that the start methods raise and StopDischarging lowers. A
 * timed discharge arms a one-shot timer, and its callback queues work on the business worker that
 * clears the flag and disarms the timer. The _lock object is shared by that callback, the queued
 * task and Dispose, so the timer is not touched after Dispose has cleared it. Activation and the
 * after-door-closed duration are read from and written to the peripheral entity, and each real
 * change is recorded through RegisterChange.
 */
using System;
using System.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit
{
    public class AntistaticKitMock : Peripheral, IAntistaticKit
    {
        /// <summary>
        /// Guards _maxDurationTimer and _businessWorker, which Dispose clears while the timer
        /// callback and the queued task may still be running on other threads.
        /// </summary>
        private readonly object _lock = new object();
        private bool _isDischarging;
        private IWorker _businessWorker;
        private ITimer _maxDurationTimer;

        /// <summary>
        /// Looks up the business worker by its registered name and the timer factory through the
        /// service locator, so both must be registered before a mock is built.
        /// </summary>
        public AntistaticKitMock(PeripheralEntity entity)
            : base(entity)
        {
            _businessWorker = ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker");
            var timerFactory = ServiceLocator.Default.GetInstance<ITimerFactory>();

            //Not objects invocation, timer will be triggered after _maxDurationTimer.Change(maxDurationInMilliseconds, -1) method call.
            _maxDurationTimer = timerFactory.CreateTimer(MaxDurationElapsedCallback, this, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Skips any device check and always reports success, so the mock counts as attached right
        /// after this call.
        /// </summary>
        public override bool Reconnect()
        {
            IsAttached = true;

            return true;
        }

        public override void Disconnect()
        {
            IsAttached = false;
        }

        /// <summary>
        /// Builds an enabled entity with fixed USB IDs, and the given name serves as both display
        /// name and serial number. When the bridge type is Analyzer, activation is EthylOrSample,
        /// otherwise Sample. The returned mock is not attached until Reconnect is called.
        /// </summary>
        public static AntistaticKitMock CreateUsbDevice(string name)
        {
            var entity = new PeripheralEntity
            {
                Name = name,
                UsbVendorId = 0xEB8,
                UsbProductId = 0x2105,
                UsbSerialNumber = name,
                PeripheralType = (int)PeripheralType.AntiStaticKit,
                ConnectionType = (int)ConnectionType.Usb,
                AntiStaticActivation = (int)(ServiceLocator.Default.GetInstance<IBridgeInfo>().BridgeType == BridgeType.Analyzer ? AntistaticKitActivation.EthylOrSample : AntistaticKitActivation.Sample),
                AntiStaticMaxDuration = 600, // 10 minutes in seconds
                AntiStaticAfterDoorClosedDuration = 0,
                IsEnabled = true
            };


            var device = new AntistaticKitMock(entity);

            return device;
        }

        protected override bool OnReconnect()
        {
            return true;
        }

        protected override void OnDisconnect()
        {
        }

        #region MockProperties

        /// <summary>
        /// Falls back to int.MinValue when the entity has no USB vendor ID.
        /// </summary>
        public int VendorId => Entity.UsbVendorId ?? int.MinValue;

        public int ProductId => Entity.UsbProductId ?? int.MinValue;

        public string SerialNumber => Entity.UsbSerialNumber;

        public AntistaticKitActivation Activation
        {
            get
            {
                // A null entity value reads as NoInstallation.
                return Entity.AntiStaticActivation == null
                    ? AntistaticKitActivation.NoInstallation
                    : (AntistaticKitActivation)Entity.AntiStaticActivation.Value;
            }
            set
            {
                // Setting NoInstallation while the entity value is null matches the value already
                // read, so nothing is written and the entity stays null.
                var oldValue = Activation;
                if (value != oldValue)
                {
                    Entity.AntiStaticActivation = (int)value;
                    RegisterChange("AntiStaticActivation", oldValue, value);
                }
            }
        }

        public bool IsDischarging
        {
            get
            {
                return _isDischarging;
            }
            private set
            {
                // PropertyChanged is raised only on a real change, so calling StartDischarging
                // twice notifies only once.
                if (value != _isDischarging)
                {
                    _isDischarging = value;
                    OnPropertyChanged(nameof(IsDischarging));
                }
            }
        }

        public int AfterDoorClosedDuration
        {
            get
            {
                // A null entity value reads as 0.
                return Entity.AntiStaticAfterDoorClosedDuration ?? 0;
            }
            set
            {
                var oldValue = AfterDoorClosedDuration;
                // The range check runs only when the value differs, so setting the current value
                // never throws. For example, 1001 throws and leaves the entity unchanged, while
                // 1000 is stored and recorded.
                if (value != oldValue)
                {
                    if (value < 0 || value > 1000)
                    {
                        throw new ArgumentOutOfRangeException("value", "Value restricted to 0 - 1000.");
                    }
                    Entity.AntiStaticAfterDoorClosedDuration = value;
                    RegisterChange("AntiStaticAfterDoorClosedDuration", oldValue, value);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Passes Timeout.Infinite as the period so the timer fires once, after
        /// maxDurationInMilliseconds, and the callback then ends the discharge.
        /// </summary>
        public void StartTimedDischarging(int maxDurationInMilliseconds)
        {
            _maxDurationTimer.Change(maxDurationInMilliseconds, Timeout.Infinite);
            IsDischarging = true;
        }

        /// <summary>
        /// Leaves the timer alone, so a deadline armed by an earlier timed start still ends this
        /// discharge when it fires.
        /// </summary>
        public void StartDischarging()
        {
            IsDischarging = true;
        }

        /// <summary>
        /// Clears only the flag, and the timer is not disarmed here.
        /// </summary>
        public void StopDischarging()
        {
            IsDischarging = false;
        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both fields are cleared under the same lock that the callback takes, so a
                // callback that sees a non-null timer also sees a non-null worker.
                lock (_lock)
                {
                    _businessWorker = null;
                    _maxDurationTimer.Dispose();
                    _maxDurationTimer = null;
                    // Sets IsAttached to false as part of disposal.
                    Disconnect();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs on the timer's thread and hands the stop to the business worker, so IsDischarging
        /// and its PropertyChanged change on that worker rather than on the timer thread.
        /// </summary>
        private void MaxDurationElapsedCallback(object state)
        {
            lock (_lock)
            {
                if (_maxDurationTimer != null)
                {
                    // The timer is used again inside the queued task, which runs after the lock is
                    // released, so the task checks it again under the lock in case Dispose cleared it.
                    _businessWorker.DoTask(() =>
                    {
                        // Runs outside the lock, so a PropertyChanged handler does not run while
                        // _lock is held.
                        StopDischarging();
                        lock (_lock)
                        {
                            // Disarms the timer after it has fired, and the null-conditional call
                            // covers a Dispose that ran in the meantime.
                            _maxDurationTimer?.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                    });
                }
            }
        }
    }
}
