/*
 * Keeps the pump service's pressure hold duration in step with the dosing settings, and tracks an
 * EasyScan test that waits for a tag on the external RFID reader. Activate subscribes to settings
 * changes and pushes the current duration once, and Deactivate unsubscribes. StartEasyScanTest
 * sets a locked flag, and HandleRfidTagConnectedOnExternalReader reads and clears that flag in one
 * step before raising EasyScanTestFinished. The flag stays set even when StartEasyScanTest returns
 * true, so a later tag connection still raises the event unless CancelEasyScanTest runs first.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings
{
    public class SystemSettingsService : ISystemSettingsService, IActivatableService
    {
        private readonly IModulesDosingSettings _modulesDosingSettings;
        private readonly IRfidReaderService _rfidReaderService;
        private readonly IPumpService _pumpService;
        /// <summary>
        /// Written and read only inside lock (_lock), because the start, cancel and tag-connected
        /// calls may arrive on different threads.
        /// </summary>
        private bool _easyScanTestRunning;
        private readonly object _lock = new object();

        public SystemSettingsService(IModulesDosingSettings modulesDosingSettings, IRfidReaderService rfidReaderService, IPumpService pumpService)
        {
            _modulesDosingSettings = modulesDosingSettings.ThrowIfNull("modulesDosingSettings");
            _rfidReaderService = rfidReaderService.ThrowIfNull("rfidReaderService");
            _pumpService = pumpService.ThrowIfNull("pumpService");
        }

        #region ISystemSettingsService Members

        public event EventHandler EasyScanTestFinished;

        #endregion ISystemSettingsService Members

        #region IActivatableService Members

        public void Activate()
        {
            _modulesDosingSettings.PropertyChanged += ModulesDosingSettingsPropertyChanged;
            // Pushes the current value right away, so the pump matches the settings before any
            // change event arrives.
            UpdatePumpServicePressureHoldDuration();
        }

        public void Deactivate()
        {
            // After this, the pump keeps the last duration pushed and no longer follows later
            // setting changes.
            _modulesDosingSettings.PropertyChanged -= ModulesDosingSettingsPropertyChanged;
        }

        #endregion IActivatableService Members

        #region ISystemSettingsService Members



        /// <summary>
        /// Starts a EasyScanTest and returns true if a RFID tag is already attached. If no RFID tag is attached false is returned and the EasyScanTestFinished
        /// event is raised as soon as a RFID tag is attached.
        /// </summary>
        /// <returns>Returns true if a RFID tag is already attached, otherwise false.</returns>
        public bool StartEasyScanTest()
        {
            lock (_lock)
            {
                _easyScanTestRunning = true;
            }

            // The flag is set before the reader is queried, so a tag connecting during the query
            // still finds the test running and raises the event.
            var tagInfo = _rfidReaderService.GetAttachedTag(RfidReaderType.External);

            return tagInfo != null;
        }

        public void CancelEasyScanTest()
        {
            lock (_lock)
            {
                _easyScanTestRunning = false;
            }
        }

        public void HandleRfidTagConnectedOnExternalReader()
        {
            bool easyScanTestRunning;

            lock (_lock)
            {
                // Reading and clearing under the same lock means two overlapping tag notifications
                // raise the event at most once per started test.
                easyScanTestRunning = _easyScanTestRunning;
                _easyScanTestRunning = false;
            }
            
            if(easyScanTestRunning)
                EasyScanTestFinished.Raise(this);
        }

        #endregion ISystemSettingsService Members

        #region Privates

        private void UpdatePumpServicePressureHoldDuration()
        {
            var pressureHoldDurationInMinutes = _modulesDosingSettings.PressureHoldDuration;
            // Converts minutes to seconds, so 5 becomes 300. For integral types, the checked
            // context makes an overflowing product throw OverflowException instead of wrapping to
            // a wrong duration.
            _pumpService.PressureHoldDurationInSeconds = checked(pressureHoldDurationInMinutes * 60);
        }

        #endregion

        #region Event Handler

        void ModulesDosingSettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other settings properties are ignored, so only a PressureHoldDuration change reaches
            // the pump service.
            if (e.IsPropertyNotified("PressureHoldDuration"))
                UpdatePumpServicePressureHoldDuration();
        }

        #endregion Event Handler
    }
}
