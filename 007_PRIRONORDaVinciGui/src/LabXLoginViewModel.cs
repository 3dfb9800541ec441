/*
 * Backs the LabX login screen: Update fills the window id, user list, password prompt and message
 * from a ShowLoginScreenRequest, and Show displays both the login and login-core views.
 * LoginCommand sends the entered user name and password through InputNotifier and shows a warning
 * box when the send fails. ModeCommand asks for confirmation to switch to standalone mode and
 * tells LabX about it while in a LabX state. It then sets the application to Ready, keeping a busy
 * indicator up until the state change is reported.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Linq;

    using log4net;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;

    public class LabXLoginViewModel : LoginViewModelBase, ILabXWindowViewModel<ShowLoginScreenRequest>
    {
        #region Constants and Fields

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXLoginViewModel));

        private static readonly ITypeDescriptor<LabXLoginViewModel> TypeDescriptor;

        private readonly IDaVinciApplication _daVinciApplication;

        private readonly IBusyIndicatorService _busyIndicatorService;

        private readonly ISyncWorker _guiWorker;

        private bool _disposed;

        private bool _modeSelectionVisible;

        private bool _modeSelectionEnabled;

        private string _windowId;

        #endregion

        #region Constructors and Destructors

        static LabXLoginViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXLoginViewModel>();
            // The base login mappings are registered first, then the properties added by this
            // class.
            MapProperties(TypeDescriptor);

            TypeDescriptor.MapProperty("ModeCommand", model => model.ModeCommand);
            TypeDescriptor.MapProperty("LoginCommand", model => model.LoginCommand);

            TypeDescriptor.MapProperty("ModeSelectionVisible", model => model.ModeSelectionVisible);
            TypeDescriptor.MapProperty("ModeSelectionEnabled", model => model.ModeSelectionEnabled);
        }

        public LabXLoginViewModel(IContext context, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService)
            : base(TypeDescriptor, context, navigationRoot, messageBoxGuiService)
        {
            _daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            // Used to hide the busy indicator on the GUI thread, whichever thread raises
            // OperationStateChanged.
            _guiWorker = ServiceLocator.Default.GetInstance<ISyncWorker>("GuiWorker");

            ModeCommand = new RelayCommand(HandleModeCommand);
            LoginCommand = new RelayCommand(HandleLoginCommand);
        }

        #endregion

        #region Public Properties

        public ICommand ModeCommand { get; private set; }

        public ICommand LoginCommand { get; private set; }

        public bool ModeSelectionVisible
        {
            get
            {
                return _modeSelectionVisible;
            }

            private set
            {
                if (value != _modeSelectionVisible)
                {
                    _modeSelectionVisible = value;
                    OnPropertyChanged("ModeSelectionVisible");
                }
            }
        }

        public bool ModeSelectionEnabled
        {
            get
            {
                return _modeSelectionEnabled;
            }

            private set
            {
                if (value != _modeSelectionEnabled)
                {
                    _modeSelectionEnabled = value;
                    OnPropertyChanged("ModeSelectionEnabled");
                }
            }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_disposed == false)
                {
                    // Only records the flag; nothing of this class is released here before
                    // base.Dispose.
                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        private void HandleModeCommand()
        {
            this.ShowExtraSmallLabXMessageBox(
                LocalizationHelper.Translate("{LabXLoginViewSwitchToStandaloneModeMessageBoxTitle}"),
                "login_mode_titlebar_re",
                Workaction.Yes,
                new[] { Workaction.No },
                LocalizationHelper.Translate("{LabXLoginViewSwitchToStandaloneModeMessageBoxMessage}"),
                action =>
                {
                    // Any answer other than Yes leaves the mode unchanged.
                    if (action != Workaction.Yes)
                    {
                        return;
                    }

                    if (_daVinciApplication.OperationState.IsLabXState())
                    {
                        var labXGuiNotifier = ServiceLocator.Default.GetInstance<ILabXGuiNotifier>();
                        // A failed notification is only logged; the switch to standalone goes
                        // ahead anyway.
                        if (!labXGuiNotifier.SendLoginScreenNotification(_windowId, LogOnButton.Offline, null, null))
                        {
                            Logger.Warn("Unable to notify LabX about switching to standalone.");
                        }
                    }

                    BusyIndicatorShownCallback busyIndicatorShownCallback = busyIndicatorId =>
                    {
                        // Declared as null first so the delegate can refer to itself and
                        // unsubscribe, which makes it a one-shot handler.
                        EventHandler<OperationStateChangedEventArgs> handler = null;
                        handler =
                            delegate(object sender, OperationStateChangedEventArgs args)
                            {
                                _daVinciApplication.OperationStateChanged -= handler;

                                _guiWorker.DoTask(() => _busyIndicatorService.Hide(busyIndicatorId));
                            };
                        // Subscribing before the state is set ensures that a change event raised
                        // during the assignment itself is not missed.
                        _daVinciApplication.OperationStateChanged += handler;

                        _daVinciApplication.OperationState = OperationState.Ready;
                    };

                    // The operation state is changed only once the indicator is shown, and the
                    // indicator is hidden on the first state change reported afterwards.
                    _busyIndicatorService.ShowAndApplyInitialDelay(busyIndicatorShownCallback);
                });
        }

        #endregion

        #region ILabXWindowViewModel

        public ILabXInputNotifier InputNotifier { get; set; }

        public ShowLabXWindowReply CreateReply()
        {
            // The reply carries only the window id; no fly-in state is reported.
            return
                new ShowLabXWindowReply
                {
                    PreviousWindowId = _windowId
                };
        }

        public void Clear()
        {
        }

        public void Update(ShowLoginScreenRequest message)
        {
            _windowId = message.WindowId;

            // Mode selection is shown only when LabX mode is enabled in the system settings, and
            // it can be used at any time except during a session.
            ModeSelectionVisible = SystemSettings.Communication.LabXModeEnabled;
            ModeSelectionEnabled = _daVinciApplication.OperationState != OperationState.Session;

            // The password is cleared on every update, so an earlier entry never carries over.
            Password = string.Empty;

            // With a null user list, the current users and UserListVisible stay as they were; an
            // empty list hides the user list.
            message.UserList.WhenNotNull(
                list =>
                {
                    SynchronizeUsers(list);
                    UserListVisible = list.Any();
                });

            IsPasswordNeeded = message.IsPasswordNeeded;
            // The user name is reset before the selection is applied, so SetSelectedUser starts
            // from a blank name.
            UserName = null;
            SetSelectedUser(message.SelectedUserIndex);

            Message = message.Text;
        }

        public void Show(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.LabXLogin, navigationTicket);
            ShowView(ViewKeys.LabXLoginCore, navigationTicket);
        }

        #endregion

        #region Methods

        private void HandleLoginCommand()
        {
            // A false result from the notifier leads to a warning box whose title and text are
            // both the translated connecting status.
            if (!InputNotifier.SendLoginScreenNotification(_windowId, LogOnButton.LogOn, UserName, Password))
            {
                MessageBoxGuiService.ShowExtraSmallMessageBox(
                    LocalizationHelper.Translate("{LabXConnectingStatus}"), 
                    MessageBoxIcon.Warning, 
                    null, 
                    new[] { Workaction.Close }, 
                    LocalizationHelper.Translate("{LabXConnectingStatus}"));
            }
        }

        #endregion
    }
}
