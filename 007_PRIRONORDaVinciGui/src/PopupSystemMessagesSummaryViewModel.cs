using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupSystemMessagesSummary view: a row of its kind for
    /// each system message; a row's detail shows that message's popup, which returns to the summary.
    /// </summary>
    public class PopupSystemMessagesSummaryViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupSystemMessagesSummaryViewModel> TypeDescriptor;

        private readonly ISystemMessageService _systemMessageService;
        private Dispatcher _dispatcher;
        private bool _isShown;

        static PopupSystemMessagesSummaryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupSystemMessagesSummaryViewModel>();
        }

        public PopupSystemMessagesSummaryViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();
            SystemMessages = new ObservableCollection<SystemMessageViewModel>();
            ClosePopupCommand = new RelayCommand(LeaveContext);
        }

        public string Title
        {
            get { return LocalizationHelper.Translate("{PopupSystemMessageSummaryTitle}"); }
        }

        public ObservableCollection<SystemMessageViewModel> SystemMessages { get; private set; }

        public ICommand ClosePopupCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _dispatcher = Application.Current.Dispatcher;
            _isShown = true;
            _systemMessageService.PropertyChanged += OnSystemMessageServicePropertyChanged;
            UpdateSystemMessages();
            ShowView(ViewKeys.PopupSystemMessagesSummary, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.PopupSystemMessagesSummary, navigationTicket);
            _isShown = false;
            _systemMessageService.PropertyChanged -= OnSystemMessageServicePropertyChanged;
            ClearSystemMessages();
        }

        private void UpdateSystemMessages()
        {
            ClearSystemMessages();
            foreach (var message in _systemMessageService.SystemMessages.ToList())
            {
                var row = CreateSystemMessageViewModel(message);
                row.Activate();
                SystemMessages.Add(row);
            }
        }

        private void ClearSystemMessages()
        {
            var rows = SystemMessages.ToList();
            SystemMessages.Clear();
            foreach (var row in rows)
            {
                row.Dispose();
            }
        }

        private SystemMessageViewModel CreateSystemMessageViewModel(SystemMessage message)
        {
            if (message is AdjustmentSystemMessage)
            {
                return new AdjustmentSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            if (message is CalibrationSystemMessage)
            {
                return new CalibrationSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            if (message is RoutineTestSystemMessage)
            {
                return new RoutineTestSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            if (message is IncompatibleDosingHeadSystemMessage)
            {
                return new IncompatibleDosingHeadSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            if (message is BalanceBlockSystemMessage)
            {
                return new BalanceBlockSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            if (message is TestWeightSystemMessage)
            {
                return new TestWeightSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
            }

            return new InfoSystemMessageViewModel(message, ShowSystemMessageDetail, _dispatcher);
        }

        /// <summary>
        /// The message's popup replaces the summary; closing it shows the summary again.
        /// </summary>
        private static void ShowSystemMessageDetail(SystemMessage message)
        {
            ServiceLocator.Default.GetInstance<ISystemMessageGuiService>().Show(message, true);
        }

        private void OnSystemMessageServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "SystemMessages")
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnSystemMessageServicePropertyChanged(sender, e));
                return;
            }

            if (_isShown)
            {
                UpdateSystemMessages();
            }
        }
    }
}
