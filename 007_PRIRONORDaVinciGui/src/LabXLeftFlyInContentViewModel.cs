/*
 * Drives the left fly-in panel of a LabX window. Update checks an UpdateLeftFlyInScreenRequest and
 * spreads its buttons over two column lists and a bottom button. Fly-in state is kept in step with
 * the fly-in GUI service both ways: service changes arrive through
 * FlyInGuiServiceOnPropertyChanged, move to the GUI thread if needed, and UpdateFlyIn turns them
 * into the ViewState string, while a ViewState written by the view is parsed back into a
 * FlyInState and sent to the service. OnEnterContext shows the view and syncs the state,
 * OnLeaveContext clears the button lists and hides it, and CreateReply reports the window id and
 * current fly-in state. Button presses go to HandleInputData, which forwards them through
 * InputNotifier, so that must be assigned before any input.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using Midl = PRIRONOR.DaVinci.LabXContracts.Midl;

    public class LabXLeftFlyInContentViewModel : FlyInViewModelBase, ILabXWindowViewModel<UpdateLeftFlyInScreenRequest>
    {
        #region Constants and Fields

        /// <summary>
        /// Upper limit on request buttons. Update throws ArgumentException above it, so column 1
        /// never holds more than six, and on an XSR terminal each column holds at most three.
        /// </summary>
        public const int MaxButtonCount = 6;

        /// <summary>
        /// These three strings match the names of FlyInState.Hidden, Intermediate and Shown,
        /// because the ViewState setter parses them by comparing with the enum's ToString().
        /// </summary>
        private const string HiddenState = "Hidden";

        private const string IntermediateState = "Intermediate";

        private const string ShownState = "Shown";

        /// <summary>
        /// Filled once in the static constructor; the names mapped there are the ones the view
        /// binds to.
        /// </summary>
        private static readonly ITypeDescriptor<LabXLeftFlyInContentViewModel> TypeDescriptor;

        /// <summary>
        /// Read only by CreateReply; every other member goes through the base class's
        /// FlyInGuiService property instead.
        /// </summary>
        private readonly IFlyInGuiService _flyInGuiService;

        private readonly ObservableCollection<LabXButtonViewModel> _column1ButtonList;

        private readonly ObservableCollection<LabXButtonViewModel> _column2ButtonList;

        /// <summary>
        /// Set by Dispose. Once set, OnEnterContext and OnLeaveContext throw, and property-change
        /// notifications from the service are ignored.
        /// </summary>
        private bool _disposed;

        private string _title;

        private bool _isBottomButtonVisible;

        /// <summary>
        /// Stored by Update and attached to every input notification and to CreateReply's
        /// PreviousWindowId.
        /// </summary>
        private string _windowId;

        private string _viewState;

        #endregion

        #region Constructors and Destructors

        static LabXLeftFlyInContentViewModel()
        {
            // ViewState is the only property mapped with a setter, so it is the one value the view
            // can write back; every other mapping here is read-only.
            TypeDescriptor = GetTypeDescriptor<LabXLeftFlyInContentViewModel>();

            // States
            TypeDescriptor.MapProperty(
                "ViewState",
                vm => vm.ViewState,
                (LabXLeftFlyInContentViewModel vm, string value) => vm.ViewState = value);

            // Text
            TypeDescriptor.MapProperty("Title", model => model.Title);

            // Buttons
            TypeDescriptor.MapProperty("Column1ButtonList", model => model.Column1ButtonList);
            TypeDescriptor.MapProperty("Column2ButtonList", model => model.Column2ButtonList);
            TypeDescriptor.MapProperty("BottomButtonViewModel", model => model.BottomButtonViewModel);

            // Commands
            TypeDescriptor.MapProperty("CloseFlyInCommand", vm => vm.CloseFlyInCommand);
        }

        public LabXLeftFlyInContentViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();

            _column1ButtonList = new ObservableCollection<LabXButtonViewModel>();
            _column2ButtonList = new ObservableCollection<LabXButtonViewModel>();

            // The bottom button has a fixed index 0 and its own group, and lives as long as the
            // view model; Update only refreshes it.
            BottomButtonViewModel = new LabXButtonViewModel(0, ButtonGroup.IsBottomButton);

            // Closing writes Hidden to the service directly instead of going through ViewState, so
            // ViewState follows only when the service reports the change back.
            CloseFlyInCommand = new RelayCommand(() => FlyInGuiService.LeftFlyInState = FlyInState.Hidden);
        }

        #endregion

        #region Public Properties

        public ICommand CloseFlyInCommand { get; private set; }

        public ILabXInputNotifier InputNotifier { get; set; }

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (value != _title)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        public bool IsBottomButtonVisible
        {
            get
            {
                return _isBottomButtonVisible;
            }

            set
            {
                if (value != _isBottomButtonVisible)
                {
                    _isBottomButtonVisible = value;
                    OnPropertyChanged("IsBottomButtonVisible");
                }
            }
        }

        public ObservableCollection<LabXButtonViewModel> Column1ButtonList
        {
            get
            {
                return _column1ButtonList;
            }
        }

        public ObservableCollection<LabXButtonViewModel> Column2ButtonList
        {
            get
            {
                return _column2ButtonList;
            }
        }

        public LabXButtonViewModel BottomButtonViewModel { get; private set; }

        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "InState")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string InitialFlyInState
        {
            get
            {
                // The panel always starts in the hidden visual state; the real state is applied
                // later by UpdateFlyIn.
                return HiddenState;
            }
        }

        public string ViewState
        {
            get
            {
                return _viewState;
            }

            set
            {
                // The equality guard stops a round trip: when UpdateFlyIn sets the same value
                // again, it neither raises a change nor writes to the service.
                if (_viewState == value)
                {
                    return;
                }

                _viewState = value;
                OnPropertyChanged("ViewState");

                // The text is parsed back to the enum by name; for example "Shown" gives
                // FlyInState.Shown. Any other string, including null or the name of Intermediate2,
                // throws, but only after the field and the change notification have already been
                // updated.
                if (FlyInGuiService != null)
                {
                    FlyInState viewState;
                    if (value == FlyInState.Hidden.ToString())
                    {
                        viewState = FlyInState.Hidden;
                    }
                    else if (value == FlyInState.Intermediate.ToString())
                    {
                        viewState = FlyInState.Intermediate;
                    }
                    else if (value == FlyInState.Shown.ToString())
                    {
                        viewState = FlyInState.Shown;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("value", "ViewState has to be a FlyInState");
                    }

                    FlyInGuiService.LeftFlyInState = viewState;
                }
            }
        }

        #endregion

        #region Public Methods

        public void Update(UpdateLeftFlyInScreenRequest message)
        {
            // WindowId must be non-empty. It and the title are stored before the button checks, so
            // a request rejected below still changes both.
            ParameterHelper.ThrowIfNull(message, "message");

            _windowId = ParameterHelper.ThrowIfNullOrEmpty(message.WindowId, "windowId");
            Title = message.Title;

            // Without a button list, the columns and the bottom button stay as they were; only the
            // window id and title change.
            if (message.ButtonList == null)
            {
                return;
            }

            // The type must be exactly LabXButton, so a subclass is rejected too.
            if (message.ButtonList.Any(x => typeof(LabXButton) != x.GetType()))
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Expecting only buttons of type {0} in ButtonList.",
                        typeof(LabXButton)),
                    "message");
            }

            if (message.ButtonList.Length > MaxButtonCount)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "Expecting max {0} buttons in ButtonList.",
                        MaxButtonCount),
                    "message");
            }

            var screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
            // Each item keeps its position in the request, so after the column split a button
            // still reports its original index.
            var items = message.ButtonList.Select((x, i) => new ArrangeItem(x, i, HandleInputData)).ToArray();

            // XSR terminals alternate buttons over two columns: with five buttons, indices 0, 2
            // and 4 go to column 1, and 1 and 3 go to column 2. Other terminals put every button
            // in column 1 and empty column 2.
            if (screenInfoService.IsXsrTerminal)
            {
                UpdateButtonViewModels(
                    Column1ButtonList,
                    items.Where((x, i) => (i % 2) == 0).ToArray());

                UpdateButtonViewModels(
                    Column2ButtonList,
                    items.Where((x, i) => (i % 2) == 1).ToArray());
            }
            else
            {
                UpdateButtonViewModels(
                    Column1ButtonList,
                    items);

                UpdateButtonViewModels(
                    Column2ButtonList,
                    new ArrangeItem[0]);
            }

            // A missing bottom button is treated as a button in the Reset state, which refreshes
            // the view model and hides it.
            var bottomButton = message.BottomButton ?? new LabXButton { State = ButtonState.Reset };

            BottomButtonViewModel.Update(
                bottomButton,
                HandleInputData,
                null);

            // Only Activated and Shown make the bottom button visible; Reset and every other state
            // hide it.
            IsBottomButtonVisible = (bottomButton.State == ButtonState.Activated) ||
                                    (bottomButton.State == ButtonState.Shown);
        }

        public void Show(NavigationTicket navigationTicket)
        {
        }

        public void Clear()
        {
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            // The base handler has already run by this point, so it is still called on a disposed
            // instance before the exception.
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            ShowView(ViewKeys.LabXLeftFlyIn, navigationTicket);

            // Brings ViewState and IsLocked in line with the service on entry, rather than waiting
            // for its next change notification.
            UpdateFlyIn();
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            base.OnLeaveContext(navigationTicket);

            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The button lists are cleared before the view is hidden; the next Update rebuilds
            // them from empty.
            ReleaseResources();

            HideView(ViewKeys.LabXLeftFlyIn, navigationTicket);
        }

        public ShowLabXWindowReply CreateReply()
        {
            var reply = new ShowLabXWindowReply { PreviousWindowId = _windowId, PreviousFlyInHandle = FlyInHandle.Left };
            // Intermediate2 is reported as Intermediate. Anything that is neither intermediate nor
            // Shown is reported as Hidden.
            FlyInState irFlyInState = _flyInGuiService.LeftFlyInState;
            if ((irFlyInState == FlyInState.Intermediate) || (irFlyInState == FlyInState.Intermediate2))
            {
                reply.PreviousFlyInState = Midl.FlyInState.Intermediate;
            }
            else if (irFlyInState == FlyInState.Shown)
            {
                reply.PreviousFlyInState = Midl.FlyInState.Shown;
            }
            else
            {
                reply.PreviousFlyInState = Midl.FlyInState.Hidden;
            }

            return reply;
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // The cleanup runs once and only on explicit disposal; base.Dispose is called in every
            // case.
            if (disposing)
            {
                if (_disposed == false)
                {
                    ReleaseResources();

                    _column1ButtonList.Dispose();
                    _column2ButtonList.Dispose();

                    BottomButtonViewModel.Dispose();

                    _disposed = true;
                }
            }

            base.Dispose(disposing);
        }

        protected override void FlyInGuiServiceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.FlyInGuiServiceOnPropertyChanged(sender, args);

            if (_disposed)
            {
                return;
            }

            // A null or empty property name means all properties changed, so it also triggers a
            // refresh.
            if ((args.PropertyName == "LeftFlyInState") || (args.PropertyName == "IsLeftFlyInLocked") || string.IsNullOrEmpty(args.PropertyName))
            {
                if (GuiWorker.CheckAccess())
                {
                    UpdateFlyIn();
                }
                else
                {
                    // Off the GUI thread, the whole handler, base call included, is queued onto
                    // the GUI worker and runs again there, where CheckAccess then succeeds.
                    GuiWorker.DoTask(() => FlyInGuiServiceOnPropertyChanged(sender, args));
                }
            }
        }

        protected override void UpdateFlyIn()
        {
            // Returns quietly when there is no service; otherwise IsLocked and ViewState are both
            // taken from it.
            if (FlyInGuiService == null)
            {
                return;
            }

            IsLocked = FlyInGuiService.IsLeftFlyInLocked;

            switch (FlyInGuiService.LeftFlyInState)
            {
                case FlyInState.Hidden:
                    ViewState = HiddenState;
                    break;
                case FlyInState.Intermediate:
                    ViewState = IntermediateState;
                    break;
                case FlyInState.Shown:
                    ViewState = ShownState;
                    break;
                // Any state other than the three handled above, such as Intermediate2, throws
                // here, even though CreateReply accepts it.
                default:
                    throw new System.InvalidOperationException(string.Empty + "Unexpected left fly-in target state: " + FlyInGuiService.LeftFlyInState);
            }
        }

        protected override void ReleaseResources()
        {
            base.ReleaseResources();

            _column1ButtonList.Clear(true);
            _column2ButtonList.Clear(true);
        }

        private bool HandleInputData(LabXElementInputData inputData)
        {
            // The current window id is attached to each notification, and the notifier's result is
            // returned to the button that raised the input.
            return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
        }

        private void UpdateButtonViewModels(IList<LabXButtonViewModel> viewModels, ArrangeItem[] items)
        {
            // This loop runs at most once and works as an if: an empty item array clears the list
            // in one step.
            while (items.Length == 0)
            {
                viewModels.Clear();
                break;
            }

            // Existing view models are reused. Surplus ones are removed from the end, and missing
            // ones are added with their list position as a provisional index, so the list ends the
            // same length as items.
            while (viewModels.Count > items.Length)
            {
                viewModels.RemoveAt(viewModels.Count - 1);
            }

            while (viewModels.Count < items.Length)
            {
                viewModels.Add(new LabXButtonViewModel(viewModels.Count, ButtonGroup.IsInColumn));
            }

            for (var i = 0; i < viewModels.Count; i++)
            {
                var buttonViewModel = viewModels[i];
                var item = items[i];

                buttonViewModel.Update(item.Request, HandleInputData, null);
                // The index is then overwritten with the request position; for example, on an XSR
                // terminal the first button of column 2 gets 1, not 0.
                buttonViewModel.Index = item.ButtonIndex;
                buttonViewModel.InputHandler = item.InputHandler;
            }
        }

        /// <summary>
        /// Pairs a button request with its position in the request and with the input handler; a
        /// null request is refused by ThrowIfNull.
        /// </summary>
        private class ArrangeItem
        {
            public ArrangeItem(LabXButton request, int buttonIndex, LabXElementInputHandler inputHandler)
            {
                Request = ParameterHelper.ThrowIfNull(request, "request");
                ButtonIndex = buttonIndex;
                InputHandler = inputHandler;
            }

            public LabXButton Request { get; private set; }

            public int ButtonIndex { get; private set; }

            public LabXElementInputHandler InputHandler { get; private set; }
        }

        #endregion
    }
}
