using System;
using System.ComponentModel;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.License
{
    /// <summary>
    /// Watches the licence state at runtime: while the EULA is not agreed, a
    /// LicenseAgreementMissing info system message is pending; it is removed once the EULA is
    /// agreed (the GUI also removes it when the user agrees).
    /// </summary>
    /// <remarks>
    /// Written from its creator (LicenseMonitorCreatorAndActivator: ctor with the
    /// application, the licence service and the system message service; Activate is called in
    /// Create and again in the activation phase, so Activate is idempotent). Licence expiry
    /// (short activation codes) is not monitored here: the licence manager is not written (see
    /// 004-C's report).
    /// </remarks>
    public sealed class LicenseMonitor : ILicenseMonitor
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(LicenseMonitor));

        private readonly object _lock = new object();
        private readonly IDaVinciApplication _application;
        private readonly ILicenseService _licenseService;
        private readonly ISystemMessageService _systemMessageService;
        private bool _isActive;
        private bool _disposed;

        public LicenseMonitor(IDaVinciApplication application, ILicenseService licenseService, ISystemMessageService systemMessageService)
        {
            _application = application.ThrowIfNull("application");
            _licenseService = licenseService.ThrowIfNull("licenseService");
            _systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                if (_isActive)
                {
                    return;
                }

                _isActive = true;
                _licenseService.PropertyChanged += OnLicenseServicePropertyChanged;
            }

            Log.Debug("License monitor activated.");
            UpdateEulaMessage();
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                if (!_isActive)
                {
                    return;
                }

                _isActive = false;
                _licenseService.PropertyChanged -= OnLicenseServicePropertyChanged;
            }

            Log.Debug("License monitor deactivated.");
        }

        public void Dispose()
        {
            Deactivate();
            lock (_lock)
            {
                _disposed = true;
            }
        }

        private void OnLicenseServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "IsEulaAgreed")
            {
                UpdateEulaMessage();
            }
        }

        private void UpdateEulaMessage()
        {
            var pending = _systemMessageService.SystemMessages
                .OfType<InfoSystemMessage>()
                .Where(m => m.InfoSystemMessageType == InfoSystemMessageType.LicenseAgreementMissing)
                .ToList();

            if (_licenseService.IsEulaAgreed)
            {
                foreach (var message in pending)
                {
                    _systemMessageService.Remove(message);
                }
            }
            else if (pending.Count == 0)
            {
                Log.InfoFormat("EULA not agreed (application state {0}); system message added.", _application.OperationState);
                _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.LicenseAgreementMissing));
            }
        }
    }
}
