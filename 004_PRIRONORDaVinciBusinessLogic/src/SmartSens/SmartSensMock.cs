/*
 * Stands in for a smart sensor device with no device I/O: it reports availability from the bridge
 * type it was built with and keeps only a service status. Start and Shutdown move that status,
 * which raises property and status-change notifications. FireSmartSensEvent lets a caller push
 * sensor events straight to the subscribers.
 */
using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;
using System.Diagnostics.CodeAnalysis;

using Event = PRIRONOR.DaVinci.Devices.SmartSens.Generated.Event;

namespace PRIRONOR.DaVinci.BusinessLogic.SmartSens
{
    public class SmartSensMock : ISmartSens
    {
        private readonly object _lock = new object();
        private ServiceStatus _serviceStatus;
        private readonly BridgeType _dlcMockType;
        private readonly bool _isXsrBridge;
        /// <summary>
        /// The two values are used only by IsAvailable.
        /// </summary>
        public SmartSensMock(BridgeType balanceType, bool isXsrBridge)
        {
            _dlcMockType = balanceType;
            _isXsrBridge = isXsrBridge;
        }

        public event EventHandler<SmartSensEventArgs> SmartSensEvent;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        /// <summary>
        /// Ignores the lookup and always succeeds, marking the status Available.
        /// </summary>
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            ServiceStatus = ServiceStatus.Available;
            return RpcDeviceServiceStartResult.Success;
        }

        public void Deactivate()
        {
        }

        /// <summary>
        /// True for the simulator bridge, or for automatic selection when the bridge is not XSR;
        /// for example, Auto with isXsrBridge true gives false.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return (_dlcMockType == BridgeType.Simulator) ||
                       (_dlcMockType == BridgeType.Auto && !_isXsrBridge);
            }
        }

        public void Shutdown()
        {
            ServiceStatus = ServiceStatus.ShutDown;
        }

        public ServiceStatus ServiceStatus
        {
            get
            {
                lock (_lock)
                {
                    return _serviceStatus;
                }
            }
            // Notifies only on an actual change, so a second Shutdown is silent. Both
            // notifications are raised while _lock is held, so handlers run inside the lock.
            set
            {
                lock (_lock)
                {
                    if (_serviceStatus != value)
                    {
                        _serviceStatus = value;

                        FirePropertyChanged("Status");
                        RaiseDeviceStatusChanged(value);
                    }
                }
            }
        }

        /// <summary>
        /// Delivers the given event to SmartSensEvent subscribers on the caller's thread; without
        /// subscribers nothing happens.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        public void FireSmartSensEvent(Event smartSensEvent)
        {
            var handler = SmartSensEvent;
            if (handler != null)
            {
                handler(this, new SmartSensEventArgs(smartSensEvent));
            }
        }

        private void FirePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        private void RaiseDeviceStatusChanged(ServiceStatus status)
        {
            var handler = ServiceStatusChanged;
            if (handler != null)
            {
                handler(this, new RpcServiceStatusChangedEventArgs(status));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
