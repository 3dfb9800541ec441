using System;
using System.Globalization;
using Microsoft.Win32;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Control unit and user power management.
    /// </summary>
    internal class PowerControlService : IPowerControlService, IDisposable
    {
        /// <summary>
        /// Registry path for the idle timeouts
        /// </summary>
        private const string TimeoutsKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Power\Timeouts";

        /// <summary>
        /// Standby timeouts registry value
        /// </summary>
        private const string UserIdleValueName = "ACUserIdle";

        /// <summary>
        /// Event for signalling Power manager
        /// </summary>
        private const string ReloadTimeoutsEventName = @"PowerManager/ReloadActivityTimeouts";

        /// <summary>
        /// The power monitor to monitor the power.
        /// </summary>
        private static PowerMonitor _powerMonitor;

        /// <summary>
        /// This lock and the counter are static, so they are shared by every instance, the same as
        /// the monitor.
        /// </summary>
        private static readonly object Lock = new object();
        private static int _instanceCounter;

        /// <summary>
        /// Event to be raised when power status changed.
        /// </summary>
        public event EventHandler<PowerStatusChangedEventArgs> PowerStatusChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the audio is enabled during critical battery condition.
        /// </summary>
        public bool AudioEnabled
        {
            get
            {
                bool value;
                NativeMethods.OssPowerAudioEnabled(out value);
                return value;
            }
            set
            {
                if (value)
                {
                    NativeMethods.OssPowerAudioEnable();
                }
                else
                {
                    NativeMethods.OssPowerAudioDisable();
                }
            }
        }

        /// <summary>
        /// Resets the unit immediately.
        /// </summary>
        public void Reboot()
        {
            // A delay of 0 requests an immediate reboot.
            this.Reboot(0);
        }

        /// <summary>
        /// Resets the unit after the specified delay.
        /// </summary>
        /// <param name="rebootDelay">The reboot delay in seconds. Use 0 for immediate reboot.</param>
        public void Reboot(int rebootDelay)
        {

            // A false return is turned into a managed exception built from the last Win32 error.
            bool result = NativeMethods.OssControlReboot(rebootDelay);
            if (!result)
            {
                ExceptionTranslator.ThrowFromLastWin32Error();
            }
        }

        /// <summary>
        /// Monitor will start running if this is the first service that requests for the monitoring.
        /// </summary>
        public void StartListener()
        {
            lock (Lock)
            {
                // The count goes up even when the monitor already exists, so each StartListener
                // must be paired with one StopListener.
                _instanceCounter++;

                if (_powerMonitor != null)
                {
                    _powerMonitor.PowerStatusChanged += this.OnPowerNotification;
                    return;
                }

                // Only the first call creates the monitor; every call attaches its service's
                // handler.
                _powerMonitor = new PowerMonitor();
                _powerMonitor.PowerStatusChanged += this.OnPowerNotification;
                _powerMonitor.Start(PowerBroadcastType.Transition);
            }
        }

        /// <summary>
        /// Monitor will stop running if there is no more service requests for monitoring.
        /// </summary>
        public void StopListener()
        {
            lock (Lock)
            {
                // The count goes down even if no monitor exists. Teardown runs only when the count
                // reaches exactly zero.
                _instanceCounter--;
                if ((_instanceCounter == 0) && (_powerMonitor != null))
                {
                    // The handler is detached before the monitor is stopped and disposed. The
                    // field is then cleared so that the next StartListener builds a new monitor.
                    _powerMonitor.PowerStatusChanged -= this.OnPowerNotification;
                    _powerMonitor.Stop();
                    _powerMonitor.Dispose();
                    _powerMonitor = null;
                }
                else if (_powerMonitor != null)
                {
                    // The monitor stays for the other services; only this service's handler is
                    // detached.
                    _powerMonitor.PowerStatusChanged -= this.OnPowerNotification;
                }
            }
        }

        /// <summary>
        /// Handler when power status is changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event argument.</param>
        private void OnPowerNotification(object sender, PowerStatusChangedEventArgs e)
        {
            // The local copy keeps the delegate from turning null between the check and the call
            // if a subscriber leaves at that moment.
            EventHandler<PowerStatusChangedEventArgs> chandler = this.PowerStatusChanged;
            if (chandler != null)
            {
                chandler(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the standby timeout in seconds. 
        /// The value is the amount of time elapsed of no user activity before the system enters standby. 
        /// The minimum value is 1 second.
        /// </summary>
        public int StandbyTimeout
        {
            get
            {
                // A missing value reads as 0.
                return (int)Registry.GetValue(TimeoutsKey, UserIdleValueName, 0);
            }
            set
            {
                // Zero and negative values are rejected; 1 second is the smallest accepted
                // timeout.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format(CultureInfo.InvariantCulture, "The value must be equal to 1 second or larger. But {0} was given.", value));
                }

                // The registry is written before the event is signalled, so the Power Manager
                // reloads the new value.
                Registry.SetValue(TimeoutsKey, UserIdleValueName, value);

                // Signal Power Manager

                IntPtr hEvent = NativeMethods.CreateEvent(IntPtr.Zero, false, false, ReloadTimeoutsEventName);

                // If the event cannot be created, the new value is still stored but no reload is
                // signalled. The handle is closed at once because only the signal is needed.
                if (hEvent != IntPtr.Zero)
                {
                    NativeMethods.SetEvent(hEvent);
                    NativeMethods.CloseHandle(hEvent);
                }
            }
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The monitor is static and shared by every service, so this only detaches this
            // service's handler while any service still listens. Otherwise the monitor is disposed
            // and the field cleared, so that the next StartListener builds a new monitor.
            lock (Lock)
            {
                if ((disposing) && (_powerMonitor != null))
                {
                    _powerMonitor.PowerStatusChanged -= this.OnPowerNotification;
                    if (_instanceCounter == 0)
                    {
                        _powerMonitor.Dispose();
                        _powerMonitor = null;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
