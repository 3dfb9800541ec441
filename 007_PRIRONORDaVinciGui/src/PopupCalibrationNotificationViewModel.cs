using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupCalibrationNotification view: the popup of a
    /// calibration that is due, expired or invalid, with an entry for each calibration certificate
    /// that is invalid or due within the reminder's lead time. It has no primary action.
    /// </summary>
    public class PopupCalibrationNotificationViewModel : PopupNotificationViewModelBase
    {
        private static readonly ITypeDescriptor<PopupCalibrationNotificationViewModel> TypeDescriptor;

        static PopupCalibrationNotificationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupCalibrationNotificationViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("Calibrations", vm => vm.Calibrations);
        }

        public PopupCalibrationNotificationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            Calibrations = new ObservableCollection<CalibrationItemViewModel>();
        }

        public ObservableCollection<CalibrationItemViewModel> Calibrations { get; private set; }

        protected override string ViewKey
        {
            get { return ViewKeys.PopupCalibrationNotification; }
        }

        protected override void UpdateProperties()
        {
            var message = (CalibrationSystemMessage)SystemMessage;
            var notification = message as CalibrationNotificationSystemMessage;
            Title = message.Description;
            Description = LocalizationHelper.Translate(message.MessageType == CalibrationSystemMessageType.Reminder ? "{SystemMessageDescriptionCalibrationReminder}" : "{SystemMessageDescriptionCalibrationExpired}",
                notification != null ? notification.NextCalibrationDate.ToDateString() : string.Empty);
            PrimaryActionLabel = string.Empty;
            ReleaseResources();
            var dueUntil = DateTime.Now.Date.AddDays(ServiceLocator.Default.GetInstance<ICalibrationMonitor>().ReminderLeadTime);
            foreach (var calibration in ServiceLocator.Default.GetInstance<IToleranceProfileService>().Calibrations.Where(c => !string.IsNullOrEmpty(c.CertificateId)
                && c.CalibrationDate.HasValue && c.NextCalibration.HasValue && (c.IsInvalid || c.NextCalibration.Value.Date <= dueUntil)))
            {
                Calibrations.Add(new CalibrationItemViewModel(calibration));
            }
        }

        protected override void OnPrimaryAction()
        {
        }

        protected override void ReleaseResources()
        {
            var items = Calibrations.ToList();
            Calibrations.Clear();
            foreach (var item in items)
            {
                item.Dispose();
            }
        }
    }
}
