/*
 * Drives a progress popup for a running load-cell adjustment: it follows the adjustment's state
 * changes and turns them into a step counter such as "2/5", a status message, a title and a set of
 * boolean step flags that the view binds to. On entering the navigation context it takes the
 * adjustment currently in execution from the adjustment service, subscribes to its PropertyChanged
 * event and picks a first step from the adjustment type and method. Later "AdjustmentState"
 * notifications are moved to the UI dispatcher and routed by method to a step-mapping helper, and
 * each helper calls EnterStep. EnterStep always clears the previous step's flag through LeaveStep
 * before setting the new one, so normally one flag is raised at a time. Leaving the context
 * unsubscribes, clears the last flag and hides the view.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Base;
    using Devices.Loadcell;
    using Devices.MtRpc.Adjustment;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.BaseFramework.Ioc;

    /// <summary>
    /// View model of the popup for the internal adjustment progress wizard.
    /// </summary>   
    public class InternalAdjustmentProgressWizardPopupViewModel : PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableViewModel
    {
        #region properties
        /// <summary>
        /// Indicates if zero step is active.
        /// </summary>
        private bool _isAdjustmentZeroActive;

        /// <summary>
        /// Indicates if two weights are needed for adjustment step.
        /// </summary>
        private bool _isAdjustmentTwoWeightsStep;

        /// <summary>
        /// Indicates if left weight step is requested.
        /// </summary>
        private bool _isAdjustmentLeftWeightStep;

        /// <summary>
        /// Indicates if right weight step is requested.
        /// </summary>
        private bool _isAdjustmentRightWeightStep;

        /// <summary>
        /// Indicates if zero step of As-Left Test is active.
        /// </summary>
        private bool _isAsLeftTestZeroActive;

        /// <summary>
        /// Indicates if load step of As-Left Test is active.
        /// </summary>
        private bool _isAsLeftTestLoadStep;

        /// <summary>
        /// Represents the current adjustment step
        /// </summary>
        private string _stepNumber;

        /// <summary>
        /// Represents the message of the current step
        /// </summary>
        private string _stepMessage;

        /// <summary>
        /// The current internal adjustment step.
        /// </summary>
        private InternalAdjustmentStep _currentStep;

        /// <summary>
        /// Indicates whether or not the next button is enabled.
        /// </summary>
        private bool _isNextButtonEnabled;

        /// <summary>
        /// The adjustment service.
        /// </summary>
        private readonly IAdjustmentService _adjustmentService;

        /// <summary>
        /// Indicates whether adjustment is running or as-left test.
        /// </summary>
        private bool _isAdjustmentRunning;

        /// <summary>
        /// Stores the adjustment method.
        /// </summary>
        private AdjustmentMethod _adjustmentMethod;

        /// <summary>
        /// Stores the adjustment type.
        /// </summary>
        private AdjustmentType _adjustmentType;

        /// <summary>
        /// The title of the wizard.
        /// </summary>
        private string _title;

        /// <summary>
        /// The adjustment that is currently running.
        /// </summary>
        private BaseAdjustment _adjustmentInExecution;

        /// <summary>
        /// Stores the internal weight count for 1 or 2 weights.
        /// </summary>
        private int _internalWeightCount;
        #endregion

        #region domain

        /// <summary>
        /// Shared descriptor for all instances; it is handed to the base constructor, and
        /// MapProperties registers on it the name-to-getter pairs the framework uses to read
        /// bindable values.
        /// </summary>
        private static readonly ITypeDescriptor<InternalAdjustmentProgressWizardPopupViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<InternalAdjustmentProgressWizardPopupViewModel>();

        /// <summary>
        /// Registers each bindable property by name with a getter lambda. IsZeroActive and
        /// IsAdjustmentActive have no entry here; the view sees their effect only through the
        /// underlying flags they write to.
        /// </summary>
        protected static void MapProperties()
        {
            TypeDescriptor.MapProperty<ICommand>("CancelCommand", model => model.CancelCommand);
            TypeDescriptor.MapProperty<ICommand>("NextCommand", model => model.NextCommand);
            TypeDescriptor.MapProperty("IsAdjustmentLeftWeightStep", model => model.IsAdjustmentLeftWeightStep);
            TypeDescriptor.MapProperty("IsAdjustmentRightWeightStep", model => model.IsAdjustmentRightWeightStep);
            TypeDescriptor.MapProperty("IsAdjustmentTwoWeightsStep", model => model.IsAdjustmentTwoWeightsStep);
            TypeDescriptor.MapProperty("IsAdjustmentZeroActive", model => model.IsAdjustmentZeroActive);
            TypeDescriptor.MapProperty("IsAsLeftTestLoadStep", model => model.IsAsLeftTestLoadStep);
            TypeDescriptor.MapProperty("IsAsLeftTestZeroActive", model => model.IsAsLeftTestZeroActive);
            TypeDescriptor.MapProperty("IsNextButtonEnabled", model => model.IsNextButtonEnabled);
            TypeDescriptor.MapProperty("StepMessage", model => model.StepMessage);
            TypeDescriptor.MapProperty("StepNumber", model => model.StepNumber);
            TypeDescriptor.MapProperty("Title", model => model.Title);
        }
        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalAdjustmentProgressWizardPopupViewModel"/> class.
        /// </summary>
        /// <param name="context">
        /// The navigation context of this view model.
        /// </param>
        /// <param name="navigationRoot">
        /// The parent navigation root of this view model.
        /// </param>
        public InternalAdjustmentProgressWizardPopupViewModel(
            PRIRONOR.Spectra.GuiFramework.Navigation.IContext context,
            PRIRONOR.Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // Resolved once per instance; OnEnterContext checks it for null before reading the
            // adjustment in execution.
            _adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            // Cancel only forwards to the adjustment GUI service. This view model does not change
            // its own steps or flags here; they change when the adjustment reports a new state or
            // the context is left.
            CancelCommand = new RelayCommand(this.HandleCancelCommand);
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the next command.
        /// </summary>
        /// <value>
        /// The next command.
        /// </value>
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "Might be used in the future.")]
        public ICommand NextCommand { get; private set; }

        /// <summary>
        /// Gets or sets the step number text.
        /// </summary>
        /// <value>
        /// The step number text.
        /// </value>
        public string StepNumber
        {
            get
            {
                return _stepNumber;
            }

            set
            {
                // The equality check keeps repeated writes of the same text silent, so EnterStep
                // and UpdateAdjustmentStep can set the same "n/m" value twice without raising a
                // second StepNumber notification.
                if (_stepNumber == value)
                {
                    return;
                }

                _stepNumber = value;
                this.OnPropertyChanged("StepNumber");
            }
        }

        /// <summary>
        /// Gets or sets the step message text.
        /// </summary>
        /// <value>
        /// The step message text.
        /// </value>
        public string StepMessage
        {
            get
            {
                return _stepMessage;
            }

            set
            {
                if (_stepMessage == value)
                {
                    return;
                }

                _stepMessage = value;
                this.OnPropertyChanged("StepMessage");
            }
        }

        /// <summary>
        /// Gets or sets the title of the internal adjustment wizard.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                this.OnPropertyChanged("Title"); 
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the NextButton should be enabled.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get
            {
                return _isNextButtonEnabled;
            }

            set
            {
                // The same no-op-on-equal rule applies to every flag setter below, which lets
                // LeaveStep clear a flag that is already false without notifying the view.
                if (_isNextButtonEnabled == value)
                {
                    return;
                }

                _isNextButtonEnabled = value;
                this.OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the zero action will be expected.
        /// </summary>
        public bool IsAdjustmentZeroActive
        {
            get
            {
                return _isAdjustmentZeroActive;
            }

            set
            {
                if (_isAdjustmentZeroActive == value)
                {
                    return;
                }

                _isAdjustmentZeroActive = value;
                this.OnPropertyChanged("IsAdjustmentZeroActive");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the step for two weights is active.
        /// </summary>
        public bool IsAdjustmentTwoWeightsStep
        {
            get 
            { 
                return _isAdjustmentTwoWeightsStep; 
            }

            set
            {
                if (_isAdjustmentTwoWeightsStep == value)
                {
                    return;
                }

                _isAdjustmentTwoWeightsStep = value;
                this.OnPropertyChanged("IsAdjustmentTwoWeightsStep");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the step for left weight is active.
        /// </summary>
        public bool IsAdjustmentLeftWeightStep
        {
            get
            {
                return _isAdjustmentLeftWeightStep;
            }

            set
            {
                if (_isAdjustmentLeftWeightStep == value)
                {
                    return;
                }

                _isAdjustmentLeftWeightStep = value;
                this.OnPropertyChanged("IsAdjustmentLeftWeightStep");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the step for the right weight is active.
        /// </summary>
        public bool IsAdjustmentRightWeightStep
        {
            get
            {
                return _isAdjustmentRightWeightStep;
            }

            set
            {
                if (_isAdjustmentRightWeightStep == value)
                {
                    return;
                }

                _isAdjustmentRightWeightStep = value;
                this.OnPropertyChanged("IsAdjustmentRightWeightStep");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the zero action of an as-left test will be expected.
        /// </summary>
        public bool IsAsLeftTestZeroActive
        {
            get
            {
                return _isAsLeftTestZeroActive;
            }

            set
            {
                if (_isAsLeftTestZeroActive == value)
                {
                    return;
                }

                _isAsLeftTestZeroActive = value;
                this.OnPropertyChanged("IsAsLeftTestZeroActive");
            }
        }

        /// <summary>
        /// Gets or sets value indicating if the load action of an as-left test will be expected.
        /// </summary>
        public bool IsAsLeftTestLoadStep
        {
            get
            {
                return _isAsLeftTestLoadStep;
            }

            set
            {
                if (_isAsLeftTestLoadStep == value)
                {
                    return;
                }

                _isAsLeftTestLoadStep = value;
                this.OnPropertyChanged("IsAsLeftTestLoadStep");
            }
        }

        /// <summary>
        /// Routes the "zero" flag by the number of internal weights read in OnEnterContext. With
        /// more than one weight it maps to IsAdjustmentZeroActive; with one or none it maps to
        /// IsAsLeftTestZeroActive. EnterStep and LeaveStep both go through this property, so they
        /// hit the same flag as long as the weight count stays unchanged.
        /// </summary>
        public bool IsZeroActive
        {
            get
            {
                // Example: with _internalWeightCount = 2 this returns IsAdjustmentZeroActive. With
                // 1 it returns IsAsLeftTestZeroActive, even during an as-found step.
                return _internalWeightCount > 1 ? this.IsAdjustmentZeroActive : this.IsAsLeftTestZeroActive;
            }
            private set
            {
                // The setter takes the same branch as the getter, so writing then reading this
                // property reaches one underlying flag.
                if (_internalWeightCount > 1)
                {
                    this.IsAdjustmentZeroActive = value;
                }
                else
                {
                    this.IsAsLeftTestZeroActive = value;
                }
            }
        }

        /// <summary>
        /// Routes the "load" flag the same way as IsZeroActive. With more than one internal weight
        /// it maps to IsAdjustmentTwoWeightsStep; otherwise it maps to IsAsLeftTestLoadStep.
        /// </summary>
        public bool IsAdjustmentActive
        {
            get
            {
                // Example: a loadcell with one internal weight in AsFoundFirstLoad raises
                // IsAsLeftTestLoadStep, not IsAdjustmentTwoWeightsStep.
                return _internalWeightCount > 1 ? this.IsAdjustmentTwoWeightsStep : this.IsAsLeftTestLoadStep;
            }
            private set
            {
                if (_internalWeightCount > 1)
                {
                    this.IsAdjustmentTwoWeightsStep = value;
                }
                else
                {
                    this.IsAsLeftTestLoadStep = value;
                }
            }
        }

        /// <summary>
        /// Called when the context is entered.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnEnterContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            // The weight count must be stored before any EnterStep call below, because
            // IsZeroActive and IsAdjustmentActive branch on it.
            var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            _internalWeightCount = loadcell.InternalWeightCount;

            // This writes the backing field directly, so no IsNextButtonEnabled change
            // notification is raised here.
            _isNextButtonEnabled = false;

            // If the service or its adjustment in execution is null, nothing is subscribed, and
            // _adjustmentType and _adjustmentMethod keep whatever values they held before this
            // call.
            if (_adjustmentService != null)
            {
                _adjustmentInExecution = _adjustmentService.AdjustmentInExecution;
                if (_adjustmentInExecution != null)
                {
                    // This subscription is what feeds all later step changes; OnLeaveContext
                    // removes it again using the stored _adjustmentInExecution reference.
                    _adjustmentInExecution.PropertyChanged += this.OnAdjustmentPropertyChanged;

                    _adjustmentType = _adjustmentInExecution.AdjustmentType;
                    _adjustmentMethod = _adjustmentInExecution.Method;
                }
            }

            // Chooses the first step from type and method. A combination not listed here, or a
            // type other than Internal and Recalibration, enters no step and leaves the flags
            // untouched until a state change arrives.
            switch (_adjustmentType)
            {
                case AdjustmentType.Internal:
                    switch (_adjustmentMethod)
                    {
                        // Gain-factor adjustments show no step on entry; only the running message
                        // and the title are set below.
                        case AdjustmentMethod.GainFactor:
                            break;
                        case AdjustmentMethod.Standard:
                        case AdjustmentMethod.Linearization:
                        case AdjustmentMethod.LinearizationReduced:
                            this.EnterStep(InternalAdjustmentStep.AsFoundFirstZero);
                            break;
                        case AdjustmentMethod.InternalUser:
                            this.EnterStep(InternalAdjustmentStep.UserInternalCalFirstZero);
                            break;
                    }

                    break;
                // Recalibration maps PartialAsFound and Linearization to the as-found sequence.
                // The factory methods get their own first-zero steps, and InternalUser gets the
                // user internal sequence.
                case AdjustmentType.Recalibration:
                    switch (_adjustmentMethod)
                    {
                        // These three methods enter no initial step. OnAdjustmentStateChanged also
                        // ignores them, so their popup shows only the message and the title.
                        case AdjustmentMethod.GainFactor:
                        case AdjustmentMethod.AdjustedToGainFactor:
                        case AdjustmentMethod.StandardPartial:
                            break;
                        case AdjustmentMethod.PartialAsFound:
                            this.EnterStep(InternalAdjustmentStep.AsFoundFirstZero);
                            break;
                        case AdjustmentMethod.FactoryInternalCal:
                            this.EnterStep(InternalAdjustmentStep.FactoryInternalCalFirstZero);
                            break;
                        case AdjustmentMethod.FactoryStandardCal:
                            this.EnterStep(InternalAdjustmentStep.FactoryStandardCalFirstZero);
                            break;
                        case AdjustmentMethod.Linearization:
                            this.EnterStep(InternalAdjustmentStep.AsFoundFirstZero);
                            break;
                        case AdjustmentMethod.InternalUser:
                            this.EnterStep(InternalAdjustmentStep.UserInternalCalFirstZero);
                            break;
                    }

                    break;
            }

            // Set after the initial step, so the popup always opens with the "adjustment running"
            // message, whichever step was chosen.
            this.StepMessage = LocalizationHelper.Translate("{InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning}");
            // Marks the adjustment phase. EnterDefaultAdjustmentStep and EnterUserInternalCalStep
            // read this flag to choose between the adjustment steps and the as-left test steps,
            // and they clear it at the adjustment's second zero.
            _isAdjustmentRunning = true;

            // The title depends on _adjustmentType and _adjustmentMethod, so it must be computed
            // after they are read above.
            this.Title = this.GetTitle();

            // The view is shown only after the title, message and first step are set, so it opens
            // with those values already in place.
            this.ShowView(Gui.Navigation.ViewKeys.InternalAdjustmentProgressWizardPopup, navigationTicket);
        }
            
        /// <summary>
        /// For Internal adjustments the title is a fixed translated text. For any other type it is
        /// the translated name of the adjustment method, for example the method FactoryInternalCal
        /// for a recalibration.
        /// </summary>
        private string GetTitle()
        {
            var adjustmentType = _adjustmentType;
            // The local copy only feeds the comparison; the result depends only on the two stored
            // fields.
            return adjustmentType == AdjustmentType.Internal ? LocalizationHelper.Translate("{GlobalAdjustmentInternal}") : ValueTranslator.TranslateEnum(_adjustmentMethod);
        }

        /// <summary>
        /// Called when the context is left.
        /// </summary>
        /// <param name="navigationTicket">
        /// The navigation ticket.
        /// </param>
        public override void OnLeaveContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
        {
            // Unsubscribing and dropping the reference stops state changes of the old adjustment
            // from reaching this instance after it has left the context.
            if (_adjustmentInExecution != null)
            {
                _adjustmentInExecution.PropertyChanged -= this.OnAdjustmentPropertyChanged;
                _adjustmentInExecution = null;
            }

            // Clears the flag of the last entered step, so the view is not left with an active
            // flag. _currentStep itself is not reset.
            this.LeaveStep(_currentStep);

            // Hides the same view key that OnEnterContext showed.
            this.HideView(Gui.Navigation.ViewKeys.InternalAdjustmentProgressWizardPopup);
        }

        /// <summary>
        /// Event handler for the adjustment in execution. It reacts only to "AdjustmentState" from
        /// a BaseAdjustment sender, and it makes sure the step update runs on the UI dispatcher
        /// thread.
        /// </summary>
        private void OnAdjustmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every other property change of the adjustment is ignored, so the popup follows only
            // state transitions.
            if (!e.PropertyName.Equals("AdjustmentState"))
            {
                return;
            }

            var adjustment = sender as BaseAdjustment;
            if (adjustment == null)
            {
                return;
            }

            // Property change notifications raised by the view model must run on the UI thread.
            // Off that thread the update is queued with BeginInvoke and runs later,
            // asynchronously.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                // The captured adjustment is passed on, so the queued call reads Method and
                // AdjustmentState when it runs, not at the time it was queued.
                Application.Current.Dispatcher.BeginInvoke((Action)(() => this.OnAdjustmentStateChanged(adjustment)));
                return;
            }

            this.OnAdjustmentStateChanged(adjustment);
        }

        /// <summary>
        /// Reads the method and current state from the adjustment and hands the state to the helper
        /// for that method family. Methods not listed here, such as GainFactor,
        /// AdjustedToGainFactor or StandardPartial, cause no step change.
        /// </summary>
        private void OnAdjustmentStateChanged(BaseAdjustment adjustment)
        {
            var adjustmentMethod = adjustment.Method;
            var adjustmentState = adjustment.AdjustmentState;

            // PartialAsFound, Standard and both linearization methods share the five-step as-found
            // sequence, followed by the three-step as-left test.
            if (adjustmentMethod == AdjustmentMethod.PartialAsFound ||
                adjustmentMethod == AdjustmentMethod.Standard ||
                adjustmentMethod == AdjustmentMethod.Linearization ||
                adjustmentMethod == AdjustmentMethod.LinearizationReduced)
            {
                this.EnterDefaultAdjustmentStep(adjustmentState);
            }

            // The factory methods and InternalUser never match the first branch, so the returns
            // only end the checks early; they do not change which helper runs.
            if (adjustmentMethod == AdjustmentMethod.FactoryStandardCal)
            {
                this.EnterFactoryStandardCalStep(adjustmentState);
                return;
            }

            if (adjustmentMethod == AdjustmentMethod.FactoryInternalCal)
            {
                this.EnterFactoryInternalCalStep(adjustmentState);
                return;
            }

            // User internal calibration runs its adjustment steps first and then an as-left test,
            // switching at the second zero.
            if (adjustmentMethod == AdjustmentMethod.InternalUser)
            {
                this.EnterUserInternalCalStep(adjustmentState);
            }
        }

        /// <summary>
        /// Maps factory internal calibration states onto a three-step sequence (1/3, 2/3, 3/3). Any
        /// other state leaves the current step unchanged.
        /// </summary>
        private void EnterFactoryInternalCalStep(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.PreAdjustmentZero:
                    this.StepMessage = LocalizationHelper.Translate("{InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning}");
                    this.EnterStep(InternalAdjustmentStep.FactoryInternalCalFirstZero);
                    break;
                case AdjustmentState.FirstLoad:
                    this.EnterStep(InternalAdjustmentStep.FactoryInternalCalFirstLoad);
                    break;
                case AdjustmentState.LoadadjustSecondZero:
                    this.EnterStep(InternalAdjustmentStep.FactoryInternalCalSecondZero);
                    break;
            }
        }

        /// <summary>
        /// Maps user internal calibration states either onto the user calibration steps or onto the
        /// as-left steps, depending on _isAdjustmentRunning. Each state keeps its position: the
        /// first zero shows 1/3, the load 2/3 and the second zero 3/3 in both phases.
        /// </summary>
        private void EnterUserInternalCalStep(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.PreAdjustmentZero:
                    // The message is set only at the first zero of each phase. The later states
                    // keep whatever message that first zero set.
                    this.StepMessage = _isAdjustmentRunning ? LocalizationHelper.Translate("{InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning}") : LocalizationHelper.Translate("{InternalAdjustmentAsLeftTestRunningMessage}");
                    this.EnterStep(_isAdjustmentRunning ? InternalAdjustmentStep.UserInternalCalFirstZero : InternalAdjustmentStep.AsLeftFirstZero);
                    break;
                case AdjustmentState.FirstLoad:
                    this.EnterStep(_isAdjustmentRunning ? InternalAdjustmentStep.UserInternalCalFirstLoad : InternalAdjustmentStep.AsLeftLoad);
                    break;
                case AdjustmentState.LoadadjustSecondZero:
                    this.EnterStep(_isAdjustmentRunning ? InternalAdjustmentStep.UserInternalCalSecondZero : InternalAdjustmentStep.AsLeftSecondZero);
                    // Cleared after entering the second zero. The step shown now is still
                    // UserInternalCalSecondZero, and the next PreAdjustmentZero starts the as-left
                    // test with AsLeftFirstZero and the as-left message.
                    _isAdjustmentRunning = false;
                    break;
            }
        }

        /// <summary>
        /// Maps factory standard calibration states onto a seven-step counter. Only some positions
        /// are produced from states: first zero 1/7, first load 2/7, second zero 3/7, third load
        /// 6/7 and adjusted zero 7/7.
        /// </summary>
        private void EnterFactoryStandardCalStep(AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.PreAdjustmentZero:
                    this.StepMessage = LocalizationHelper.Translate("{InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning}");
                    this.EnterStep(InternalAdjustmentStep.FactoryStandardCalFirstZero);
                    break;
                case AdjustmentState.FirstLoad:
                    this.EnterStep(InternalAdjustmentStep.FactoryStandardCalFirstLoad);
                    break;
                case AdjustmentState.LoadadjustSecondZero:
                    this.EnterStep(InternalAdjustmentStep.FactoryStandardCalSecondZero);
                    break;
                // ThirdLoad is shown as step 6 of 7, not 4. UpdateStep can also enter this step
                // directly.
                case AdjustmentState.ThirdLoad:
                    this.EnterStep(InternalAdjustmentStep.FactoryStandardCalThirdLoad);
                    break;
                // AdjustedZero ends the sequence at 7/7 with the zero flag raised.
                case AdjustmentState.AdjustedZero:
                    this.EnterStep(InternalAdjustmentStep.FactoryStandardCalFourthZero);
                    break;
            }
        }

        /// <summary>
        /// Drives the as-found sequence and the as-left test that follows it for standard, partial
        /// and linearization methods. The _isAdjustmentRunning flag selects which state-to-step
        /// table applies.
        /// </summary>
        private void EnterDefaultAdjustmentStep(AdjustmentState adjustmentState)
        {
            // While the adjustment is running there are five steps. Example: FirstLoad shows "2/5"
            // with the load flag, SecondLoad "3/5" with the left-weight flag, and ThirdLoad "4/5"
            // with the right-weight flag.
            if (_isAdjustmentRunning)
            {
                switch (adjustmentState)
                {
                    case AdjustmentState.PreAdjustmentZero:
                        this.StepMessage = LocalizationHelper.Translate("{InternalAdjustmentProgressWizardPopupMessageAdjustmentRunning}");
                        this.EnterStep(InternalAdjustmentStep.AsFoundFirstZero);
                        break;
                    case AdjustmentState.FirstLoad:
                        this.EnterStep(InternalAdjustmentStep.AsFoundFirstLoad);
                        break;
                    case AdjustmentState.SecondLoad:
                        this.EnterStep(InternalAdjustmentStep.AsFoundSecondLoad);
                        break;
                    case AdjustmentState.ThirdLoad:
                        this.EnterStep(InternalAdjustmentStep.AsFoundThirdLoad);
                        break;
                    case AdjustmentState.LoadadjustSecondZero:
                        // Cleared before entering the step, but the step entered is still the
                        // as-found second zero (5/5). Only the next PreAdjustmentZero uses the
                        // as-left table.
                        _isAdjustmentRunning = false;
                        this.EnterStep(InternalAdjustmentStep.AsFoundSecondZero);
                        break;
                }
            }
            else
            {
                // In the as-left phase only three states are mapped. SecondLoad and ThirdLoad
                // change nothing here.
                switch (adjustmentState)
                {
                    case AdjustmentState.PreAdjustmentZero:
                        // EnterStep below writes the same "n/3" text again, so the StepNumber
                        // setter's equality check keeps the second write silent.
                        this.UpdateAdjustmentStep(1, 3);
                        this.StepMessage = LocalizationHelper.Translate("{InternalAdjustmentAsLeftTestRunningMessage}");
                        this.EnterStep(InternalAdjustmentStep.AsLeftFirstZero);
                        break;
                    case AdjustmentState.FirstLoad:
                        this.UpdateAdjustmentStep(2, 3);
                        this.EnterStep(InternalAdjustmentStep.AsLeftLoad);
                        break;
                    case AdjustmentState.LoadadjustSecondZero:
                        this.UpdateAdjustmentStep(3, 3);
                        this.EnterStep(InternalAdjustmentStep.AsLeftSecondZero);
                        break;
                }
            }
        }

        /// <summary>
        /// Formats the counter as "current/total", for example (3, 7) gives "3/7". The invariant
        /// culture keeps the digits independent of the UI language. No range check is done on the
        /// values.
        /// </summary>
        private void UpdateAdjustmentStep(int currentStep, int totalSteps)
        {
            this.StepNumber = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", currentStep, totalSteps);
        }

        /// <summary>
        /// Resolves the GUI service each time Cancel runs, not once at construction like the
        /// adjustment service.
        /// </summary>
        private void HandleCancelCommand()
        {
            ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().Cancel();
        }

        /// <summary>
        /// Single entry point for changing steps: it clears the previous step's flag, remembers the
        /// new step, then sets the counter and raises the flag that belongs to the new step. A step
        /// not listed only updates _currentStep, and no flag is raised.
        /// </summary>
        private void EnterStep(InternalAdjustmentStep step)
        {
            // Without this call, flags from earlier steps would stay true and several step
            // indicators would show at once. On the first call, _currentStep holds whatever the
            // field contained before.
            this.LeaveStep(_currentStep);
            _currentStep = step;

            // The zero and general-load steps go through the routed IsZeroActive and
            // IsAdjustmentActive properties, so the internal weight count decides which underlying
            // flag is raised. The left- and right-weight steps and the as-left steps set their
            // flags directly.
            switch (step)
            {
                case InternalAdjustmentStep.AsFoundFirstZero:
                    this.UpdateAdjustmentStep(1, 5);
                    this.IsZeroActive = true;
                    break;
                case InternalAdjustmentStep.AsFoundFirstLoad:
                    this.UpdateAdjustmentStep(2, 5);
                    this.IsAdjustmentActive = true;
                    break;
                case InternalAdjustmentStep.AsFoundSecondLoad:
                    this.UpdateAdjustmentStep(3, 5);
                    this.IsAdjustmentLeftWeightStep = true;
                    break;
                case InternalAdjustmentStep.AsFoundThirdLoad:
                    this.UpdateAdjustmentStep(4, 5);
                    this.IsAdjustmentRightWeightStep = true;
                    break;
                case InternalAdjustmentStep.AsFoundSecondZero:
                    this.UpdateAdjustmentStep(5, 5);
                    this.IsZeroActive = true;
                    break;
                // The as-left steps set the as-left flags directly, whatever the weight count is.
                // The first and second zero both use IsAsLeftTestZeroActive.
                case InternalAdjustmentStep.AsLeftFirstZero:
                    this.UpdateAdjustmentStep(1, 3);
                    this.IsAsLeftTestZeroActive = true;
                    break;
                case InternalAdjustmentStep.AsLeftLoad:
                    this.UpdateAdjustmentStep(2, 3);
                    this.IsAsLeftTestLoadStep = true;
                    break;
                case InternalAdjustmentStep.AsLeftSecondZero:
                    this.UpdateAdjustmentStep(3, 3);
                    this.IsAsLeftTestZeroActive = true;
                    break;
                // Factory internal and user internal calibration share counters and flags, so the
                // view cannot tell these two sequences apart by flag, only by title.
                case InternalAdjustmentStep.FactoryInternalCalFirstZero:
                case InternalAdjustmentStep.UserInternalCalFirstZero:
                    this.UpdateAdjustmentStep(1, 3);
                    this.IsZeroActive = true;
                    break;

                case InternalAdjustmentStep.FactoryInternalCalFirstLoad:
                case InternalAdjustmentStep.UserInternalCalFirstLoad:
                    this.UpdateAdjustmentStep(2, 3);
                    this.IsAdjustmentActive = true;
                    break;
                case InternalAdjustmentStep.FactoryInternalCalSecondZero:
                case InternalAdjustmentStep.UserInternalCalSecondZero:
                    this.UpdateAdjustmentStep(3, 3);
                    this.IsZeroActive = true;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFirstZero:
                    this.UpdateAdjustmentStep(1, 7);
                    this.IsZeroActive = true;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFirstLoad:
                    this.UpdateAdjustmentStep(2, 7);
                    this.IsAdjustmentActive = true;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalSecondZero:
                    this.UpdateAdjustmentStep(3, 7);
                    this.IsZeroActive = true;
                    break;
                // Jumps from 3/7 to 6/7. No step here produces positions 4 or 5.
                case InternalAdjustmentStep.FactoryStandardCalThirdLoad:
                    this.UpdateAdjustmentStep(6, 7);
                    this.IsAdjustmentActive = true;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFourthZero:
                    this.UpdateAdjustmentStep(7, 7);
                    this.IsZeroActive = true;
                    break;                                  
            }
        }

        /// <summary>
        /// Mirror of EnterStep: it sets to false the same flag EnterStep raised for the given step.
        /// The routed properties are used in the same places, so clearing reaches the same
        /// underlying flag as long as _internalWeightCount is unchanged. A step not listed clears
        /// nothing.
        /// </summary>
        private void LeaveStep(InternalAdjustmentStep step)
        {
            // Each case must stay paired with its EnterStep case; if the two differ, a flag can be
            // left true after the step changes.
            switch (step)
            {
                case InternalAdjustmentStep.AsFoundFirstZero:
                    this.IsZeroActive = false;
                    break;
                case InternalAdjustmentStep.AsFoundFirstLoad:
                    this.IsAdjustmentActive = false;
                    break;
                case InternalAdjustmentStep.AsFoundSecondLoad:
                    this.IsAdjustmentLeftWeightStep = false;
                    break;
                case InternalAdjustmentStep.AsFoundThirdLoad:
                    this.IsAdjustmentRightWeightStep = false;
                    break;
                case InternalAdjustmentStep.AsFoundSecondZero:
                    this.IsZeroActive = false;
                    break;
                case InternalAdjustmentStep.AsLeftFirstZero:
                    this.IsAsLeftTestZeroActive = false;
                    break;
                case InternalAdjustmentStep.AsLeftLoad:
                    this.IsAsLeftTestLoadStep = false;
                    break;
                case InternalAdjustmentStep.AsLeftSecondZero:
                    this.IsAsLeftTestZeroActive = false;
                    break;
                case InternalAdjustmentStep.FactoryInternalCalFirstZero:
                case InternalAdjustmentStep.UserInternalCalFirstZero:
                    this.IsZeroActive = false;
                    break;                
                case InternalAdjustmentStep.FactoryInternalCalFirstLoad:
                case InternalAdjustmentStep.UserInternalCalFirstLoad:
                    this.IsAdjustmentActive = false;
                    break;
                case InternalAdjustmentStep.FactoryInternalCalSecondZero:
                case InternalAdjustmentStep.UserInternalCalSecondZero:
                    this.IsZeroActive = false;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFirstZero:
                    this.IsZeroActive = false;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFirstLoad:
                    this.IsAdjustmentActive = false;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalSecondZero:
                    this.IsZeroActive = false;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalThirdLoad:
                    this.IsAdjustmentActive = false;
                    break;
                case InternalAdjustmentStep.FactoryStandardCalFourthZero:
                    this.IsZeroActive = false;
                    break;                                   
            }
        }

        /// <summary>
        /// Public way to set the step from outside the state-change handler. For FactoryStandardCal
        /// only ThirdLoad has an effect; every other state is ignored.
        /// </summary>
        public void UpdateStep(AdjustmentState state, AdjustmentMethod method)
        {
            if (method == AdjustmentMethod.FactoryStandardCal)
            {
                // Example: (SecondLoad, FactoryStandardCal) returns without change, while
                // (ThirdLoad, FactoryStandardCal) enters the third load at 6/7.
                if (state != AdjustmentState.ThirdLoad)
                {
                    return;
                }

                this.EnterStep(InternalAdjustmentStep.FactoryStandardCalThirdLoad);
                return;
            }

            // For any other method the state argument is not used, and the popup is reset to the
            // as-found first zero (1/5).
            this.EnterStep(InternalAdjustmentStep.AsFoundFirstZero);
        }
    }
}
