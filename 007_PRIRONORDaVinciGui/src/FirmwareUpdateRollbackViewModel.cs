/*
 * Exposes four change-notifying properties: whether a firmware rollback is possible, when the last
 * software update was recorded, and the current and previous software versions. The static
 * constructor registers each property name with the type descriptor. Each private setter raises a
 * change notification only when the value differs from the stored one. Refresh is the only place
 * the values are set, reading the firmware update service's previous package, the database's
 * software history and the product software info. Dispose drops the service reference, so Refresh
 * must not be called after disposal.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    public class FirmwareUpdateRollbackViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Built once in the static constructor and passed to the base class by every instance
        /// constructor.
        /// </summary>
        private static readonly ITypeDescriptor<FirmwareUpdateRollbackViewModel> TypeDescriptor;
        /// <summary>
        /// Volatile so a Dispose on another thread sees the latest value; set once so repeated
        /// Dispose calls skip the release step.
        /// </summary>
        private volatile bool _disposed;

        private bool _isRollbackPossible;
        private string _lastSoftwareUpdateDateTime;
        private string _currentSoftwareVersion;
        private string _previousSoftwareVersion;
        /// <summary>
        /// Resolved once at construction and cleared by ReleaseResources.
        /// </summary>
        private IFirmwareUpdateService _firmwareUpdateService;

        static FirmwareUpdateRollbackViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<FirmwareUpdateRollbackViewModel>();
            // The names mapped here are the same strings the setters pass to OnPropertyChanged.
            TypeDescriptor.MapProperty("IsRollbackPossible", vm => vm.IsRollbackPossible);
            TypeDescriptor.MapProperty("LastSoftwareUpdateDateTime", vm => vm.LastSoftwareUpdateDateTime);
            TypeDescriptor.MapProperty("CurrentSoftwareVersion", vm => vm.CurrentSoftwareVersion);
            TypeDescriptor.MapProperty("PreviousSoftwareVersion", vm => vm.PreviousSoftwareVersion);
        }

        public FirmwareUpdateRollbackViewModel()
            : base(TypeDescriptor)
        {
            _firmwareUpdateService = ServiceLocator.Default.GetInstance<IFirmwareUpdateService>();
        }

        public bool IsRollbackPossible
        {
            get
            {
                return _isRollbackPossible;
            }

            private set
            {
                // Skipping equal values keeps repeated Refresh calls from raising notifications
                // for data that has not changed.
                if (_isRollbackPossible == value)
                {
                    return;
                }

                _isRollbackPossible = value;
                OnPropertyChanged("IsRollbackPossible");
            }
        }

        public string LastSoftwareUpdateDateTime
        {
            get
            {
                return _lastSoftwareUpdateDateTime;
            }

            private set
            {
                // String == compares contents, so assigning the same text again raises no
                // notification.
                if (_lastSoftwareUpdateDateTime == value)
                {
                    return;
                }

                _lastSoftwareUpdateDateTime = value;
                OnPropertyChanged("LastSoftwareUpdateDateTime");
            }
        }

        public string CurrentSoftwareVersion
        {
            get
            {
                return _currentSoftwareVersion;
            }

            private set
            {
                if (_currentSoftwareVersion == value)
                {
                    return;
                }

                _currentSoftwareVersion = value;
                OnPropertyChanged("CurrentSoftwareVersion");
            }
        }

        public string PreviousSoftwareVersion
        {
            get
            {
                return _previousSoftwareVersion;
            }

            private set
            {
                if (_previousSoftwareVersion == value)
                {
                    return;
                }

                _previousSoftwareVersion = value;
                OnPropertyChanged("PreviousSoftwareVersion");
            }
        }

        /// <summary>
        /// Recomputes all four properties from their sources; because of the setter guards, only
        /// values that differ from the previous call raise notifications.
        /// </summary>
        public void Refresh()
        {
            // A rollback is offered only when the service holds a previous package.
            IsRollbackPossible = _firmwareUpdateService.PreviousPackage != null;

            // Loads the whole software history, keeps the entries whose HardwareId is null, and
            // sorts them by ascending EntityId. For example, matching ids 3, 7 and 5 sort to 3, 5,
            // 7, and entry 7 is picked below.
            var zeroArchives = ServiceLocator.Default.GetInstance<DaVinciDatabase>().SettingDal.SoftwareHistoryRepository.ToList().Where(x => x.HardwareId == null).OrderBy(x => x.EntityId).ToList();
            // Null when no matching entry exists, so Last is called only on a non-empty list.
            var lastArchive = zeroArchives.Any() ? zeroArchives.Last() : null;
            // Shows "---" when there is no entry; otherwise CreatedAt is converted to local time
            // before formatting.
            LastSoftwareUpdateDateTime = lastArchive == null ? "---" : lastArchive.CreatedAt.ToLocalTime().ToDateTimeString();

            CurrentSoftwareVersion = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>().Version;
            // Uses "---" under the same condition that makes IsRollbackPossible false.
            PreviousSoftwareVersion = _firmwareUpdateService.PreviousPackage == null ? "---" : _firmwareUpdateService.PreviousPackage.Info.Version;
        }

        protected override void Dispose(bool disposing)
        {
            // Release happens only on explicit disposal and only once, while base.Dispose is still
            // called every time.
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            // Only the reference is dropped; this class attaches no handlers to the service, so
            // there is nothing to detach.
            _firmwareUpdateService = null;
        }
    }
}
