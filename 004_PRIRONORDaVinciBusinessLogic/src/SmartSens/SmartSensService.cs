/*
 * Turns sensor events into door automation requests and forwards the sensor's property changes as
 * its own. Activate and Deactivate attach and detach the handlers on the wrapped sensor under one
 * lock, and Dispose deactivates. Initialize supplies the command execution strategy that decides
 * whether a sensor event may request the door. Until both Activate and Initialize have run, sensor
 * events produce no request.
 */
using System;
using System.ComponentModel;

using log4net;

using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.SmartSens;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;
using PRIRONOR.Spectra.BaseFramework;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;

using Event = PRIRONOR.DaVinci.Devices.SmartSens.Generated.Event;

namespace PRIRONOR.DaVinci.BusinessLogic.SmartSens
{
    /// <summary>
    /// Service Class Use by UI to Access the Smart Sens
    /// </summary>
    internal sealed class SmartSensService : 
        ISmartSensService,
        INotifyPropertyChanged,
        IDisposable,
        IDoorAutomationTrigger,
        IActivatableService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SmartSensService));

        /// <summary>
        /// The wrapped sensor whose events this service subscribes to while activated.
        /// </summary>
        private readonly ISmartSens _smartSens;
        private readonly object _lockObject = new object();
        /// <summary>
        /// Null until Initialize; while it is null every sensor event is ignored.
        /// </summary>
        private ICommandExecutionStrategy _commandExecutionStrategy;
        private bool _disposed;
        private bool _isActivated;

        public SmartSensService(ISmartSens smartSens)
        {
            _smartSens = ParameterHelper.ThrowIfNull(smartSens, "smartSens");
        }
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DoorAutomationTriggerEventArgs> DoorAutomationRequested;


        #endregion //Events

        #region Public Calls
        
        public bool IsAvailable
        {
            get { return _smartSens.IsAvailable; }
        }

        /// <summary>
        /// Reads the sensor status on each call; only the Error status counts.
        /// </summary>
        public bool IsInErrorState
        {
            get { return _smartSens.ServiceStatus == ServiceStatus.Error; }
        }

        /// <summary>
        /// May be called before or after Activate; a later call replaces the strategy.
        /// </summary>
        public void Initialize(ICommandExecutionStrategy commandExecutionStrategy)
        {
            Log.Debug("Initialize");
            _commandExecutionStrategy = ParameterHelper.ThrowIfNull(commandExecutionStrategy, "commandExecutionStrategy");
        }
        #endregion //Public Calls

        #region Event Handlers

        /// <summary>
        /// Door requests are sent only when the strategy allows the door. Every event other than
        /// Left, whatever its kind, maps to the right door.
        /// </summary>
        private void SmartSensOnSmartSensEvent(object sender, SmartSensEventArgs eventArgs)
        {
            Log.DebugFormat("SmartSensOnSmartSensEvent: {0}", eventArgs.Event);
            if (_commandExecutionStrategy == null || !_commandExecutionStrategy.IsDoorAllowed)
            {
                return;
            }

            if (eventArgs.Event == Event.Left)
            {
                FireDoorAutomationRequest(DoorTrigger.SmartSensLeft);
            }
            else
            {
                FireDoorAutomationRequest(DoorTrigger.SmartSensRight);
            }
        }

        /// <summary>
        /// Passes the sensor's event args on unchanged, with this service as sender, so listeners
        /// see the sensor's property names.
        /// </summary>
        private void SmartSensOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, e);
        }

        #endregion // Event Handlers

        #region Private Methods

        private void FireDoorAutomationRequest(DoorTrigger trigger)
        {
            var handler = DoorAutomationRequested;
            if (handler != null)
            {
                handler(this, new DoorAutomationTriggerEventArgs(trigger));
            }
        }

        #endregion // Private Methods
            
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deactivate runs before _disposed is set because it returns early once disposed. The lock
        /// is re-entrant, so Deactivate taking it again from inside here does not block. A second
        /// call finds _disposed set and does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (_lockObject)
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        Deactivate();
                    }
                }
                _disposed = true;
            }
        }


        #region IActivatableService Members

        /// <summary>
        /// Does nothing once disposed or when already active, so handlers are never attached twice.
        /// </summary>
        public void Activate()
        {
            lock (_lockObject)
            {
                if (_disposed || _isActivated) return;

                _smartSens.SmartSensEvent += SmartSensOnSmartSensEvent;
                _smartSens.PropertyChanged += SmartSensOnPropertyChanged;

                _isActivated = true;
            }
        }

        /// <summary>
        /// Mirror of Activate; after Dispose it returns at once, since the handlers were detached
        /// during disposal.
        /// </summary>
        public void Deactivate()
        {
            lock (_lockObject)
            {
                if (_disposed || !_isActivated) return;

                _smartSens.PropertyChanged -= SmartSensOnPropertyChanged;
                _smartSens.SmartSensEvent -= SmartSensOnSmartSensEvent;

                _isActivated = false;
            }
        }

        #endregion
    }
}
