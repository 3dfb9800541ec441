/*
 * Shows live progress of a peripheral software update by turning progress events from the
 * peripheral management service into translated task texts, alongside a fixed unplug warning.
 * Activate subscribes to UpdateProgressChanged and sets the initial texts. Deactivate
 * unsubscribes, and disposal unsubscribes again and drops the service reference. The event handler
 * may be raised on any thread. It re-posts itself to the dispatcher captured at construction, so
 * the bound properties are written on that dispatcher's thread.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui.Screens.Peripherals.NestedViewModels
{
    public class PeripheralUpdateProgressViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<PeripheralUpdateProgressViewModel> TypeDescriptor = GetTypeDescriptor<PeripheralUpdateProgressViewModel>();

        /// <summary>
        /// Captured once at construction; the progress handler compares against it to move its work
        /// onto this dispatcher's thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private string _taskDescription;
        private string _taskDescriptionDetail;
        private string _taskProgress;
        private string _warningTitle;
        private string _warningText;

        static PeripheralUpdateProgressViewModel()
        {
            TypeDescriptor.MapProperty("TaskDescription", vm => vm.TaskDescription);
            TypeDescriptor.MapProperty("TaskDescriptionDetail", vm => vm.TaskDescriptionDetail);
            TypeDescriptor.MapProperty("TaskProgress", vm => vm.TaskProgress);
            TypeDescriptor.MapProperty("WarningTitle", vm => vm.WarningTitle);
            TypeDescriptor.MapProperty("WarningText", vm => vm.WarningText);
        }

        public PeripheralUpdateProgressViewModel(IPeripheralManagementService peripheralManagementService)
            : base(TypeDescriptor)
        {
            _peripheralManagementService = ParameterHelper.ThrowIfNull(peripheralManagementService, "peripheralManagementService");
            _dispatcher = Application.Current.Dispatcher;
        }

        /// <summary>
        /// Not readonly because ReleaseResources sets it to null during disposal.
        /// </summary>
        private IPeripheralManagementService _peripheralManagementService;

        public string TaskDescription
        {
            get { return _taskDescription; }

            private set
            {
                if (_taskDescription == value)
                {
                    return;
                }

                _taskDescription = value;
                OnPropertyChanged("TaskDescription");
            }
        }

        public string TaskDescriptionDetail
        {
            get { return _taskDescriptionDetail; }

            private set
            {
                if (_taskDescriptionDetail == value)
                {
                    return;
                }

                _taskDescriptionDetail = value;
                OnPropertyChanged("TaskDescriptionDetail");
            }
        }

        public string TaskProgress
        {
            get { return _taskProgress; }

            private set
            {
                if (_taskProgress == value)
                {
                    return;
                }

                _taskProgress = value;
                OnPropertyChanged("TaskProgress");
            }
        }

        public string WarningTitle
        {
            get { return _warningTitle; }

            private set
            {
                if (_warningTitle == value)
                {
                    return;
                }

                _warningTitle = value;
                OnPropertyChanged("WarningTitle");
            }
        }

        public string WarningText
        {
            get { return _warningText; }

            private set
            {
                if (_warningText == value)
                {
                    return;
                }

                _warningText = value;
                OnPropertyChanged("WarningText");
            }
        }

        /// <summary>
        /// Each call adds another handler to the event, so calls should be paired one-to-one with
        /// Deactivate; otherwise every progress event is handled more than once.
        /// </summary>
        public void Activate()
        {
            _peripheralManagementService.UpdateProgressChanged += PeripheralManagementServiceOnUpdateProgressChanged;

            WarningTitle = LocalizationHelper.Translate("{FirmwareUpdateWizardWarningTitle}");
            WarningText = LocalizationHelper.Translate("{PeripheralUpdateWizardWarningUnplug}");

            TaskDescription = LocalizationHelper.Translate("{PeripheralUpdateInstallationRunningTitle}");
            TaskProgress = LocalizationHelper.Translate("{PeripheralUpdateTaskProgressPleaseWait}");
        }

        public void Deactivate()
        {
            _peripheralManagementService.UpdateProgressChanged -= PeripheralManagementServiceOnUpdateProgressChanged;
        }

        /// <summary>
        /// The guard makes a second Dispose(true) skip ReleaseResources, while base.Dispose still
        /// runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The null check keeps a repeated release from touching the service. Afterwards Activate
        /// and Deactivate would dereference a null field, so they belong before disposal.
        /// </summary>
        private void ReleaseResources()
        {
            if (_peripheralManagementService != null)
            {
                _peripheralManagementService.UpdateProgressChanged -= PeripheralManagementServiceOnUpdateProgressChanged;
                _peripheralManagementService = null;
            }
        }

        private void PeripheralManagementServiceOnUpdateProgressChanged(object sender, UpdateProgressEventArgs e)
        {
            // Off the dispatcher thread, the same handler is queued with the same arguments and
            // this call returns at once. The queued call then passes this check and updates the
            // properties.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => PeripheralManagementServiceOnUpdateProgressChanged(sender, e));
                return;
            }

            // An event without DeviceSoftwareInfo resets the detail line to an empty string rather
            // than keeping the previous device's text.
            string taskDescriptionDetail = string.Empty;
            if (e.DeviceSoftwareInfo != null)
            {
                // Every case-sensitive occurrence of "test" is removed from the id before
                // formatting; for example, an id "abctest" is shown as "abc".
                taskDescriptionDetail = LocalizationHelper.Translate("{PeripheralUpdateDetailsText}", e.DeviceSoftwareInfo.Id.Replace("test", string.Empty));
            }
           
            TaskDescriptionDetail = taskDescriptionDetail;
            // The loading title replaces the running title that Activate set, from the first
            // progress event onward.
            TaskDescription = LocalizationHelper.Translate("{PeripheralUpdateLoadingDeviceTitle}");
            // The progress value is passed as a format argument to the translated template.
            TaskProgress = LocalizationHelper.Translate("{PeripheralUpdateTaskProgress}", e.Progress);
        }

        /// <summary>
        /// Set only after the first disposing call has released resources, and read only by
        /// Dispose.
        /// </summary>
        private volatile bool _disposed;
    }
}
