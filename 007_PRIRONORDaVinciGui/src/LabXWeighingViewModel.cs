/*
 * Drives a weighing screen whose content comes from LabX messages. The constructor resolves
 * services and builds the SmartTrac view model and the commands. OnEnterContext creates any
 * missing child view models, activates them and subscribes to DisplayAndInfoUnitSet, and
 * OnLeaveContext undoes this through ReleaseResources. The Update overloads apply incoming
 * messages, and CreateReply returns the stored window id. The screen-request and user-message
 * updates use WorkactionAreaViewModel and UserMessageViewModel, which exist only between entering
 * and leaving a context, so those calls belong in that window.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view model of the LabX weighing screen.
    /// </summary>
    public class LabXWeighingViewModel :
        NavigatableViewModel,
        ILabXWeighingViewModel
    {
        /// <summary>
        /// Fixed value passed to every SmartTrac view model as its tolerance section percentage.
        /// </summary>
        private const int SmartTracToleranceSectionPercentage = 44;

        /// <summary>
        /// The constructor picks one of these two widths from the terminal type.
        /// </summary>
        private const int SmartTracWidthXpr = 800;
        private const int SmartTracWidthXsr = 480;

        /// <summary>
        /// Shared by all instances; the static constructor fills it with property-name-to-getter
        /// mappings, and the base class receives it in the constructor.
        /// </summary>
        private static readonly ITypeDescriptor<LabXWeighingViewModel> TypeDescriptor = GetTypeDescriptor<LabXWeighingViewModel>();

        /// <summary>
        /// Subscribed to in OnEnterContext, unsubscribed in ReleaseResources, read by the display
        /// weight command, and set to null in Dispose.
        /// </summary>
        private ILabXIntegrationService _labXIntegrationService;

        /// <summary>
        /// These services are resolved once in the constructor, handed to the child view models on
        /// each context entry, and set to null in Dispose.
        /// </summary>
        private IScreenInfoService _screenInfoService;
        private IGuiWeightStream _guiWeightStream;
        private ILoadcellSettings _loadcellSettings;
        private IQualityStateService _qualityStateService;
        private ILoadcell _loadcell;
        private IDaVinciWeighingService _weighingService;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private IWorker _guiWorker;

        /// <summary>
        /// These four child view models are created in OnEnterContext and disposed and set to null
        /// in ReleaseResources, so they are null outside a navigation context.
        /// </summary>
        private LabXUserMessageViewModel _userMessageViewModel;
        private LabXWorkactionAreaViewModel _workactionAreaViewModel;
        private WeighingViewModel _weighingViewModel;
        private ToleranceProfileIndicatorViewModel _toleranceProfileIndicatorViewModel;
        /// <summary>
        /// Set only by Dispose; OnEnterContext and OnLeaveContext then throw, while
        /// ExecuteOnUiThread silently skips its action.
        /// </summary>
        private bool _disposed;
        private string _instruction;
        private string _instructionComment;
        /// <summary>
        /// Id of the window from the last screen request, used both in the reply and in every input
        /// notification.
        /// </summary>
        private string _windowId;
        /// <summary>
        /// True only after Update received non-null instruction lines; Clear resets it.
        /// </summary>
        private bool _isVialPlacementEnabled;

        /// <summary>
        /// Initializes static members of the <see cref="LabXWeighingViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LabXWeighingViewModel()
        {
            // Register all model properties that are mapped
            TypeDescriptor.MapProperty("WeighingViewModel", model => model.WeighingViewModel);
            TypeDescriptor.MapProperty("ToleranceProfileIndicatorViewModel", model => model.ToleranceProfileIndicatorViewModel);
            TypeDescriptor.MapProperty("SmartTracViewModel", model => model.SmartTracViewModel);
            TypeDescriptor.MapProperty("UserMessageViewModel", model => model.UserMessageViewModel);
            TypeDescriptor.MapProperty("WorkactionAreaViewModel", model => model.WorkactionAreaViewModel);
            TypeDescriptor.MapProperty("Instruction", model => model.Instruction);
            TypeDescriptor.MapProperty("InstructionComment", model => model.InstructionComment);
            TypeDescriptor.MapProperty("IsInfoAreaVisible", model => model.IsInfoAreaVisible);
            TypeDescriptor.MapProperty("IsInfoAreaBorderVisible", model => model.IsInfoAreaBorderVisible);
            TypeDescriptor.MapProperty("ShowInstructionCommand", model => model.ShowInstructionCommand);
            TypeDescriptor.MapProperty("ShowWeightStatusCommand", vm => vm.ShowWeightStatusCommand);
            TypeDescriptor.MapProperty("VialPlacedCommand", vm => vm.VialPlacedCommand);
            TypeDescriptor.MapProperty("DisplayWeightCommand", vm => vm.DisplayWeightCommand);
            TypeDescriptor.MapProperty("IsVialPlacementEnabled", vm => vm.IsVialPlacementEnabled);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXWeighingViewModel"/> class.
        /// </summary>
        /// <param name="context">The navigation context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="labXIntegrationService">The LabX integration service.</param>
        public LabXWeighingViewModel(IContext context, INavigationRoot navigationRoot, ILabXIntegrationService labXIntegrationService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Enter, leave and the display weight command all use this service.
            _labXIntegrationService = labXIntegrationService.ThrowIfNull("labXIntegrationService");

            // HandleShowInstructionCommand takes the command parameter, while the other three
            // handlers are parameterless.
            ShowInstructionCommand = new RelayCommand(HandleShowInstructionCommand);
            ShowWeightStatusCommand = new RelayCommand(HandleShowWeightStatusCommand);
            VialPlacedCommand = new RelayCommand(HandleVialPlacedCommand);
            DisplayWeightCommand = new RelayCommand(HandleDisplayWeightCommand);

            // Resolved once here rather than on each context entry, so repeated enter and leave
            // cycles reuse the same service instances; the GUI worker is looked up by its key.
            _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
            _guiWeightStream = ServiceLocator.Default.GetInstance<IGuiWeightStream>();
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            _qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            _weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

            // The factory is invoked once below, so the SmartTrac view model gets its own
            // calculator instance.
            var weighingInCalculator = ServiceLocator.Default.GetInstance<Factory<IWeighingInCalculator>>();

            // Unlike the other child view models, SmartTrac is created and activated here. It
            // therefore survives enter and leave cycles and is deactivated only in Dispose.
            SmartTracViewModel = new SmartTracViewModel(
                _guiWeightStream,
                _guiWorker,
                SmartTracToleranceSectionPercentage,
                weighingInCalculator.Invoke());

            // An XSR terminal gets 480, any other terminal 800.
            SmartTracViewModel.SmartTracWidth = TypeDataSettings.IsXsrTerminal ? SmartTracWidthXsr : SmartTracWidthXpr;
            SmartTracViewModel.Activate();

            // Holds the latest weighing-in configuration from Update(IWeighingInConfiguration) and
            // is disposed in Dispose.
            LabXSmartTracableVm = new LabXSmartTracableViewModel();
        }

        /// <summary>
        /// Gets or sets the input notifier.
        /// </summary>
        public ILabXInputNotifier InputNotifier { get; set; }

        /// <summary>
        /// Gets the workaction area view model.
        /// </summary>
        public LabXWorkactionAreaViewModel WorkactionAreaViewModel
        {
            get
            {
                return _workactionAreaViewModel;
            }

            private set
            {
                // Notifying only on a real change avoids redundant binding refreshes. When
                // ReleaseResources assigns null, the view is told before the old instance is
                // disposed.
                if (_workactionAreaViewModel != value)
                {
                    _workactionAreaViewModel = value;
                    OnPropertyChanged("WorkactionAreaViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the weighing view model.
        /// </summary>
        public WeighingViewModel WeighingViewModel
        {
            get
            {
                return _weighingViewModel;
            }

            private set
            {
                if (_weighingViewModel != value)
                {
                    _weighingViewModel = value;
                    OnPropertyChanged("WeighingViewModel");
                }
            }
        }

        /// <summary>
        /// Gets tolerance profile indication view model.
        /// </summary>
        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel
        {
            get
            {
                return _toleranceProfileIndicatorViewModel;
            }

            private set
            {
                if (_toleranceProfileIndicatorViewModel != value)
                {
                    _toleranceProfileIndicatorViewModel = value;
                    OnPropertyChanged("ToleranceProfileIndicatorViewModel");
                }
            }
        }

        /// <summary>
        /// Gets the smart trac view model.
        /// </summary>
        public SmartTracViewModel SmartTracViewModel { get; private set; }

        /// <summary>
        /// Gets the LabX smart tracable view model.
        /// </summary>
        public LabXSmartTracableViewModel LabXSmartTracableVm { get; private set; }

        /// <summary>
        /// Gets the user message view model.
        /// </summary>
        public LabXUserMessageViewModel UserMessageViewModel
        {
            get
            {
                return _userMessageViewModel;
            }

            private set
            {
                if (_userMessageViewModel != value)
                {
                    _userMessageViewModel = value;
                    OnPropertyChanged("UserMessageViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the instruction.
        /// </summary>
        public string Instruction
        {
            get { return _instruction; }
            set
            {
                // IsInfoAreaVisible and IsInfoAreaBorderVisible are computed from Instruction and
                // InstructionComment, so both are announced along with the text.
                if (_instruction != value)
                {
                    _instruction = value;
                    OnPropertyChanged("Instruction");
                    OnPropertyChanged("IsInfoAreaVisible");
                    OnPropertyChanged("IsInfoAreaBorderVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the comment of the instruction.
        /// </summary>
        public string InstructionComment
        {
            get { return _instructionComment; }
            set
            {
                if (_instructionComment != value)
                {
                    _instructionComment = value;
                    OnPropertyChanged("InstructionComment");
                    OnPropertyChanged("IsInfoAreaVisible");
                    OnPropertyChanged("IsInfoAreaBorderVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the vial placed action.
        /// </summary>
        public Action VialPlacedAction { get; set; }

        /// <summary>
        /// Gets a value indicating whether the info area should be visible.
        /// </summary>
        public bool IsInfoAreaVisible
        {
            // Example: Instruction null and InstructionComment "x" gives true; both null or empty
            // gives false.
            get { return !string.IsNullOrEmpty(Instruction) || !string.IsNullOrEmpty(InstructionComment); }
        }

        /// <summary>
        /// Gets a value indicating whether the info area border should be visible.
        /// </summary>
        public bool IsInfoAreaBorderVisible
        {
            // The && short-circuits, so WorkactionAreaViewModel is read only when there is info
            // text. With zero or one bottom button, the border stays hidden.
            get { return IsInfoAreaVisible && WorkactionAreaViewModel.Buttons.Count > 1; }
        }

        /// <summary>
        /// Gets a value indicating whether the vial placement is enabled.
        /// </summary>
        public bool IsVialPlacementEnabled
        {
            get { return _isVialPlacementEnabled; }
            // Changed only by Clear and by Update(InstructionLinesData).
            private set
            {
                if (_isVialPlacementEnabled != value)
                {
                    _isVialPlacementEnabled = value;
                    this.OnPropertyChanged("IsVialPlacementEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the show instruction command.
        /// </summary>
        public ICommand ShowInstructionCommand { get; private set; }

        /// <summary>
        /// Gets the show weight status command.
        /// </summary>
        public ICommand ShowWeightStatusCommand { get; private set; }

        /// <summary>
        /// Gets the vial placed command.
        /// </summary>
        public ICommand VialPlacedCommand { get; private set; }

        /// <summary>
        /// Gets the display weight command.
        /// </summary>
        public ICommand DisplayWeightCommand { get; private set; }

        /// <summary>
        /// Called when the view model enters the given navigation context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // A disposed instance has its services set to null, so re-entering is refused.
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Each child is created only when missing, so existing instances are kept, while
            // Activate and the event subscription below run on every entry.
            if (WorkactionAreaViewModel == null)
            {
                WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(_screenInfoService, ScreenKind.FullScreen, HandleInputData);
            }

            if (WeighingViewModel == null)
            {
                // The GWP icon status is passed as a factory delegate, so the weighing view model
                // decides when to create it from the quality state service and loadcell.
                WeighingViewModel = new WeighingViewModel(_guiWeightStream, _loadcellSettings, _weighingService, _weighingTaskApplicationFacade, () => new GwpIconStatus(_qualityStateService, _loadcell), _guiWorker, true);
            }

            if (ToleranceProfileIndicatorViewModel == null)
            {
                ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(_weighingService, _guiWorker);
            }

            if (UserMessageViewModel == null)
            {
                UserMessageViewModel = new LabXUserMessageViewModel("LabXWeighingViewUserMessageScrollArea");
            }

            // These activations pair with the Deactivate calls in ReleaseResources.
            WeighingViewModel.Activate();
            ToleranceProfileIndicatorViewModel.Activate();
            // The matching unsubscribe is in ReleaseResources.
            _labXIntegrationService.DisplayAndInfoUnitSet += this.OnDisplayAndInfoUnitSet;
        }

        /// <summary>
        /// Called when the view model leaves the given navigation context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Clears the texts and disposes the child view models, so the next entry builds fresh
            // ones.
            ReleaseResources();
        }

        /// <summary>
        /// Factory update.
        /// </summary>
        /// <param name="message">The message data.</param>
        public void Update(ShowWeighingScreenRequest message)
        {
            // Stored first so the reply and later input notifications refer to this window.
            _windowId = message.WindowId;
            // Set before UpdateBottomButtons because that method reads IsInfoAreaVisible to choose
            // the button layout and to drop a leading blank button.
            Instruction = message.Instruction;
            InstructionComment = message.Comment;

            UpdateBottomButtons(message);
            // The info lines are passed to the matching Update overload.
            this.Update(message.InfoLines);
        }

        /// <summary>
        /// Creates the reply.
        /// </summary>
        /// <returns>The show lab x window reply.</returns>
        public ShowLabXWindowReply CreateReply()
        {
            // PreviousWindowId is null until a screen request has been applied.
            return new ShowLabXWindowReply
            {
                PreviousWindowId = _windowId
            };
        }

        /// <summary>
        /// Clears the window.
        /// </summary>
        public void Clear()
        {
            // Goes through the setters, so bindings and the derived visibility properties are
            // notified.
            Instruction = null;
            InstructionComment = null;
            IsVialPlacementEnabled = false;
        }

        /// <summary>
        /// Factory update for SmartTrac.
        /// </summary>
        /// <param name="message">The incoming weighing configuration message.</param>
        public void Update(IWeighingInConfiguration message)
        {
            // The configuration is kept on the tracable view model and also pushed to SmartTrac so
            // it redraws.
            LabXSmartTracableVm.SmartTrac = message;
            SmartTracViewModel.UpdateModel(message);
        }

        /// <summary>
        /// Factory update for user messages.
        /// </summary>
        /// <param name="message">The message lines.</param>
        public void Update(string[] message)
        {
            // A null array leaves the current user message unchanged.
            if (message != null)
            {
                // Lines are joined with "\n" and trailing newlines are trimmed. ["a","b"] gives
                // "a\nb\n", then "a\nb". Because TrimEnd removes every trailing newline, ["a",""]
                // ends as "a". An empty array sends an empty message.
                var userMessage = new LabXUserMessage { Message = string.Empty };
                foreach (var messageLine in message)
                {
                    userMessage.Message += messageLine + "\n"; // new line representation for wpf
                }

                userMessage.Message = userMessage.Message.TrimEnd('\n');

                UserMessageViewModel.Update(userMessage);
            }
        }

        public void Update(InstructionLinesData message)
        {
            // A null message turns vial placement off but leaves the current instruction texts in
            // place.
            IsVialPlacementEnabled = message != null;

            if (message != null)
            {
                Instruction = message.Header;
                InstructionComment = message.Message;
            }
        }

        /// <summary>
        /// Shows the view of the LabX weighing view model.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void Show(NavigationTicket navigationTicket)
        {
            ShowView(ViewKeys.LabXWeighing, navigationTicket);
        }

        /// <summary>
        /// Callback given to the workaction area. It wraps the element input with the current
        /// window id and returns the notifier's result. InputNotifier must be assigned before any
        /// input arrives.
        /// </summary>
        private bool HandleInputData(LabXElementInputData inputData)
        {
            return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
        }

        private void UpdateBottomButtons(ShowWeighingScreenRequest message)
        {
            // Info text present gives the SmartTracArea layout; otherwise FullScreen is used.
            var buttons = message.Context.BottomButtons;
            var screenKind = IsInfoAreaVisible ? ScreenKind.SmartTracArea : ScreenKind.FullScreen;

            // Update buttons with a new layout
            WorkactionAreaViewModel.Update(buttons, screenKind);
            // Null when there are no buttons, which is why the check below goes through
            // WhenNotNull.
            var button = WorkactionAreaViewModel.Buttons.FirstOrDefault();

            // remove first blank button if visible
            if (button.WhenNotNull(x => x.IsBlank) && IsInfoAreaVisible)
            {
                // The button is removed from the list before it is disposed, so the bound view no
                // longer shows it.
                WorkactionAreaViewModel.Buttons.RemoveAt(0);
                button.Dispose();
            }

            // Raised explicitly because the button count may have changed, and the border
            // visibility depends on it.
            OnPropertyChanged("IsInfoAreaBorderVisible");
        }

        private void HandleShowInstructionCommand(object obj)
        {
            // The LabX message box service is looked up by key on each click.
            var messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>("MessageBoxGuiServiceLabX");

            // The popup gets a single close action using the translated close label.
            var workaction = new Workaction(
                LocalizationHelper.Translate("{GlobalWorkactionClose}"),
                false,
                "cancel_workaction_re",
                "cancel_workaction_re");

            // Shows the current Instruction and InstructionComment; the only way out is the close
            // action.
            messageBox.ShowExtraSmallMessageBox(
                Instruction,
                "message_information_titlebar_popup_re",
                null,
                new[] { workaction },
                InstructionComment,
                null);
        }

        private void HandleShowWeightStatusCommand()
        {
            // Opens the weighing indicator popup in the LabX dialog scope.
            NavigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.LabXPopupWeighingIndicator);
        }

        private void HandleVialPlacedCommand()
        {
            // Copied to a local first, so a reset of the property between the null check and the
            // call cannot cause a null invocation.
            var vialPlacedAction = VialPlacedAction;
            if (vialPlacedAction != null)
            {
                vialPlacedAction();
            }
        }

        private void HandleDisplayWeightCommand()
        {
            // The toggle applies only on an XSR terminal with an available info unit and an
            // existing weighing view model; otherwise the press does nothing.
            var isXsrTerminal = TypeDataSettings.IsXsrTerminal;
            var isInfoUnitAvailable = _labXIntegrationService.IsInfoUnitAvailable;

            if (!isXsrTerminal || !isInfoUnitAvailable || WeighingViewModel == null)
            {
                return;
            }

            // Each press flips the flag: false becomes true, and the next press restores false.
            WeighingViewModel.UseInfoWeightForNetWeight = !WeighingViewModel.UseInfoWeightForNetWeight;
        }

        /// <summary>
        /// The event can arrive on any thread, so the reset to the normal net weight is marshalled
        /// to the GUI worker.
        /// </summary>
        private void OnDisplayAndInfoUnitSet(object sender, EventArgs args)
        {
            ExecuteOnUiThread(() =>
            {
                if (WeighingViewModel == null)
                {
                    return;
                }

                WeighingViewModel.UseInfoWeightForNetWeight = false;
            });
        }

        /// <summary>
        /// When called off the GUI thread, it re-posts itself through the worker. The re-posted
        /// call checks _disposed again, so an instance disposed between posting and running skips
        /// the action.
        /// </summary>
        private void ExecuteOnUiThread(Action invoke)
        {
            if (_disposed)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ExecuteOnUiThread(invoke));
                return;
            }

            invoke();
        }

        /// <summary>
        /// Runs its cleanup only on the first disposing call. Child view models are not touched
        /// here because ReleaseResources releases them on leaving the context.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                SmartTracViewModel.Deactivate();
                SmartTracViewModel.Dispose();
                LabXSmartTracableVm.Dispose();
                _screenInfoService = null;
                _guiWeightStream = null;
                _loadcell = null;
                _loadcellSettings = null;
                _qualityStateService = null;
                _weighingService = null;
                _weighingTaskApplicationFacade = null;
                _guiWorker = null;
                // After this, ReleaseResources skips the unsubscribe through its null check.
                _labXIntegrationService = null;
                _disposed = true;
            }

            // The base class is always called, even on repeated or finalizer-path calls.
            base.Dispose(disposing);
        }

        /// <summary>
        /// For each child, Deactivate runs first where it was activated, then the property is set
        /// to null so the view lets go, and only then is the old instance disposed.
        /// </summary>
        private void ReleaseResources()
        {
            Clear();

            if (WorkactionAreaViewModel != null)
            {
                var viewModel = WorkactionAreaViewModel;
                WorkactionAreaViewModel = null;
                viewModel.Dispose();
            }

            if (WeighingViewModel != null)
            {
                WeighingViewModel.Deactivate();
                var viewModel = WeighingViewModel;
                WeighingViewModel = null;
                viewModel.Dispose();
            }

            if (ToleranceProfileIndicatorViewModel != null)
            {
                ToleranceProfileIndicatorViewModel.Deactivate();
                var viewModel = ToleranceProfileIndicatorViewModel;
                ToleranceProfileIndicatorViewModel = null;
                viewModel.Dispose();
            }

            if (UserMessageViewModel != null)
            {
                var viewModel = UserMessageViewModel;
                UserMessageViewModel = null;
                viewModel.Dispose();
            }

            // The service is null after Dispose, so this guard avoids touching it.
            if (_labXIntegrationService != null)
            {
                _labXIntegrationService.DisplayAndInfoUnitSet -= this.OnDisplayAndInfoUnitSet;
            }
        }
    }
}
