/*
 * Loads alibi memory statistics before the info popup is shown. Entering the context shows a busy
 * indicator and starts an asynchronous query to the alibi memory service. The callback is
 * marshalled onto the UI dispatcher and hides the indicator. On success it stores the info and a
 * formatted retention period, then shows the popup view. On failure it shows a warning message box
 * and leaves the context. The display properties read the stored info and fall back to "---" until
 * it is present, and the cancel command also leaves the context.
 */
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System;
using System.Globalization;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupAlibiMemoryInfoViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupAlibiMemoryInfoViewModel> TypeDescriptor;

        private AlibiMemoryInfo _alibiMemoryInfo;
        private string _alibiMemoryRetentionPeriod;
        /// <summary>
        /// Handle returned by the busy indicator service. It is stored so that the callback, which
        /// runs later, can hide the same indicator.
        /// </summary>
        private Guid _loadingIndicator;

        static PopupAlibiMemoryInfoViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupAlibiMemoryInfoViewModel>();
            TypeDescriptor.MapProperty(nameof(CancelCommand), (vm) => vm.CancelCommand);

            TypeDescriptor.MapProperty(nameof(UsedMemory), (vm) => vm.UsedMemory);
            TypeDescriptor.MapProperty(nameof(RemainingRecords), (vm) => vm.RemainingRecords);
            TypeDescriptor.MapProperty(nameof(OldestRecord), (vm) => vm.OldestRecord);
            TypeDescriptor.MapProperty(nameof(NewestRecord), (vm) => vm.NewestRecord);
            TypeDescriptor.MapProperty(nameof(AlibiMemoryRetentionPeriod), (vm) => vm.AlibiMemoryRetentionPeriod);
        }

        public PopupAlibiMemoryInfoViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            CancelCommand = new RelayCommand(HandleCancelCommand);
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            _loadingIndicator = busyIndicatorService.Show();

            // If starting the query throws, the indicator is hidden here so it does not stay on
            // screen, and then the exception is rethrown.
            try
            {
                ServiceLocator.Default.GetInstance<IAlibiMemoryService>().QueryAlibiMemoryInfo(QueryAlibiMemoryInfoCallback);
            }
            catch (Exception)
            {
                busyIndicatorService.Hide(_loadingIndicator);
                throw;
            }
        }

        private void QueryAlibiMemoryInfoCallback(AlibiMemoryOperationResult operationResult, AlibiMemoryInfo alibiMemoryInfo)
        {
            // The service may invoke the callback on another thread. In that case the same call is
            // queued on the UI dispatcher with identical arguments, and this invocation returns
            // without doing anything.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() => this.QueryAlibiMemoryInfoCallback(operationResult, alibiMemoryInfo)));
                return;
            }

            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide(_loadingIndicator);

            // None is treated as success; every other result takes the failure branch below.
            if (operationResult == AlibiMemoryOperationResult.None)
            {
                _alibiMemoryInfo = alibiMemoryInfo;

                var retentionPeriod = ServiceLocator.Default.GetInstance<IAlibiMemoryService>().RetentionPeriodInDays;
                // Example: a retention period of 30 yields "30 " followed by the translated days
                // label, while a null period yields "---".
                _alibiMemoryRetentionPeriod = retentionPeriod != null ? StringHelper.Format("{0} {1}", NumberHelper.ToString(retentionPeriod), LocalizationHelper.Translate("{GlobalExpiryModeDays}")) : "---";

                // The popup view is shown only after both fields are set, so it opens with the
                // loaded values.
                ShowView(ViewKeys.PopupAlibiMemoryInfo, new NavigationTicket());
            }
            else
            {
                string title = LocalizationHelper.Translate("{PopupAlibiMemoryInfoFailedTitle}");
                string message;

                // Only GeneralError and OperationRefused have messages. Any other non-None result
                // throws InvalidOperationException, and the message box and LeaveContext below are
                // then not reached.
                switch (operationResult)
                {
                    case AlibiMemoryOperationResult.GeneralError:
                        message = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiFailed}");
                        break;

                    case AlibiMemoryOperationResult.OperationRefused:
                        message = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiOperationRefused}");
                        break;

                    default:
                        throw new InvalidOperationException("Unknown operation result: " + operationResult);
                }

                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, MessageBoxIcon.Warning, null, new[] { Workaction.Close }, message, null);

                // No popup is shown after a failure; the view model leaves its navigation context
                // once the message box has been requested.
                this.LeaveContext();
            }
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        public string UsedMemory
        {
            get
            {
                if (_alibiMemoryInfo == null)
                {
                    return "---";
                }

                // Example: 42 percent of used memory is formatted as "42 %".
                return StringHelper.Format("{0} %", _alibiMemoryInfo.UsedMemoryInPercent);
            }
        }

        public string RemainingRecords
        {
            get
            {
                if (_alibiMemoryInfo == null)
                {
                    return "---";
                }

                return _alibiMemoryInfo.NumberOfEstimatedRemainingRecords.ToString(CultureInfo.CurrentCulture);
            }
        }

        public string OldestRecord
        {
            get 
            {
                // Shows the placeholder both when no info has been loaded and when the info
                // carries no oldest timestamp.
                if (_alibiMemoryInfo == null || _alibiMemoryInfo.OldestRecordTimestamp == null)
                {
                    return "---";
                }

                return _alibiMemoryInfo.OldestRecordTimestamp.Value.ToDateString(); 
            }
        }

        public string NewestRecord
        {
            get 
            {
                // Same rule as OldestRecord: missing info or a null newest timestamp gives "---".
                if (_alibiMemoryInfo == null || _alibiMemoryInfo.NewestRecordTimestamp == null)
                {
                    return "---";
                }

                return _alibiMemoryInfo.NewestRecordTimestamp.Value.ToDateString(); 
            }
        }

        public string AlibiMemoryRetentionPeriod
        {
            // Null until a successful query callback sets it; the callback stores "---" when the
            // service reports no retention period.
            get { return _alibiMemoryRetentionPeriod; }
        }

        public ICommand CancelCommand { get; private set; }
        
        /// <summary>
        /// Bound through CancelCommand; leaves the context without changing the loaded data.
        /// </summary>
        private void HandleCancelCommand()
        {
            this.LeaveContext();
        }
    }
}
