/*
 * Runs a sample changer control screen that lets the operator move the sample changer and pull out
 * failed vials. OnEnterContext marks the control service active, resolves the GUI worker, and
 * builds or reuses a child SampleChangerViewModel. It then loads that child with the take-out
 * side, the current position and the item states, and refreshes the out-of-tolerance data. Each
 * move command shows a progress entry in the status bar and starts an asynchronous move on the
 * service. Its completion is routed through HandleSampleChangerMoveFinished, which hides the
 * progress and refreshes on the GUI worker. OnLeaveContext reverses the activation, runs a
 * one-shot callback and disposes the child under _lockObject, which completion callbacks also
 * take.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using log4net;

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing
{
    /// <summary>
    /// ViewModel for the SampleChangerControlView.
    /// </summary>
    public class SampleChangerControllingViewModel : BaseNavigatableViewModel
    {
        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
        public enum DisplayState
        {
            Default,
            ReplaceVessels,
            RemoveVessels,
            /// <summary>
            /// The two aliases share the underlying values of RemoveVessels and ReplaceVessels, so
            /// SetDisplayState handles them through the same switch cases and never needs separate
            /// branches for them.
            /// </summary>
            AllSamplesProcessed = RemoveVessels,
            HalfRunFinished = ReplaceVessels
        }

        /// <summary>
        /// Built once in the static constructor and passed to the base class, which uses the mapped
        /// name-to-getter pairs to read bindable properties by name.
        /// </summary>
        private static readonly ITypeDescriptor<SampleChangerControllingViewModel> TypeDescriptor;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SampleChangerControllingViewModel));

        /// <summary>
        /// Guards SampleChangerViewModel between OnLeaveContext, which disposes it and sets it to
        /// null, and move completions running on the GUI worker, which must not refresh a disposed
        /// child.
        /// </summary>
        private readonly object _lockObject = new object();

        private readonly ISampleChangerControlService _sampleChangerControlService;
        private readonly ILocalization _localization;
        private readonly IStatusBarService _statusBarService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IFlyInGuiService _flyInGuiService;
        private readonly IDosingProcessFailureVisualizer _dosingProcessFailureVisualizer;

        /// <summary>
        /// Null until OnEnterContext resolves it, so the completion handlers that post work to it
        /// rely on a move having been started after entering the context.
        /// </summary>
        private IWorker _guiWorker;
        /// <summary>
        /// Holds only the id of the most recent progress entry; each SetMoveStatusBar overwrites
        /// it, and each completion hides whichever id is stored when it runs.
        /// </summary>
        private Guid _statusBarId;
        private string _controlTitleText;
        private DisplayState _displayState;
        private SampleChangerViewModel _sampleChangerViewModel;
        /// <summary>
        /// Cached copy of the workflow's nearest failed vials, refreshed only by
        /// UpdateOutOfToleranceProperties; null when there is no current workflow, which the
        /// availability checks and remove handlers test for.
        /// </summary>
        private NearestOutOfToleranceVialPositions _nearestOutOfToleranceVialPositions;

        /// <summary>
        /// Registers every bindable property and command by name with a getter, so the base class
        /// can resolve them without reflection on each access.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SampleChangerControllingViewModel()

        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<SampleChangerControllingViewModel>();

            TypeDescriptor.MapProperty("SampleChangerControlTitleText", (vm) => vm.SampleChangerControlTitleText);
            TypeDescriptor.MapProperty("RemoveNextFailedPositionText", (vm) => vm.RemoveNextFailedPositionText);
            TypeDescriptor.MapProperty("RemovePreviousFailedPositionText", (vm) => vm.RemovePreviousFailedPositionText);
            TypeDescriptor.MapProperty("IsRemoveNextPositionAvailable", (vm) => vm.IsRemoveNextPositionAvailable);
            TypeDescriptor.MapProperty("IsRemovePreviousPositionAvailable", (vm) => vm.IsRemovePreviousPositionAvailable);
            TypeDescriptor.MapProperty("IsSpilloverRiskButtonAvailable", (vm) => vm.IsSpilloverRiskButtonAvailable);
            TypeDescriptor.MapProperty("MoveToNextPositionCommand", (vm) => vm.MoveToNextPositionCommand);
            TypeDescriptor.MapProperty("MoveToNextRackStartPositionCommand", (vm) => vm.MoveToNextRackStartPositionCommand);
            TypeDescriptor.MapProperty("MoveToPreviousPositionCommand", (vm) => vm.MoveToPreviousPositionCommand);
            TypeDescriptor.MapProperty("MoveToPreviousRackStartPositionCommand", (vm) => vm.MoveToPreviousRackStartPositionCommand);
            TypeDescriptor.MapProperty("CloseCommand", (vm) => vm.CloseCommand);
            TypeDescriptor.MapProperty("RemoveNextFailedPositionCommand", (vm) => vm.RemoveNextFailedPositionCommand);
            TypeDescriptor.MapProperty("RemovePreviousFailedPositionCommand", (vm) => vm.RemovePreviousFailedPositionCommand);
            TypeDescriptor.MapProperty("ShowSpilloverRiskPopupCommand", (vm) => vm.ShowSpilloverRiskPopupCommand);
            TypeDescriptor.MapProperty("MoveToHomeCommand", (vm) => vm.MoveToHomeCommand);
            TypeDescriptor.MapProperty("ConfirmCommand", (vm) => vm.ConfirmCommand);
        }
        public SampleChangerControllingViewModel(
            IContext context,
            INavigationRoot navigationRoot,
            ILocalization localization,
            ISampleChangerControlService sampleChangerControlService,
            IStatusBarService statusBarService,
            IMessageBoxGuiService messageBoxGuiService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade,
            IFlyInGuiService flyInGuiService,
            IDosingProcessFailureVisualizer dosingProcessFailureVisualizer)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Each dependency is null-checked here, so a missing service fails at construction
            // rather than on the first command.
            _localization = localization.ThrowIfNull("localization");
            _sampleChangerControlService = sampleChangerControlService.ThrowIfNull("sampleChangerControlService");
            _statusBarService = statusBarService.ThrowIfNull("statusBarService");
            _messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _flyInGuiService = flyInGuiService.ThrowIfNull("flyInGuiService");
            _dosingProcessFailureVisualizer = dosingProcessFailureVisualizer.ThrowIfNull("dosingProcessFailureVisualizer");

            MoveToNextRackStartPositionCommand = new RelayCommand(HandleMoveToNextRackStartPositionCommand);
            MoveToNextPositionCommand = new RelayCommand(HandleMoveToNextPositionCommand);
            MoveToPreviousRackStartPositionCommand = new RelayCommand(HandleMoveToPreviousRackStartPositionCommand);
            MoveToPreviousPositionCommand = new RelayCommand(HandleMoveToPreviousPositionCommand);
            CloseCommand = new RelayCommand(HandleCloseCommand);
            RemoveNextFailedPositionCommand = new RelayCommand(HandleRemoveNextFailedPositionCommand);
            RemovePreviousFailedPositionCommand = new RelayCommand(HandleRemovePreviousFailedPositionCommand);
            ShowSpilloverRiskPopupCommand = new RelayCommand(HandleShowSpilloverRiskPopupCommand);
            MoveToHomeCommand = new RelayCommand(HandleMoveToHomeCommand);
            // Confirm and Close share one handler, so confirming leaves the context exactly as
            // closing does.
            ConfirmCommand = new RelayCommand(HandleCloseCommand);

            // Sets the default title before any view binds, so SampleChangerControlTitleText is
            // never read as null after construction.
            SetDisplayState(DisplayState.Default);
        }

        public ICommand CloseCommand { get; private set; }
        public ICommand RemoveNextFailedPositionCommand { get; private set; }
        public ICommand ShowSpilloverRiskPopupCommand { get; private set; }
        public ICommand MoveToHomeCommand { get; private set; }
        public ICommand RemovePreviousFailedPositionCommand { get; private set; }
        public ICommand MoveToNextRackStartPositionCommand { get; private set; }
        public ICommand MoveToNextPositionCommand { get; private set; }
        public ICommand MoveToPreviousRackStartPositionCommand { get; private set; }
        public ICommand MoveToPreviousPositionCommand { get; private set; }
        public ICommand ConfirmCommand { get; private set; }

        public SampleChangerViewModel SampleChangerViewModel
        {
            get { return _sampleChangerViewModel; }
            // Raises PropertyChanged only when the reference changes, so reassigning the same
            // child does not refresh the view.
            private set
            {
                if (_sampleChangerViewModel != value)
                {
                    _sampleChangerViewModel = value;
                    OnPropertyChanged("SampleChangerViewModel");
                }
            }
        }

        public string SampleChangerControlTitleText
        {
            // Has no setter; the text changes only through SetDisplayState, which raises the
            // change notification itself.
            get { return _controlTitleText; }
        }

        /// <summary>
        /// Stores the state, translates the matching title key and notifies the view. _displayState
        /// is assigned before the switch, so a value outside the enum, such as (DisplayState)7, is
        /// still stored even though the default branch then throws ArgumentException.
        /// </summary>
        public void SetDisplayState(DisplayState state)
        {
            _displayState = state;

            switch (state)
            {
                case DisplayState.Default:

                    _controlTitleText = _localization.Translate("{SampleChangerControlDefaultTitle}");
                    OnPropertyChanged("SampleChangerControlTitleText");
                    break;

                case DisplayState.RemoveVessels:

                    _controlTitleText = _localization.Translate("{SampleChangerControlRemoveVesselsTitle}");
                    OnPropertyChanged("SampleChangerControlTitleText");
                    break;

                case DisplayState.ReplaceVessels:

                    _controlTitleText = _localization.Translate("{SampleChangerControlReplaceVesselsTitle}");
                    OnPropertyChanged("SampleChangerControlTitleText");
                    break;

                default:

                    var message = StringHelper.Format("Invalid Sample Changer Control Title Text: '{0}'.", state);
                    throw new ArgumentException(message);
            }
        }

        public bool IsSpilloverRiskButtonAvailable
        {
            // Queries the workflow under ServiceLock on every read and caches nothing, so code
            // that changes spillover risk must raise this property's change notification
            // explicitly, as the enter and completion paths do.
            get
            {
                var spilloverRiskSamplePositions = GetSpilloverRiskSamplePositions();
                var isAvailable = spilloverRiskSamplePositions.Any();
                return isAvailable;
            }
        }

        public bool IsRemoveNextPositionAvailable
        {
            get
            {
                // Next maps to the counterclockwise direction, matching the move commands, where
                // next also means counterclockwise.
                var isAvailable = IsNearestCounterClockwisePositionAvailable();
                return isAvailable;
            }
        }

        private bool IsNearestCounterClockwisePositionAvailable()
        {
            var isAvailable = _nearestOutOfToleranceVialPositions != null &&
                              _nearestOutOfToleranceVialPositions.NearestCounterclockwise.HasValue;

            return isAvailable;
        }

        public bool IsRemovePreviousPositionAvailable
        {
            get
            {
                // Previous maps to the clockwise direction, mirroring the next-position check.
                var isAvailable = IsNearestClockwisePositionAvailable();
                return isAvailable;
            }
        }

        private bool IsNearestClockwisePositionAvailable()
        {
            var isAvailable = _nearestOutOfToleranceVialPositions != null &&
                              _nearestOutOfToleranceVialPositions.NearestClockwise.HasValue;

            return isAvailable;
        }

        public string RemoveNextFailedPositionText
        {
            get
            {
                // The ternary guards the dereference: the text is formatted only when a
                // counterclockwise vial exists. For example, a nearest vial at position 7 is
                // passed as the argument of the translated button text, and no vial yields an
                // empty string.
                var text = IsNearestCounterClockwisePositionAvailable()
                    ? _localization.Translate("{SampleChangerControlRemoveButtonContent}",
                                              _nearestOutOfToleranceVialPositions.NearestCounterclockwise)
                    : string.Empty;

                return text;
            }
        }

        public string RemovePreviousFailedPositionText
        {
            get
            {
                // Same pattern for the clockwise vial; an empty string lets the button show no
                // label while IsRemovePreviousPositionAvailable is false.
                var text = IsNearestClockwisePositionAvailable()
                    ? _localization.Translate("{SampleChangerControlRemoveButtonContent}",
                                              _nearestOutOfToleranceVialPositions.NearestClockwise)
                    : string.Empty;

                return text;
            }
        }

        /// <summary>
        /// One-shot hook that OnLeaveContext runs and clears, so it fires at most once per
        /// assignment.
        /// </summary>
        public Action FinishControllingCallback { get; set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Setting this flag first tells the service the control screen is active before any
            // position or state is read for display.
            _sampleChangerControlService.IsSampleChangerControlActive = true;

            // Resolved before the child is built, because the SampleChangerViewModel constructor
            // receives this worker.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            // The child is reused when it survived from a previous entry; OnLeaveContext normally
            // disposes it and sets it to null, so a fresh one is built here.
            if (SampleChangerViewModel == null)
            {
                SampleChangerViewModel = new SampleChangerViewModel(_guiWorker, _localization);
            }
            SampleChangerViewModel.SetTakeOutSide(_sampleChangerControlService.TakeOutSide);
            
            // Reads the live position from the service on every entry, because the changer may
            // have moved while the screen was closed.
            var position = _sampleChangerControlService.GetCurrentSampleChangerPosition();
            SampleChangerViewModel.SetPosition(position);

            // Refreshes the cached nearest failed vials and their four dependent properties before
            // the view appears.
            UpdateOutOfToleranceProperties();

            // Item states come from the current workflow, or an empty dictionary when none exists,
            // so the child always receives a non-null map.
            var itemStates = GetItemOnSampleChangerQuickStates();
            SampleChangerViewModel.SetItemOnSampleChangerQuickStates(itemStates);

            OnPropertyChanged("IsSpilloverRiskButtonAvailable");

            // The scope key decides which view is shown; a scope other than Overlay or LabXDialog
            // shows no view, although the state above is still loaded.
            if (ScopeKey == ScopeKeys.Overlay)
            {
                ShowView(ViewKeys.SampleChangerControl, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                ShowView(ViewKeys.LabXSampleChangerControl, navigationTicket);
            }
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared first so the service stops treating the control as active before the
            // callback and disposal run.
            _sampleChangerControlService.IsSampleChangerControlActive = false;
            if (ScopeKey == ScopeKeys.Overlay)
            {
                HideView(ViewKeys.SampleChangerControl, navigationTicket);
            }
            else if (ScopeKey == ScopeKeys.LabXDialog)
            {
                HideView(ViewKeys.LabXSampleChangerControl, navigationTicket);
            }
            
            // Copying and clearing before invoking means the action runs only once, and a new
            // callback assigned by the action itself survives.
            var action = FinishControllingCallback;
            FinishControllingCallback = null;
            if (action != null)
            {
                action();
            }

            // Disposing under the lock ensures a move completion that takes the same lock sees
            // either the live child or null, never a half-disposed one.
            lock (_lockObject)
            {
                if (SampleChangerViewModel != null)
                {
                    SampleChangerViewModel.Dispose();
                    SampleChangerViewModel = null;
                }
            }
        }

        private void HandleCloseCommand()
        {
            // Leaves the context first; the fly-in adjustment below uses _displayState, which is
            // still the value from before leaving.
            NavigationRoot.LeaveContext(ScopeKey);
            if (_displayState == DisplayState.RemoveVessels)
            {
                // Only the remove-vessels state switches the right fly-in to high detail when
                // closing.
                _flyInGuiService.RightFlyInState = RightFlyInState.HighDetail;
            }
            // Resets only the field; the title text keeps its last translation until
            // SetDisplayState is called again.
            _displayState = DisplayState.Default;
        }

        private void HandleMoveToNextRackStartPositionCommand()
        {
            // Every move handler follows the same order: show progress, start the asynchronous
            // move, then hide and refresh in HandleSampleChangerMoveFinished with a
            // direction-specific log message.
            SetMoveStatusBar();
            _sampleChangerControlService.MoveToNextRackStartPosition(
                MoveDirection.Counterclockwise,
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveToNextRackStartPosition Counterclockwise failed."));
        }

        private void HandleMoveToNextPositionCommand()
        {
            SetMoveStatusBar();
            _sampleChangerControlService.MoveToNextPosition(
                MoveDirection.Counterclockwise,
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveToNextPosition Counterclockwise failed."));
        }

        private void HandleMoveToPreviousRackStartPositionCommand()
        {
            SetMoveStatusBar();
            // The previous-rack command reuses the next-rack service call with the clockwise
            // direction, so the direction alone decides whether the changer moves forward or back.
            _sampleChangerControlService.MoveToNextRackStartPosition(
                MoveDirection.Clockwise,
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveToNextRackStartPosition Clockwise failed."));
        }

        private void HandleMoveToPreviousPositionCommand()
        {
            SetMoveStatusBar();
            _sampleChangerControlService.MoveToNextPosition(
                MoveDirection.Clockwise,
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveToNextPosition Clockwise failed."));
        }

        private void HandleRemoveNextFailedPositionCommand()
        {
            // Progress is shown before the guard, so the missing-target case below still has to go
            // through the completion path to hide it.
            SetMoveStatusBar();

            if (_nearestOutOfToleranceVialPositions == null
                || _nearestOutOfToleranceVialPositions.NearestCounterclockwise == null)
            {
                // With no counterclockwise target, a faulted result is passed to the normal
                // completion handler, so the failure is logged and the progress entry hidden
                // exactly as for a failed move.
                AsyncResult<SampleChangerMoveAbortReason?>.NotifyFaulted(
                    result => HandleSampleChangerMoveFinished(
                        result,
                        "MoveVialToTakeOutPosition failed."),
                    new SpectraOperationFailedException(
                        "NearestOutOfToleranceVialPositions is null or has no NearestCounterclockwise value."));
                return;
            }
            // The cast from the nullable position is covered by the null check above.
            _sampleChangerControlService.MoveVialToTakeOutPosition(
                (int)_nearestOutOfToleranceVialPositions.NearestCounterclockwise,
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveVialToTakeOutPosition failed."));
        }

        private void HandleShowSpilloverRiskPopupCommand()
        {
            var spilloverRiskSamplePositions = GetSpilloverRiskSamplePositions();

            // Joins the positions with a trailing separator and then trims it, so positions 3, 5
            // and 9 become "3, 5, 9", and an empty sequence yields an empty string.
            var spilloverRiskSamplePositionsMessage = spilloverRiskSamplePositions
                .Aggregate(
                    string.Empty,
                    (input, samplePosition) => input + samplePosition + ", ")
                    .TrimEnd(',', ' ');

            _messageBoxGuiService.ShowSmallMessageBox(
                _localization.Translate("{SampleChangerControlExcludeSpilloverRiskItemsTitle}"), 
                "exclude_item_titlebar_re", 
                Workaction.Accept,
                Workaction.Cancel,
                new List<TextArea>
                {
                    new TextArea(new TextElement(_localization.Translate("{SampleChangerControlExcludeSpilloverRiskItemsMessage}"), 1, TextStyle.Normal)),
                    new TextArea(new TextElement(spilloverRiskSamplePositionsMessage, 1, TextStyle.Normal))
                },
                (workaction) =>
                {
                    // Only Accept excludes the items; Cancel or any other work action leaves the
                    // workflow untouched.
                    if (workaction == Workaction.Accept)
                    {
                        ExcludeItemsWithSpilloverRisk();
                    }
                });
        }

        private void ExcludeItemsWithSpilloverRisk()
        {
            // Holds ServiceLock while the workflow is read and the exclusion starts; only solution
            // workflows support exclusion, so any other workflow or a missing one makes this a
            // no-op.
            using (new LockScope(ServiceLock.Instance))
            {
                var workflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;
                if (workflow == null)
                {
                    return;
                }

                workflow.ExcludeItemsWithSpilloverRisk(OnExcludedItemsWithSpilloverRisk);
            }
        }

        private void OnExcludedItemsWithSpilloverRisk(AsyncResult result)
        {
            // On success, the refresh is posted to the GUI worker because the callback may arrive
            // on another thread.
            result.HandleWithNotCompleted(completedResult =>
                {
                    _guiWorker.DoTask(() =>
                        {
                            OnPropertyChanged("IsSpilloverRiskButtonAvailable");
                            UpdateOutOfToleranceProperties();
                        });
                },
                failedResult =>
                {
                    // Rethrowing sorts the failure by type: persistence aborts and refusals from a
                    // disposed workflow are logged and shown as a persistence warning, and any
                    // other exception is not caught here.
                    try
                    {
                        failedResult.RethrowException();
                    }
                    catch (TransactionAbortedException exception)
                    {
                        Logger.Warn("Persisting of item has failed (Excluding of Items).", exception);
                        _dosingProcessFailureVisualizer.ShowPersistenceWarning();
                    }
                    catch (SpectraOperationRefusedException exception)
                    {
                        Logger.Warn("Workflow has been disposed when 'ExcludeItemsWithSpilloverRisk' has been called.", exception);
                        _dosingProcessFailureVisualizer.ShowPersistenceWarning();
                    }
                });
        }

        private void HandleMoveToHomeCommand()
        {
            SetMoveStatusBar();
            _sampleChangerControlService.MoveSampleChangerToHomePosition(
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveSampleChangerToHomePosition failed."));
        }

        private void HandleRemovePreviousFailedPositionCommand()
        {
            SetMoveStatusBar();

            if (_nearestOutOfToleranceVialPositions == null || _nearestOutOfToleranceVialPositions.NearestClockwise == null)
            {
                AsyncResult<SampleChangerMoveAbortReason?>.NotifyFaulted(
                    result => HandleSampleChangerMoveFinished(
                        result,
                        "MoveVialToTakeOutPosition failed."),
                    new SpectraOperationFailedException("NearestOutOfToleranceVialPositions is null or has no NearestClockwise value."));
                return;
            }
            _sampleChangerControlService.MoveVialToTakeOutPosition(
                (int)_nearestOutOfToleranceVialPositions.NearestClockwise, 
                result => HandleSampleChangerMoveFinished(
                    result,
                    "MoveVialToTakeOutPosition failed."));
        }

        private void SetMoveStatusBar()
        {
            _statusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress,
                _localization.Translate("{SampleChangerControlMoveMessage}"));
        }

        /// <summary>
        /// Completed moves hide the progress and refresh on the GUI worker; faulted or cancelled
        /// moves go to HandledNotCompleted with the caller's message.
        /// </summary>
        private void HandleSampleChangerMoveFinished(AsyncResult<SampleChangerMoveAbortReason?> moveResult, string message)
        {
            moveResult.HandleWithNotCompleted(
                (completedResult) =>
                {
                    _guiWorker.DoTask(() =>
                    {
                        _statusBarService.Hide(_statusBarId);

                        // Taking the lock and checking for null skips the refresh when
                        // OnLeaveContext has already disposed the child, but the status bar is
                        // still hidden above.
                        lock (_lockObject)
                        {
                            if (SampleChangerViewModel != null)
                            {
                                UpdateOutOfToleranceProperties();

                                OnPropertyChanged("IsSpilloverRiskButtonAvailable");

                                // The position is read back from the service after the move
                                // instead of being predicted from the command.
                                var position = _sampleChangerControlService.GetCurrentSampleChangerPosition();
                                SampleChangerViewModel.SetPosition(position);
                            }
                        }
                    });
                },
                notCompleted =>
                {
                    HandledNotCompleted(notCompleted, message);
                });
        }

        private void UpdateOutOfToleranceProperties()
        {
            // Recomputes the cache and then notifies all four properties derived from it, so the
            // buttons' availability and labels always change together.
            _nearestOutOfToleranceVialPositions = GetNearestOutOfToleranceVialPositions();

            OnPropertyChanged("IsRemoveNextPositionAvailable");
            OnPropertyChanged("IsRemovePreviousPositionAvailable");
            OnPropertyChanged("RemoveNextFailedPositionText");
            OnPropertyChanged("RemovePreviousFailedPositionText");
        }

        private NearestOutOfToleranceVialPositions GetNearestOutOfToleranceVialPositions()
        {
            NearestOutOfToleranceVialPositions nearestOutOfToleranceVialPositions;

            // The workflow is read under ServiceLock; with no current workflow the result is null,
            // which disables both remove buttons.
            using (new LockScope(ServiceLock.Instance))
            {
                nearestOutOfToleranceVialPositions =
                    _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow != null
                        ? _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow
                            .GetNearestOutOfToleranceVialPositions()
                        : null;
            }

            return nearestOutOfToleranceVialPositions;
        }

        private IDictionary<int, ItemOnSampleChangerQuickState> GetItemOnSampleChangerQuickStates()
        {
            IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates;

            using (new LockScope(ServiceLock.Instance))
            {
                // With no current workflow, an empty dictionary is returned instead of null.
                itemOnSampleChangerQuickStates =
                    _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow != null
                        ? _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow.WorkflowState
                            .ItemOnSampleChangerQuickStates
                        : new Dictionary<int, ItemOnSampleChangerQuickState>();
            }

            return itemOnSampleChangerQuickStates;
        }

        private IEnumerable<int> GetSpilloverRiskSamplePositions()
        {
            IEnumerable<int> spilloverRiskSamplePositions;

            // Returns an empty list when there is no workflow or it is not a solution workflow.
            // Otherwise the workflow-state sequence is returned, and callers enumerate it after
            // this lock scope ends.
            using (new LockScope(ServiceLock.Instance))
            {
                var workflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;
                if (workflow == null)
                {
                    return new List<int>();
                }

                spilloverRiskSamplePositions = workflow.WorkflowState.SpilloverRiskSamplePositions;
            }

            return spilloverRiskSamplePositions;
        }

        private void HandledNotCompleted(AsyncResult notCompletedResult, string message)
        {
            try
            {
                // Rethrowing lets the catch filter by type: SpectraException failures are logged
                // unless they are cancellations, which stay silent, while other exception types
                // leave this method before the status bar is hidden.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(message, notCompletedResult.Exception);
                }
            }

            // Posted to the GUI worker because not-completed callbacks may run off the GUI thread;
            // it hides the progress entry stored by the last SetMoveStatusBar.
            _guiWorker.DoTask(() => _statusBarService.Hide(_statusBarId));
        }
    }
}
