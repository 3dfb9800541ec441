/*
 * Turns notifications from one shared device monitor into per-instance events for USB device, USB
 * function and network adapter changes. All instances share a static monitor, created lazily under
 * a lock in the constructor, but each keeps its own list of accepted device class GUIDs.
 * StartListener registers this instance's callbacks with the monitor, and it can run again only
 * after StopListener has unregistered them and cleared the list. DeviceNotificationCallback
 * filters incoming notifications by that list and raises the matching event. Dispose stops the
 * listener, but the finalizer path leaves the monitor registration alone.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public class DeviceNotificationService : IDeviceNotificationService, IDisposable
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(DeviceNotificationService));

        /// <summary>
        /// Static, so every instance shares one monitor; nothing here sets it back to null, so once
        /// created it stays for the life of the process.
        /// </summary>
        private static DeviceMonitor _deviceMonitor;

        /// <summary>
        /// Guards only the lazy creation of the shared monitor; registration and event raising do
        /// not take this lock.
        /// </summary>
        private static readonly object Lock = new object();

        /// <summary>
        /// Device classes this instance accepts; having DeviceClass.All in the list lets every
        /// class through.
        /// </summary>
        private readonly List<Guid> _deviceGuids = new List<Guid>();

        private bool _listenerStarted;

        private bool _disposed;


        public DeviceNotificationService()
        {
            lock (Lock)
            {
                if (_deviceMonitor == null)
                {
                    _deviceMonitor = new DeviceMonitor();
                }
            }
        }

        ~DeviceNotificationService()
        {
            Dispose(false);
        }

        public void DeviceNotificationCallback(DeviceChangedEventArgs e)
        {
            // Notifications whose class is not in the list are dropped without an event. USB
            // function serial cable changes skip the descriptor lookup and are passed on unchanged
            // as UsbFunctionDeviceChanged.
            if (_deviceGuids.Contains(DeviceClass.All) || _deviceGuids.Contains(e.DeviceClass))
            {
                if (e.IsDeviceClass(DeviceClass.UsbFunctionSerialCable))
                {
                    RaiseUsbFunctionDeviceChanged(e);
                }
                else
                {
                    UsbDeviceChangedEventArgs args;
                    if (e.Attached)
                    {
                        // Read extended USB device descriptor (VID, PID, Serial Number)
                        var info = UsbDeviceInfo.ReadInfo(e.Name);
                        // ReadInfo returning null still produces an event, just with the name,
                        // class and attach state only.
                        if (info != null)
                        {
                            args = new UsbDeviceChangedEventArgs(e.Name, info.FriendlyName, e.DeviceClass, e.Attached, info.VendorId, info.ProductId, info.SerialNumber);
                        }
                        else
                        {
                            // if info was null, just send basic information
                            args = new UsbDeviceChangedEventArgs(e.Name, e.DeviceClass, e.Attached);
                        }
                    }
                    else
                    {
                        // Send basic information on detach events; VID, PID, and Serial Number should not be required
                        args = new UsbDeviceChangedEventArgs(e.Name, e.DeviceClass, e.Attached);
                    }

                    RaiseUsbDeviceChanged(args);
                }
            }
        }

        public void AdapterChangedCallback(NetworkAdapterChangedEventArgs e)
        {
            RaiseNetworkAdapterChanged(e);
        }

        public void StartListener(IEnumerable<Guid> deviceClasses)
        {
            if (!_listenerStarted)
            {
                // A second call without StopListener in between throws, so repeated starts cannot
                // add duplicate GUIDs. The monitor is given this same list object, so later
                // changes to the list are seen by the monitor.
                _listenerStarted = true;
                _deviceGuids.AddRange(deviceClasses);
                _deviceMonitor.RegisterDeviceNotifications(DeviceNotificationCallback, _deviceGuids);
                _deviceMonitor.StartNetworkStatus(AdapterChangedCallback);
            }
            else
            {
                throw new InvalidOperationException("DeviceNotificationService already started!");
            }
        }

        public void StopListener()
        {
            // Calling when the listener is not started only logs at info level, which lets Dispose
            // call this unconditionally.
            if (_deviceMonitor != null && _listenerStarted)
            {
                _listenerStarted = false;
                _deviceMonitor.UnregisterDeviceNotifications(DeviceNotificationCallback);
                _deviceMonitor.StopNetworkStatus(AdapterChangedCallback);
                _deviceGuids.Clear();
            }
            else
            {
                Logger.Info("Service not started, ignoring call.");
            }
        }

        ///<summary>
        ///Configures the debounce times for USB Function device changed events.  These events arrive
        ///asynchronously and so require some buffering to determine the truth of the event.  Attach
        ///events are typically limited by USB device enumeration times and include the required
        ///parsing of device descriptor.  Detach events rely solely on a theoretical timing model.
        ///</summary>
        public void ConfigureUsbFunctionDebounce(int attachDebounceTime, int detachDebounceTime)
        {
            // The monitor is shared, so these debounce times apply to every instance, not just
            // this one.
            _deviceMonitor.UsbFunctionAttachDebounceTime = attachDebounceTime;
            _deviceMonitor.UsbFunctionDetachDebounceTime = detachDebounceTime;
        }

        public event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceChanged;

        public event EventHandler<DeviceChangedEventArgs> UsbFunctionDeviceChanged;

        public event EventHandler<NetworkAdapterChangedEventArgs> NetworkAdapterChanged;

        private void RaiseUsbDeviceChanged(UsbDeviceChangedEventArgs args)
        {
            // The delegate is copied to a local first so that a handler removed between the null
            // check and the call cannot cause a null invocation; the other two raise methods do
            // the same.
            var handler = UsbDeviceChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void RaiseUsbFunctionDeviceChanged(DeviceChangedEventArgs args)
        {
            var handler = UsbFunctionDeviceChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        private void RaiseNetworkAdapterChanged(NetworkAdapterChangedEventArgs args)
        {
            var handler = NetworkAdapterChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The flag is set before any work, so a repeated Dispose returns at once. Only the
            // explicit path, with disposing true, unregisters from the shared monitor.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                StopListener();
            }
        }
    }
}
