using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model of the context that shows the PopupUnblock view: the reason and date of the block,
    /// and the question whether to unblock. Its callers (the login view after the block password, the
    /// left fly-in for a user logged in on the blocked balance) have checked who may unblock.
    /// </summary>
    public class PopupUnblockViewModel : NavigatableViewModel
    {
        private static readonly ITypeDescriptor<PopupUnblockViewModel> TypeDescriptor;

        private string _reasonMessage;

        static PopupUnblockViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PopupUnblockViewModel>();
            TypeDescriptor.MapProperty("ReasonMessage", vm => vm.ReasonMessage);
            TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
        }

        public PopupUnblockViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            CancelCommand = new RelayCommand(LeaveContext);
        }

        public string ReasonMessage
        {
            get { return _reasonMessage; }
            private set
            {
                if (_reasonMessage != value)
                {
                    _reasonMessage = value;
                    OnPropertyChanged("ReasonMessage");
                }
            }
        }

        public ICommand ConfirmCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The reason texts are named after the block states, e.g. {PopupUnblockViewReasonBlockedManually}.
            IDaVinciApplication application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            ReasonMessage = LocalizationHelper.Translate("{PopupUnblockViewReasonMessage}",
                application.BlockDate.HasValue ? application.BlockDate.Value.ToDateTimeString() : string.Empty,
                LocalizationHelper.Translate("{PopupUnblockViewReason" + application.BlockState + "}"));
            ShowView(ViewKeys.PopupUnblock, navigationTicket);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
        }

        private void HandleConfirmCommand()
        {
            LeaveContext();
            // The application removes the block message and stores the state.
            ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState = BlockState.Unblocked;
        }
    }
}
