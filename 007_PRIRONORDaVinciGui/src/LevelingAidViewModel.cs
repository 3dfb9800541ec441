/*
 * Drives a leveling screen that shows a spirit-bubble position, a level status and per-foot turn
 * hints, all computed from a shared inclinometer. On entering its context, the view model fetches
 * the inclinometer and forces it into fast mode. It then reads the bridge type and feet variant to
 * decide which foot rows exist, and fills in the status, bubble and guidance before showing the
 * view. Leaving restores the previous fast mode, hides the view, detaches the event handler and
 * drops the inclinometer. Inclinometer events are marshalled onto the GUI worker: LevelStatus
 * changes refresh everything, while TiltX or TiltY changes refresh only the bubble and the foot
 * hints. A private view state (Preparation, guidance, Completion), switched by commands, selects
 * the visible panels, the OK button and the message, and Exit or OK leave the context with a
 * Result of false or true.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using BusinessLogic.QualityManagement.Adjustment;
    using BusinessLogic.Settings;
    using Devices.Bridge;
    using Devices.Inclinometer;
    using Devices.Loadcell;
    using Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Devices.Balance;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using Navigation;

    /// <summary>
    /// Result tells the navigation caller whether the user confirmed with OK; it stays false after
    /// Exit and before any command has run.
    /// </summary>
    public class LevelingAidViewModel : NavigatableViewModel, IViewModelResult<bool>
    {
        /// <summary>
        /// Minimum change that a new bubble coordinate must exceed before the stored value is
        /// replaced and a notification is raised; smaller changes are dropped.
        /// </summary>
        private const float PositionTolerance = 0.01f;
        /// <summary>
        /// Radii in bubble coordinate units. A circle radius minus RadiusBubble is used as a band
        /// boundary, so PerfectlyInLevel maps to radius 0 to 5.5, InLevel to 5.5 to 27.5,
        /// InLegalLimits to 27.5 to 60, and OutOfLevel to exactly 60.
        /// </summary>
        private const double RadiusBubble = 32.5;
        private const double RadiusInnerCircle = 38;
        private const double RadiusOuterCircle = 60;
        /// <summary>
        /// Shared by all instances; filled once in the static constructor with a getter for every
        /// bound property and handed to the base constructor of each instance.
        /// </summary>
        private static readonly ITypeDescriptor<LevelingAidViewModel> TypeDescriptor;

        /// <summary>
        /// GUI worker resolved by the name GuiWorker; inclinometer events raised on other threads
        /// are re-posted through it.
        /// </summary>
        private readonly IWorker guiWorker;

        /// <summary>
        /// Set after the first disposing Dispose call, so repeated Dispose calls do not release
        /// resources again.
        /// </summary>
        private volatile bool disposed;

        /// <summary>
        /// Used for restoring the operation mode.
        /// </summary>
        private bool initialInclinometerIsFastMode;

        /// <summary>
        /// Decide which foot rows UpdateGuidance may write. Hints in a row that is false are never
        /// set and so stay false. Both are computed in UpdateBridgeInformation.
        /// </summary>
        private bool hasFootsInTheRear;
        private bool hasFootsInTheFront;
        /// <summary>
        /// Per-axis dead band for guidance: TiltThresholdPerfectlyInLevel divided by the square
        /// root of two. With a threshold of 1.0 it is about 0.707, and a tilt whose two components
        /// both lie within ±0.707 has a magnitude of at most 1.0.
        /// </summary>
        private double offset;
        private float bubblePositionX;
        private float bubblePositionY;
        /// <summary>
        /// Backing fields for the eight foot hints. They are written only through their property
        /// setters, so the combined TurnXxxFoot notifications are always raised along with them.
        /// </summary>
        private bool turnRearLeftFootCw;
        private bool turnRearLeftFootCcw;
        private bool turnRearRightFootCw;
        private bool turnRearRightFootCcw;
        private bool turnFrontLeftFootCw;
        private bool turnFrontLeftFootCcw;
        private bool turnFrontRightFootCw;
        private bool turnFrontRightFootCcw;
        /// <summary>
        /// Holds its default, Preparation, until SetInitialViewState assigns the real starting
        /// state.
        /// </summary>
        private LevelingAidViewState viewState;

        /// <summary>
        /// Resolved in OnEnterContext and set to null by ReleaseResources. The status, bubble,
        /// guidance and message members dereference it, so they need to run between those two
        /// points.
        /// </summary>
        private IInclinometer inclinometer;

        /// <summary>
        /// Creates a new instance of the type <see cref="LevelingAidViewModel"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static LevelingAidViewModel()
        {
            // Registers a getter for each property the view binds to, keyed by name; the names
            // passed to OnPropertyChanged elsewhere in this class match these keys.
            TypeDescriptor = GetTypeDescriptor<LevelingAidViewModel>();

            // Bridge information
            TypeDescriptor.MapProperty(nameof(IsMagnusBridge), vm => vm.IsMagnusBridge);
            TypeDescriptor.MapProperty(nameof(IsPreciousSBridge), vm => vm.IsPreciousSBridge);
            TypeDescriptor.MapProperty(nameof(IsPreciousSBridgeWithClips), vm => vm.IsPreciousSBridgeWithClips);
            TypeDescriptor.MapProperty(nameof(IsPreciousLBridgeHorizontal), vm => vm.IsPreciousLBridgeHorizontal);
            TypeDescriptor.MapProperty(nameof(IsPreciousLBridgeVertical), vm => vm.IsPreciousLBridgeVertical);
            TypeDescriptor.MapProperty(nameof(IsPerfectlyInLevel), vm => vm.IsPerfectlyInLevel);
            TypeDescriptor.MapProperty(nameof(IsModulusBridge), vm => vm.IsModulusBridge);
            TypeDescriptor.MapProperty(nameof(IsPipetteCheckBridge), vm => vm.IsPipetteCheckBridge);

            // Level status
            TypeDescriptor.MapProperty(nameof(IsInLevel), vm => vm.IsInLevel);
            TypeDescriptor.MapProperty(nameof(IsInLegalLimits), vm => vm.IsInLegalLimits);
            TypeDescriptor.MapProperty(nameof(IsOutOfLevel), vm => vm.IsOutOfLevel);
            TypeDescriptor.MapProperty(nameof(IsUnknown), vm => vm.IsUnknown);
            TypeDescriptor.MapProperty(nameof(IsInLevelOrPerfectlyInLevel), vm => vm.IsInLevelOrPerfectlyInLevel);
            TypeDescriptor.MapProperty(nameof(IsAcceptEnabled), vm => vm.IsAcceptEnabled);

            // Bubble position
            TypeDescriptor.MapProperty(nameof(BubblePositionX), vm => vm.BubblePositionX);
            TypeDescriptor.MapProperty(nameof(BubblePositionY), vm => vm.BubblePositionY);

            // Footings
            TypeDescriptor.MapProperty(nameof(TurnRearLeftFootCw), vm => vm.TurnRearLeftFootCw);
            TypeDescriptor.MapProperty(nameof(TurnRearLeftFootCcw), vm => vm.TurnRearLeftFootCcw);
            TypeDescriptor.MapProperty(nameof(TurnRearRightFootCw), vm => vm.TurnRearRightFootCw);
            TypeDescriptor.MapProperty(nameof(TurnRearRightFootCcw), vm => vm.TurnRearRightFootCcw);
            TypeDescriptor.MapProperty(nameof(TurnRearLeftFoot), vm => vm.TurnRearLeftFoot);
            TypeDescriptor.MapProperty(nameof(TurnRearRightFoot), vm => vm.TurnRearRightFoot);
            TypeDescriptor.MapProperty(nameof(TurnFrontLeftFootCw), vm => vm.TurnFrontLeftFootCw);
            TypeDescriptor.MapProperty(nameof(TurnFrontLeftFootCcw), vm => vm.TurnFrontLeftFootCcw);
            TypeDescriptor.MapProperty(nameof(TurnFrontRightFootCw), vm => vm.TurnFrontRightFootCw);
            TypeDescriptor.MapProperty(nameof(TurnFrontRightFootCcw), vm => vm.TurnFrontRightFootCcw);
            TypeDescriptor.MapProperty(nameof(TurnFrontLeftFoot), vm => vm.TurnFrontLeftFoot);
            TypeDescriptor.MapProperty(nameof(TurnFrontRightFoot), vm => vm.TurnFrontRightFoot);

            // Messaging
            TypeDescriptor.MapProperty(nameof(MessageText), vm => vm.MessageText);

            // Wizard
            TypeDescriptor.MapProperty(nameof(IsPreparationShown), vm => vm.IsPreparationShown);
            TypeDescriptor.MapProperty(nameof(IsGuidanceShown), vm => vm.IsGuidanceShown);
            TypeDescriptor.MapProperty(nameof(IsGuidanceShownInWizard), vm => vm.IsGuidanceShownInWizard);
            TypeDescriptor.MapProperty(nameof(IsCompletionShown), vm => vm.IsCompletionShown);
            TypeDescriptor.MapProperty(nameof(IsOkVisible), vm => vm.IsOkVisible);

            // Buttons
            TypeDescriptor.MapProperty(nameof(ExitCommand), vm => vm.ExitCommand);
            TypeDescriptor.MapProperty(nameof(OkCommand), vm => vm.OkCommand);
            TypeDescriptor.MapProperty(nameof(ShowPreparationCommand), vm => vm.ShowPreparationCommand);
            TypeDescriptor.MapProperty(nameof(ShowGuidanceCommand), vm => vm.ShowGuidanceCommand);
            TypeDescriptor.MapProperty(nameof(ShowCompletionCommand), vm => vm.ShowCompletionCommand);
            TypeDescriptor.MapProperty(nameof(SwitchOrientationCommand), vm => vm.SwitchOrientationCommand);
        }

        /// <summary>
        /// Creates a new instance of the type <see cref="LevelingAidViewModel"/>.
        /// </summary>
        /// <param name="context">The context the view model belong to.</param>
        /// <param name="navigationRoot"> The containing navigation root.</param>
        public LevelingAidViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Only the GUI worker is resolved here; the inclinometer is fetched later, each time
            // OnEnterContext runs.
            this.guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            // Each command forwards to a private handler and gets no can-execute delegate; OK
            // availability is expressed separately through IsAcceptEnabled and IsOkVisible.
            this.ExitCommand = new RelayCommand(this.HandleExitCommand);
            this.OkCommand = new RelayCommand(this.HandleOkCommand);
            this.ShowPreparationCommand = new RelayCommand(this.HandleShowPreparationCommand);
            this.ShowGuidanceCommand = new RelayCommand(this.HandleShowGuidanceCommand);
            this.ShowCompletionCommand = new RelayCommand(this.HandleShowCompletionCommand);
            this.SwitchOrientationCommand = new RelayCommand(this.HandleSwitchOrientationCommand);
        }

        #region Bridge properties

        /// <summary>
        /// Bridge flags are assigned by UpdateBridgeInformation without change notification; this
        /// happens in OnEnterContext before ShowView is called.
        /// </summary>
        public bool IsMagnusBridge { get; private set; }

        public bool IsPreciousSBridge { get; private set; }

        public bool IsPreciousSBridgeWithClips { get; private set; }

        /// <summary>
        /// Not mapped on the type descriptor; it is used internally to choose messages, the initial
        /// view state, the orientation flags and the rear-left suppression in UpdateGuidance.
        /// </summary>
        public bool IsPreciousLBridge { get; private set; }

        /// <summary>
        /// When IsPreciousLBridge is true, exactly one of the horizontal and vertical flags is
        /// true, chosen by the terminal orientation setting; otherwise both are false.
        /// </summary>
        public bool IsPreciousLBridgeHorizontal { get; private set; }

        public bool IsPreciousLBridgeVertical { get; private set; }

        public bool IsModulusBridge { get; private set; }

        public bool IsPipetteCheckBridge { get; private set; }

        #endregion

        #region Level status properties

        /// <summary>
        /// Read live from the inclinometer on every access and stored nowhere; UpdateLevelStatus
        /// raises their notifications whenever LevelStatus changes.
        /// </summary>
        public bool IsPerfectlyInLevel => this.inclinometer.LevelStatus == LevelStatus.PerfectlyInLevel;

        public bool IsInLevel => this.inclinometer.LevelStatus == LevelStatus.InLevel;

        public bool IsInLegalLimits => this.inclinometer.LevelStatus == LevelStatus.InLegalLimits;

        public bool IsOutOfLevel => this.inclinometer.LevelStatus == LevelStatus.OutOfLevel;

        public bool IsUnknown => this.inclinometer.LevelStatus == LevelStatus.Unknown;

        public bool IsInLevelOrPerfectlyInLevel => this.IsInLevel || this.IsPerfectlyInLevel;

        /// <summary>
        /// True for PerfectlyInLevel, InLevel and InLegalLimits; false for OutOfLevel and Unknown.
        /// </summary>
        public bool IsAcceptEnabled => this.IsInLevelOrPerfectlyInLevel || this.IsInLegalLimits;

        #endregion

        #region Bubble position properties

        public float BubblePositionX
        {
            get => this.bubblePositionX;
            private set
            {
                // Example: a stored 16.500 followed by 16.505 keeps 16.500 and raises nothing,
                // while 16.520 replaces it and notifies.
                if (Math.Abs(this.bubblePositionX - value) > PositionTolerance)
                {
                    this.bubblePositionX = value;
                    this.OnPropertyChanged("BubblePositionX");
                }
            }
        }

        public float BubblePositionY
        {
            get => this.bubblePositionY;
            private set
            {
                if (Math.Abs(this.bubblePositionY - value) > PositionTolerance)
                {
                    this.bubblePositionY = value;
                    this.OnPropertyChanged("BubblePositionY");
                }
            }
        }

        #endregion

        #region Footings properties

        public bool TurnRearLeftFootCw
        {
            get => this.turnRearLeftFootCw;
            private set
            {
                // The equality guard stops repeated UpdateGuidance runs from raising notifications
                // for hints that did not change.
                if (value == this.turnRearLeftFootCw)
                {
                    return;
                }

                this.turnRearLeftFootCw = value;
                this.OnPropertyChanged("TurnRearLeftFootCw");
                // The combined foot flag is derived from this one, so it is notified as well.
                this.OnPropertyChanged(nameof(this.TurnRearLeftFoot));
            }
        }

        public bool TurnRearLeftFootCcw
        {
            get => this.turnRearLeftFootCcw;
            private set
            {
                if (value == this.turnRearLeftFootCcw)
                {
                    return;
                }

                this.turnRearLeftFootCcw = value;
                this.OnPropertyChanged("TurnRearLeftFootCcw");
                this.OnPropertyChanged(nameof(this.TurnRearLeftFoot));
            }
        }

        public bool TurnRearRightFootCw
        {
            get => this.turnRearRightFootCw;
            private set
            {
                if (value == this.turnRearRightFootCw)
                {
                    return;
                }

                this.turnRearRightFootCw = value;
                this.OnPropertyChanged("TurnRearRightFootCw");
                this.OnPropertyChanged(nameof(this.TurnRearRightFoot));
            }
        }

        public bool TurnRearRightFootCcw
        {
            get => this.turnRearRightFootCcw;
            private set
            {
                if (value == this.turnRearRightFootCcw)
                {
                    return;
                }

                this.turnRearRightFootCcw = value;
                this.OnPropertyChanged("TurnRearRightFootCcw");
                this.OnPropertyChanged(nameof(this.TurnRearRightFoot));
            }
        }

        /// <summary>
        /// True while either turn direction of the foot is shown; UpdateGuidance never sets both
        /// directions of one foot at the same time.
        /// </summary>
        public bool TurnRearLeftFoot => this.TurnRearLeftFootCw || this.TurnRearLeftFootCcw;

        public bool TurnRearRightFoot => this.TurnRearRightFootCcw || this.TurnRearRightFootCw;

        public bool TurnFrontLeftFootCw
        {
            get => this.turnFrontLeftFootCw;
            private set
            {
                if (value == this.turnFrontLeftFootCw)
                {
                    return;
                }

                this.turnFrontLeftFootCw = value;
                this.OnPropertyChanged("TurnFrontLeftFootCw");
                this.OnPropertyChanged(nameof(this.TurnFrontLeftFoot));
            }
        }

        public bool TurnFrontLeftFootCcw
        {
            get => this.turnFrontLeftFootCcw;
            private set
            {
                if (value == this.turnFrontLeftFootCcw)
                {
                    return;
                }

                this.turnFrontLeftFootCcw = value;
                this.OnPropertyChanged("TurnFrontLeftFootCcw");
                this.OnPropertyChanged(nameof(this.TurnFrontLeftFoot));
            }
        }

        public bool TurnFrontRightFootCw
        {
            get => this.turnFrontRightFootCw;
            private set
            {
                if (value == this.turnFrontRightFootCw)
                {
                    return;
                }

                this.turnFrontRightFootCw = value;
                this.OnPropertyChanged("TurnFrontRightFootCw");
                this.OnPropertyChanged(nameof(this.TurnFrontRightFoot));
            }
        }

        public bool TurnFrontRightFootCcw
        {
            get => this.turnFrontRightFootCcw;
            private set
            {
                if (value == this.turnFrontRightFootCcw)
                {
                    return;
                }

                this.turnFrontRightFootCcw = value;
                this.OnPropertyChanged("TurnFrontRightFootCcw");
                this.OnPropertyChanged(nameof(this.TurnFrontRightFoot));
            }
        }

        public bool TurnFrontLeftFoot => this.TurnFrontLeftFootCw || this.TurnFrontLeftFootCcw;

        public bool TurnFrontRightFoot => this.TurnFrontRightFootCcw || this.TurnFrontRightFootCw;

        #endregion

        #region Message text properties

        public string MessageText { get; private set; }

        #endregion

        #region Wizard properties

        /// <summary>
        /// GuidanceInWizard and GuidanceNotInWizard both show the guidance panel. They differ in
        /// IsGuidanceShownInWizard and in IsOkVisible, which is true only for GuidanceNotInWizard
        /// and Completion.
        /// </summary>
        public bool IsPreparationShown => this.ViewState == LevelingAidViewState.Preparation;

        public bool IsGuidanceShown => this.ViewState == LevelingAidViewState.GuidanceNotInWizard || this.ViewState == LevelingAidViewState.GuidanceInWizard;

        public bool IsGuidanceShownInWizard => this.ViewState == LevelingAidViewState.GuidanceInWizard;

        public bool IsCompletionShown => this.ViewState == LevelingAidViewState.Completion;

        public bool IsOkVisible => this.ViewState == LevelingAidViewState.GuidanceNotInWizard || this.ViewState == LevelingAidViewState.Completion;

        /// <summary>
        /// The setter notifies every derived wizard flag even when the value is unchanged, then
        /// recomputes the foot hints and the message for the new state.
        /// </summary>
        private LevelingAidViewState ViewState
        {
            get => this.viewState;
            set
            {
                this.viewState = value;
                this.OnPropertyChanged(nameof(this.IsPreparationShown));
                this.OnPropertyChanged(nameof(this.IsGuidanceShown));
                this.OnPropertyChanged(nameof(this.IsGuidanceShownInWizard));
                this.OnPropertyChanged(nameof(this.IsCompletionShown));
                this.OnPropertyChanged(nameof(this.IsOkVisible));

                // UpdateGuidance starts from all-false hints and fills them in only while
                // IsGuidanceShown is true, so moving to Preparation or Completion clears every
                // shown hint.
                this.UpdateGuidance();
                this.UpdateMessageText();
            }
        }

        #endregion

        #region Command properties

        public ICommand ExitCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        public ICommand ShowPreparationCommand { get; private set; }

        public ICommand ShowGuidanceCommand { get; private set; }

        public ICommand ShowCompletionCommand { get; private set; }

        public ICommand SwitchOrientationCommand { get; private set; }

        #endregion

        #region IViewModelResult<bool> implementation

        /// <inheritdoc />
        public bool Result { get; private set; }

        #endregion

        #region NavigatableViewModel implementation

        /// <inheritdoc />
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Get singletons.
            this.inclinometer = ServiceLocator.Default.GetInstance<IInclinometer>();

            // Attach events.
            this.inclinometer.PropertyChanged += this.OnInclinometerPropertyChanged;

            // Apply the fast mode setting to the inclinometer.
            this.initialInclinometerIsFastMode = this.inclinometer.InFastMode;
            this.inclinometer.InFastMode = true;

            // Apply offset property.
            this.offset = this.inclinometer.TiltThresholdPerfectlyInLevel / Math.Sqrt(2);

            // Initialize.
            this.UpdateBridgeInformation();
            // Bridge information and offset must be ready first, because UpdateGuidance reads
            // hasFootsInTheRear, hasFootsInTheFront, IsPreciousLBridgeVertical and offset. While
            // this call runs, viewState still holds its default Preparation, so UpdateMessageText
            // builds a preparation text that SetInitialViewState then replaces.
            this.UpdateAllLevelingInformation();
            // Assigning the state recomputes guidance and message for the state actually chosen
            // for this bridge.
            this.SetInitialViewState();

            // Activate leveling aid view.
            this.ShowView(ViewKeys.LevelingAid, navigationTicket);
        }

        /// <inheritdoc />
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Reset previously changed state.
            this.inclinometer.InFastMode = this.initialInclinometerIsFastMode;

            // Fast mode is restored while the inclinometer is still referenced. ReleaseResources
            // nulls that reference, so it has to stay the last step.
            this.HideView(ViewKeys.LevelingAid, navigationTicket);

            // Detach events.
            this.inclinometer.PropertyChanged -= this.OnInclinometerPropertyChanged;

            this.ReleaseResources();
        }

        #endregion

        #region NotifyPropertyChanged implementation

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Only the disposing path releases resources, and only once; every path still reaches
            // base.Dispose.
            if (disposing && !this.disposed)
            {
                this.ReleaseResources();

                this.disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        private void ReleaseResources()
        {
            // Only the reference is dropped; the PropertyChanged handler is detached in
            // OnLeaveContext. A handler call already queued on the GUI worker then finds null and
            // returns.
            this.inclinometer = null;
        }

        /// <summary>
        /// Result is set to false only after LeaveContext has been requested.
        /// </summary>
        private void HandleExitCommand()
        {
            // Exit and OK share this navigation: a SlideOutLeft ticket with a sequential trigger
            // strategy.
            this.LeaveContext(new NavigationTicket("SlideOutLeft", NavigationTriggerStrategy.Sequential));

            this.Result = false;
        }

        /// <summary>
        /// The adjustment is triggered before leaving. Result is set after HandleExitCommand so
        /// that OK ends with true, overriding the false set on exit.
        /// </summary>
        private void HandleOkCommand()
        {
            // The trigger handler is resolved from the service locator on each OK press instead of
            // being held in a field.
            ServiceLocator.Default.GetInstance<IAdjustmentTriggerHandler>().TriggerAfterLeveling();

            // Reuse the exit behavior.
            this.HandleExitCommand();

            this.Result = true;
        }

        /// <summary>
        /// Each wizard command only sets ViewState; the setter performs all the refreshing.
        /// </summary>
        private void HandleShowPreparationCommand()
        {
            this.ViewState = LevelingAidViewState.Preparation;
        }

        private void HandleShowGuidanceCommand()
        {
            this.ViewState = LevelingAidViewState.GuidanceInWizard;
        }

        private void HandleShowCompletionCommand()
        {
            this.ViewState = LevelingAidViewState.Completion;
        }

        private void HandleSwitchOrientationCommand()
        {
            // Flips a global balance setting, so the new orientation outlives this screen. The
            // message is not refreshed because it depends only on IsPreciousLBridge, not on the
            // orientation; for bridges other than L, the recomputed bubble and hints come out
            // unchanged.
            SystemSettings.Balance.IsTerminalOrientationRotated = !SystemSettings.Balance.IsTerminalOrientationRotated;
            this.UpdatePreciousLBridgeOrientation();
            this.UpdateBubblePosition();
            this.UpdateGuidance();
        }

        private void OnInclinometerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region CheckAccess

            // Events may arrive on any thread. The handler re-posts itself with the same arguments
            // to the GUI worker and returns, so the updates below always run on the GUI thread.
            if (!this.guiWorker.CheckAccess())
            {
                this.guiWorker.DoTask(() => this.OnInclinometerPropertyChanged(sender, e));

                return;
            }

            #endregion

            // A call queued on the worker may run after OnLeaveContext has released the
            // inclinometer; in that case it does nothing.
            if (this.inclinometer == null)
            {
                return;
            }

            // Events for any other property name match no case and are ignored.
            switch (e.PropertyName)
            {
                // A status change can move the bubble into another radius band and changes the
                // message, so everything is refreshed.
                case nameof(this.inclinometer.LevelStatus):
                    this.UpdateAllLevelingInformation();
                    break;

                // Needed to calculate angle (not needed when window is invisible).
                case nameof(this.inclinometer.TiltX):
                // Tilt changes leave the status and the message as they are, so only the bubble
                // and the foot hints are recomputed.
                case nameof(this.inclinometer.TiltY):
                    this.UpdateBubblePosition();
                    this.UpdateGuidance();
                    break;
            }
        }

        private void UpdateAllLevelingInformation()
        {
            // Status notifications come first, so the bound status flags are current before the
            // bubble, guidance and message are updated.
            this.UpdateLevelStatus();
            this.UpdateBubblePosition();
            this.UpdateGuidance();
            this.UpdateMessageText();
        }

        private void UpdateLevelStatus()
        {
            this.OnPropertyChanged(nameof(this.IsPerfectlyInLevel));
            this.OnPropertyChanged(nameof(this.IsInLevel));
            this.OnPropertyChanged(nameof(this.IsInLegalLimits));
            this.OnPropertyChanged(nameof(this.IsOutOfLevel));
            this.OnPropertyChanged(nameof(this.IsUnknown));
            this.OnPropertyChanged(nameof(this.IsInLevelOrPerfectlyInLevel));
            this.OnPropertyChanged(nameof(this.IsAcceptEnabled));
        }

        private void UpdateBubblePosition()
        {
            var levelStatus = this.inclinometer.LevelStatus;
            // With Unknown status the bubble keeps its last position.
            if (levelStatus == LevelStatus.Unknown)
            {
                return;
            }

            // Compute the angle.
            var tiltX = (double)this.inclinometer.TiltX;

            // Invert new tilt y because Laser Tool Top is upside down!
            var tiltY = (double)-this.inclinometer.TiltY;

            // For the vertical L orientation the axes are turned a quarter turn, which gives X =
            // -TiltY and Y = -TiltX in terms of the raw readings.
            if (this.IsPreciousLBridgeVertical)
            {
                var oldTiltX = tiltX;
                tiltX = tiltY;
                tiltY = -oldTiltX;
            }

            // The direction comes from the tilt vector, and only the distance from the centre is
            // banded below. At zero tilt Math.Atan2 returns 0, and the radius is also 0 in
            // PerfectlyInLevel.
            var angle = Math.Atan2(tiltY, tiltX);

            // Map from absolute angle units to radius (absolute spirit bubble coordinates).
            double absoluteRadius;
            // OutOfLevel pins the bubble to RadiusOuterCircle in the tilt direction, whatever the
            // tilt magnitude.
            if (levelStatus == LevelStatus.OutOfLevel)
            {
                absoluteRadius = RadiusOuterCircle;
            }
            else
            {
                double minRadius;
                double maxRadius;
                double minValue;
                double maxValue;

                // Each status selects a tilt band from minValue to maxValue and a radius band from
                // minRadius to maxRadius; the tilt magnitude is then mapped linearly from the
                // first band onto the second.
                switch (levelStatus)
                {
                    case LevelStatus.PerfectlyInLevel:

                        minRadius = 0;
                        maxRadius = RadiusInnerCircle - RadiusBubble;
                        minValue = 0;
                        maxValue = this.inclinometer.TiltThresholdPerfectlyInLevel;
                        break;

                    case LevelStatus.InLevel:

                        minRadius = RadiusInnerCircle - RadiusBubble;
                        maxRadius = RadiusOuterCircle - RadiusBubble;
                        minValue = this.inclinometer.TiltThresholdPerfectlyInLevel;
                        maxValue = (double)this.inclinometer.TiltThresholdInLevel;
                        break;

                    // Only InLegalLimits reaches this default, because Unknown returned earlier
                    // and OutOfLevel took the other branch.
                    default: // LevelStatus.InLegalLimits

                        minRadius = RadiusOuterCircle - RadiusBubble;
                        maxRadius = RadiusOuterCircle;
                        minValue = (double)this.inclinometer.TiltThresholdInLevel;
                        maxValue = (double)this.inclinometer.TiltThresholdInLegalLimits;
                        break;
                }

                // Tilt magnitude, the Euclidean length of the two tilt components.
                var diffTiltXYSquared = (tiltX * tiltX) + (tiltY * tiltY);
                var diffTiltXY = Math.Sqrt(diffTiltXYSquared);

                var inputValue = diffTiltXY - minValue;
                var inputRange = maxValue - minValue;
                var outputRange = maxRadius - minRadius;

                // Example: InLevel with thresholds 1.0 and 2.0 and a magnitude of 1.5 gives
                // inputValue 0.5, inputRange 1.0, outputRange 22 (27.5 minus 5.5), outputValue 11
                // and a radius of 16.5. A magnitude outside its band is not clamped.
                var outputValue = (outputRange * inputValue) / inputRange;

                absoluteRadius = minRadius + outputValue;
            }

            // Polar to Cartesian conversion; for example, radius 16.5 at angle 0 gives (16.5, 0).
            // The property setters then apply PositionTolerance.
            var coordinateX = Math.Cos(angle) * absoluteRadius;
            var coordinateY = Math.Sin(angle) * absoluteRadius;

            this.BubblePositionX = (float)coordinateX;
            this.BubblePositionY = (float)coordinateY;
        }

        /// <summary>
        /// Computes the eight foot hints from the current tilt, then writes only the rows that
        /// exist on this bridge.
        /// </summary>
        private void UpdateGuidance()
        {
            // Assume that no guidance should be active.
            var turnRearLeftFootCw = false;
            var turnRearLeftFootCcw = false;
            var turnRearRightFootCw = false;
            var turnRearRightFootCcw = false;
            var turnFrontLeftFootCw = false;
            var turnFrontLeftFootCcw = false;
            var turnFrontRightFootCw = false;
            var turnFrontRightFootCcw = false;

            // Check.
            if (this.IsGuidanceShown)
            {
                var levelStatus = this.inclinometer.LevelStatus;
                // No hints are given while the balance is perfectly level, while the status is
                // unknown, or outside the guidance states.
                if (levelStatus != LevelStatus.PerfectlyInLevel
                    && levelStatus != LevelStatus.Unknown)
                {
                    // Unlike UpdateBubblePosition, this method does not invert the raw TiltY; for
                    // the vertical L orientation, X becomes -TiltY and Y becomes TiltX.
                    var tiltX = this.inclinometer.TiltX;
                    var tiltY = this.inclinometer.TiltY;

                    if (this.IsPreciousLBridgeVertical)
                    {
                        var oldTiltX = tiltX;
                        tiltX = -tiltY;
                        tiltY = oldTiltX;
                    }

                    // Diagonal cases are tested first: when both axes exceed the dead band, two
                    // diagonally opposite feet turn in opposite senses. When only one axis exceeds
                    // it, all four feet turn. Example with offset 0.707: tiltX 1.0 and tiltY 0.2
                    // miss the diagonal tests and reach tiltX > offset, which sets rear-left Cw,
                    // rear-right Ccw, front-left Cw and front-right Ccw. When both axes are inside
                    // the band, no hint is set.
                    if ((tiltX > this.offset) && (tiltY > this.offset))
                    {
                        turnRearRightFootCcw = true;
                        turnFrontLeftFootCw = true;
                    }
                    else if ((tiltX > this.offset) && (tiltY < -this.offset))
                    {
                        turnRearLeftFootCw = true;
                        turnFrontRightFootCcw = true;
                    }
                    else if ((tiltX < -this.offset) && (tiltY < -this.offset))
                    {
                        turnRearRightFootCw = true;
                        turnFrontLeftFootCcw = true;
                    }
                    else if ((tiltX < -this.offset) && (tiltY > this.offset))
                    {
                        turnRearLeftFootCcw = true;
                        turnFrontRightFootCw = true;
                    }
                    else if (tiltX > this.offset)
                    {
                        turnRearLeftFootCw = true;
                        turnRearRightFootCcw = true;
                        turnFrontLeftFootCw = true;
                        turnFrontRightFootCcw = true;
                    }
                    else if (tiltX < -this.offset)
                    {
                        turnRearLeftFootCcw = true;
                        turnRearRightFootCw = true;
                        turnFrontLeftFootCcw = true;
                        turnFrontRightFootCw = true;
                    }
                    else if (tiltY > this.offset)
                    {
                        turnRearLeftFootCcw = true;
                        turnRearRightFootCcw = true;
                        turnFrontLeftFootCw = true;
                        turnFrontRightFootCw = true;
                    }
                    else if (tiltY < -this.offset)
                    {
                        turnRearLeftFootCw = true;
                        turnRearRightFootCw = true;
                        turnFrontLeftFootCcw = true;
                        turnFrontRightFootCcw = true;
                    }
                }
            }

            // Update status.
            if (this.hasFootsInTheRear)
            {
                // Rear-left hints are always false for the L bridge, so only its rear-right foot
                // is guided in the rear row.
                var isPreciousLBridge = this.IsPreciousLBridge;
                this.TurnRearLeftFootCw = isPreciousLBridge ? false : turnRearLeftFootCw;
                this.TurnRearLeftFootCcw = isPreciousLBridge ? false : turnRearLeftFootCcw;
                this.TurnRearRightFootCw = turnRearRightFootCw;
                this.TurnRearRightFootCcw = turnRearRightFootCcw;
            }

            if (this.hasFootsInTheFront)
            {
                this.TurnFrontLeftFootCw = turnFrontLeftFootCw;
                this.TurnFrontLeftFootCcw = turnFrontLeftFootCcw;
                this.TurnFrontRightFootCw = turnFrontRightFootCw;
                this.TurnFrontRightFootCcw = turnFrontRightFootCcw;
            }
        }

        private void UpdateMessageText()
        {
            switch (this.ViewState)
            {
                case LevelingAidViewState.Preparation:
                    // The L bridge gets its own text, and every other bridge uses the
                    // S-bridge-with-clips text. The translated name of the Next action is passed
                    // in as a format argument.
                    var preparationText = this.IsPreciousLBridge
                                              ? "{LevelingAidViewMessagePreparationPreciousLBridge}"
                                              : "{LevelingAidViewMessagePreparationPreciousSBridgeWithClips}";
                    this.MessageText = LocalizationHelper.Translate(preparationText, LocalizationHelper.Translate("{GlobalWorkactionNext}"));
                    break;

                case LevelingAidViewState.GuidanceNotInWizard:
                case LevelingAidViewState.GuidanceInWizard:
                    // The key is built from the LevelStatus member name; for example, InLevel
                    // gives {LevelingAidViewMessageInLevel}, so each status member needs a
                    // matching localization key.
                    this.MessageText = LocalizationHelper.Translate("{LevelingAidViewMessage" + this.inclinometer.LevelStatus + "}");
                    break;

                case LevelingAidViewState.Completion:
                    var completionText = this.IsPreciousLBridge
                                             ? "{LevelingAidViewMessageCompletionPreciousLBridge}"
                                             : "{LevelingAidViewMessageCompletionPreciousSBridgeWithClips}";
                    this.MessageText = LocalizationHelper.Translate(completionText, LocalizationHelper.Translate("{GlobalWorkactionFinalizationPageFinish}"));
                    break;

                default:
                    // Reached only for values outside the four declared states.
                    throw new InvalidOperationException("Unknown view state: " + this.ViewState);
            }

            // MessageText has a private auto setter that raises nothing, so the change is notified
            // here once, after whichever branch ran.
            this.OnPropertyChanged(nameof(this.MessageText));
        }

        /// <summary>
        /// Reads the balance info from the bridge and determines whether the feet can be controlled or need to be checked.
        /// </summary>
        private void UpdateBridgeInformation()
        {
            BridgeType bridgeType = ServiceLocator.Default.GetInstance<IBridgeInfo>().BridgeType;
            ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            PositionFeetVariant posFeetVariant = loadcellSettings.PositionFeetVariant;

            // IsPipetteCheckBridge and IsModulusBridge both require BridgeType.ANT and exclude
            // each other. IsPreciousSBridgeWithClips implies IsPreciousSBridge, and the S and L
            // checks accept different feet variants, so those two exclude each other.
            IsPipetteCheckBridge = (bridgeType == BridgeType.ANT) && BalanceModelDesignationBuilder.IsPipetteCheckBridge(loadcellSettings.BridgeType);
            IsMagnusBridge = bridgeType == BridgeType.MTSmallModulo;
            IsPreciousSBridge = CheckIsPreciousSBridge(bridgeType, posFeetVariant);
            IsPreciousSBridgeWithClips = CheckIsPreciousSBridgeWithClips(bridgeType, posFeetVariant);
            IsPreciousLBridge = CheckIsPreciousLBridge(bridgeType, posFeetVariant);
            IsModulusBridge = bridgeType == BridgeType.ANT && !this.IsPipetteCheckBridge;

            // To determine where the footings are meant to be.
            this.hasFootsInTheRear = this.IsMagnusBridge || this.IsPreciousLBridge;
            // Example: the L bridge has both rows, IsMagnusBridge only the rear row, and Modulus,
            // pipette-check or S bridges only the front row. A bridge matching none of these has
            // neither row, so no hint is ever shown for it.
            this.hasFootsInTheFront = this.IsPreciousSBridge || this.IsPreciousLBridge || this.IsModulusBridge || this.IsPipetteCheckBridge;

            // The orientation flags depend on IsPreciousLBridge, so they are set only after it.
            this.UpdatePreciousLBridgeOrientation();
        }

        private void UpdatePreciousLBridgeOrientation()
        {
            // Notified explicitly because SwitchOrientationCommand can change the setting while
            // the view is open.
            var isOrientationRotated = SystemSettings.Balance.IsTerminalOrientationRotated;
            this.IsPreciousLBridgeHorizontal = this.IsPreciousLBridge && !isOrientationRotated;
            this.IsPreciousLBridgeVertical = this.IsPreciousLBridge && isOrientationRotated;
            this.OnPropertyChanged(nameof(this.IsPreciousLBridgeHorizontal));
            this.OnPropertyChanged(nameof(this.IsPreciousLBridgeVertical));
        }

        private void SetInitialViewState()
        {
            // Only the S bridge with clips and the L bridge start the wizard at Preparation. Every
            // other bridge goes straight to guidance outside the wizard, where OK is visible at
            // once.
            if (this.IsPreciousSBridgeWithClips || this.IsPreciousLBridge)
            {
                this.ViewState = LevelingAidViewState.Preparation;
            }
            else
            {
                this.ViewState = LevelingAidViewState.GuidanceNotInWizard;
            }
        }

        /// <summary>
        /// All three bridge checks require BridgeType.MT80_120_200Delta_410; any other type gives
        /// false whatever the feet variant.
        /// </summary>
        private static bool CheckIsPreciousSBridge(BridgeType bridgeType, PositionFeetVariant feetVariant)
        {
            if (bridgeType != BridgeType.MT80_120_200Delta_410)
            {
                return false;
            }

            return feetVariant == PositionFeetVariant.SBridgeWithClipsInside || feetVariant == PositionFeetVariant.SBridgeWithoutClips;
        }

        private static bool CheckIsPreciousSBridgeWithClips(BridgeType bridgeType, PositionFeetVariant feetVariant)
        {
            if (bridgeType != BridgeType.MT80_120_200Delta_410)
            {
                return false;
            }

            return feetVariant == PositionFeetVariant.SBridgeWithClipsInside;
        }

        private static bool CheckIsPreciousLBridge(BridgeType bridgeType, PositionFeetVariant feetVariant)
        {
            if (bridgeType != BridgeType.MT80_120_200Delta_410)
            {
                return false;
            }

            return feetVariant == PositionFeetVariant.LBridgeWithoutClips_SBridgeAttachedToPrecisePlate
                   || feetVariant == PositionFeetVariant.LBridgeWithoutClips_SBridgeAttachedToMonoblock;
        }

        #endregion

        /// <summary>
        /// Preparation is the first member, so it is the default value of viewState until
        /// SetInitialViewState runs.
        /// </summary>
        private enum LevelingAidViewState
        {
            Preparation,
            GuidanceNotInWizard,
            GuidanceInWizard,
            Completion
        }
    }
}
