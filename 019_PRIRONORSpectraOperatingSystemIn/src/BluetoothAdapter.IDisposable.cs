using System;
using log4net;

namespace PRIRONOR.Spectra.OperatingSystemInterface {
    /// <summary>
    /// Partial class for the Bluetooth adapter implementing
    /// the IDisposable interface
    /// </summary>
    public partial class BluetoothAdapter : IBluetoothAdapter, IDisposable {

        #region IDisposable Members
        private bool _disposed;
        /// <summary>
        /// Disposal of resources
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // Cleanup is done, so the runtime need not finalize this object.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose of the resources, deregister for notifications, clear lists, and delete internal stack interface
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
            // With disposing false nothing is released. Repeat calls are ignored through
            // _disposed.
            if (disposing && _disposed == false) {
                // Disable updates during disposal to help prevent accidental updates
                _doUpdate = false;
                // Clean up interface
                if (_internal != null) {
                    // Must run before _internal is disposed and nulled, since it calls into
                    // _internal.
                    DeInitAdapter();
                    _internal.Dispose();
                    _internal = null;
                }
                // Reset stored state
                _initialized = false;
                _configured = false;
                _state = BluetoothAdapterState.NotReady;
                _hardwareStatus = BluetoothHardwareStatus.HCI_HARDWARE_UNKNOWN;
                // After disposal the list properties throw, because ReadOnlyCollection rejects a
                // null list.
                _listDiscoveredDevices = null;
                _listPairedDevices = null;
                _listConnectedDevices = null;
                _localAddress = 0;
                _scanEnabledMask = 0;
                _localName = string.Empty;
                _radioMode = BTH_RADIO_MODE.BTH_POWER_OFF;
                _isSSPSupported = false;
                _pairDevice = null;
                _pairPinCode = string.Empty;
                _disposed = true;
            }
        }

        #endregion
    }
}
