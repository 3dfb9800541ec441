/*
 * Holds the state behind a LabX message screen: a window id plus two child view models, one for
 * the user message and one for the bottom buttons. OnEnterContext creates the children when
 * missing, Update copies a ShowMessageScreenRequest into them and stores its window id, and Show
 * displays the views. OnLeaveContext hides the views and disposes the children, so the next entry
 * builds new ones. Button input comes back from the button area through HandleInputData, which
 * tags it with the stored window id, and CreateReply reports that same id.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.Gui
    {
    public class LabXMessageViewModel :
        NavigatableViewModel,
        ILabXWindowViewModel<ShowMessageScreenRequest>
        {

        #region Fields

        /// <summary>
        /// Shared by all instances; the static constructor registers both child view model
        /// properties on it before any instance is built.
        /// </summary>
        private static readonly ITypeDescriptor<LabXMessageViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXMessageViewModel>();

        private bool _disposed;
        private readonly string _messageScrollAreaName;
        private IScreenInfoService _screenInfoService;
        private LabXWorkactionAreaViewModel _workactionAreaViewModel;
        private LabXUserMessageViewModel _userMessageViewModel;

        #endregion

        #region Constructor / Destructor

        static LabXMessageViewModel()
            {
            TypeDescriptor.MapProperty(nameof(WorkactionAreaViewModel), (LabXMessageViewModel model) => model.WorkactionAreaViewModel);
            TypeDescriptor.MapProperty(nameof(UserMessageViewModel), (LabXMessageViewModel model) => model.UserMessageViewModel);
            }

        public LabXMessageViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
            {
            // Default scroll area name; the input subclass supplies its own through the other
            // constructor.
            _messageScrollAreaName = "LabXMessageScrollArea";

            // Resolved once per instance and handed to each button area created in OnEnterContext;
            // cleared on Dispose.
            _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
            }

        public LabXMessageViewModel(IContext context, INavigationRoot navigationRoot, string scrollAreaName)
            : base(TypeDescriptor, context, navigationRoot)
            {
            _messageScrollAreaName = scrollAreaName;

            _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
            }

        #endregion

        #region ILabXWindowViewModel<ShowMessageScreenRequest> Member

        public ILabXInputNotifier InputNotifier { get; set; }

        public LabXWorkactionAreaViewModel WorkactionAreaViewModel
            {
            get { return _workactionAreaViewModel; }
            set
                {
                // Notifies only when the reference actually changes, so assigning null to an
                // already null property raises nothing.
                if (_workactionAreaViewModel != value)
                    {
                    _workactionAreaViewModel = value;
                    OnPropertyChanged(nameof(WorkactionAreaViewModel));
                    }
                }
            }

        public LabXUserMessageViewModel UserMessageViewModel
            {
            get { return _userMessageViewModel; }
            set
                {
                if (_userMessageViewModel != value)
                    {
                    _userMessageViewModel = value;
                    OnPropertyChanged(nameof(UserMessageViewModel));
                    }
                }
            }

        /// <summary>
        /// Set by Update and read by HandleInputData and CreateReply; it stays null until the first
        /// Update.
        /// </summary>
        protected string WindowId { get; set; }

        #endregion

        #region NavigatableViewModel Member

        /// <summary>
        /// Creates children only when missing. OnLeaveContext disposes and nulls them, so each
        /// entry gets fresh instances. Update must come after this, because it dereferences both
        /// children.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
            {
            if (WorkactionAreaViewModel == null)
                {
                WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(_screenInfoService, ScreenKind.FullScreen, HandleInputData);
                }

            if (UserMessageViewModel == null)
                {
                UserMessageViewModel = new LabXUserMessageViewModel(_messageScrollAreaName);
                }
            }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
            {
            // Leaving after Dispose throws instead of hiding views of a released object.
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            // Hides the same view keys that Show displayed, choosing by whether this is the input
            // subclass.
            if (this is LabXInputMessageViewModel)
                {
                HideView(ViewKeys.LabXUserMessageInInputScreen);
                HideView(ViewKeys.LabXInputMessage);
                }
            else
                {
                HideView(ViewKeys.LabXUserMessageInMessageScreen);
                HideView(ViewKeys.LabXMessage);
                }

            ReleaseResources();
            }

        #endregion

        #region ILabXWindowViewModel<ShowMessageScreenRequest> Member

        public virtual void Update(ShowMessageScreenRequest message)
            {
            WindowId = message.WindowId;

            // Absent parts of the request leave the current content as it is; a request with
            // buttons but no message updates only the buttons.
            message.Message.WhenNotNull((LabXUserMessage msg) =>
                {
                UserMessageViewModel.Update(msg);
                });

            message.Context.BottomButtons.WhenNotNull((LabXStyledButton[] buttons) =>
                {
                WorkactionAreaViewModel.Update(buttons);
                // Raised here because updating the buttons in place keeps the same reference, so
                // the property setter would not notify.
                OnPropertyChanged(nameof(WorkactionAreaViewModel));
                });
            }

        public virtual void Show(NavigationTicket navigationTicket)
            {
            ShowView(ViewKeys.LabXMessage, navigationTicket);
            ShowView(ViewKeys.LabXUserMessageInMessageScreen, NavigationTicket.EmptyTicket);
            }

        public void Clear()
            {
            if (WorkactionAreaViewModel != null)
                {
                // Empties the button collection but keeps the button area itself; ReleaseResources
                // calls this before disposing it.
                WorkactionAreaViewModel.Buttons.Clear(true);
                }
            }

        public ShowLabXWindowReply CreateReply()
            {
            return new ShowLabXWindowReply
                {
                PreviousWindowId = WindowId
                };
            }

        #endregion

        #region Protected Methods

        protected virtual bool HandleInputData(LabXElementInputData inputData)
            {
            // Wraps the input in a notification carrying the stored WindowId and returns the
            // notifier's result; InputNotifier must be set before any button input arrives.
            return InputNotifier.SendInputNotification(inputData.CreateInputNotification(WindowId), false);
            }

        protected override void Dispose(bool disposing)
            {
            // The _disposed flag makes repeated Dispose calls release resources once, while the
            // base Dispose still runs on every call.
            if (disposing)
                {
                if (!_disposed)
                    {
                    ReleaseResources();
                    _screenInfoService = null;
                    _disposed = true;
                    }
                }

            base.Dispose(disposing);
            }
        #endregion

        #region Private Methods

        private void ReleaseResources()
            {
            // Clears the buttons first, then detaches each child from its property (raising
            // change) before disposing it, so the property never returns a disposed instance.
            Clear();

            if (WorkactionAreaViewModel != null)
                {
                LabXWorkactionAreaViewModel temp = WorkactionAreaViewModel;
                WorkactionAreaViewModel = null;
                temp.Dispose();
                }

            if (UserMessageViewModel != null)
                {
                LabXUserMessageViewModel temp = UserMessageViewModel;
                UserMessageViewModel = null;
                temp.Dispose();
                }
            }
        #endregion
        }
    }
