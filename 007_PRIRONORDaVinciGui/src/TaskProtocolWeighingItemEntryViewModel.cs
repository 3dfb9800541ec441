/*
 * Presents one weighing result item as a task protocol list entry with two text lines and a set of
 * quick-state flags. The constructor subscribes to item changes and sample changer workflow
 * changes on the facade. It also subscribes to one workflow-state source, chosen from the type of
 * the current sample changer workflow, and swaps that source whenever the facade reports a new
 * workflow. Each handler runs its work on the GUI worker and returns early once the entry or its
 * item is disposed. It recomputes the text lines while holding ServiceLock and then refreshes the
 * quick-state flags. ReleaseResources detaches every handler.
 */
namespace PRIRONOR.DaVinci.Gui
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Utilities;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    #endregion Using Directives

    /// <summary>
    /// Task protocol entry which represents a weighing item.
    /// </summary>
    public class TaskProtocolWeighingItemEntryViewModel : TaskProtocolEntryViewModelBase
    {
        #region Fields

        /// <summary>
        /// Width of display (48) minus 2 * 1 * width of minus sign (3) 
        /// minus 2 * 1* width of whitespace (1) 
        /// minus 2 * 3 * width of thousand separator signs ('\'' 3) minus 2 * 1* width of unit (4) 
        /// </summary>
        private const int AvailableSpaceForLine2TextInWidthOfDigits = 14;

        /// <summary>
        /// Built once in the static constructor and shared by all instances; the base constructor
        /// receives it.
        /// </summary>
        private static readonly ITypeDescriptor<TaskProtocolWeighingItemEntryViewModel> TypeDescriptor;

        /// <summary>
        /// Used to test whether the caller is on the GUI thread and, if not, to re-post a handler
        /// there.
        /// </summary>
        private readonly IWorker _guiWorker;

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// Set together with _solutionWorkflow from the current sample changer workflow; if the
        /// workflow implements both interfaces, only this field's event is subscribed.
        /// </summary>
        private IAutomatedDosingWorkflow _automatedDosingWorkflow;

        private ISolutionWorkflow _solutionWorkflow;

        /// <summary>
        /// Its WorkflowStateChanged event is the fallback source, subscribed only when the current
        /// sample changer workflow is neither automated dosing nor solution.
        /// </summary>
        private readonly IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;

        /// <summary>
        /// Together with _previousFormattedWeight, caches the last weight and its formatted text.
        /// GetFormattedNetWeight and GetLine2TextForSqc share this cache, so formatting only reruns
        /// when the weight differs by Equals.
        /// </summary>
        private ResultWeight _previousWeight;

        private string _previousFormattedWeight;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Static constructor
        /// </summary>
        static TaskProtocolWeighingItemEntryViewModel()
        {
            // Runs before the first instance is created, so TypeDescriptor is ready when the
            // instance constructor passes it to the base class.
            TypeDescriptor =
                    GetTypeDescriptor<TaskProtocolWeighingItemEntryViewModel>();

            // Maps the bindable properties of this type against the shared descriptor once per
            // type rather than once per instance.
            MapProperties<TaskProtocolWeighingItemEntryViewModel>(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskProtocolWeighingItemEntryViewModel"/> class.
        /// It sets the weighing item for the task list entry and registers event handlers to handle 
        /// item change events.
        /// </summary>
        /// <param name="weighingItem">Weighing item that contains result data.</param>
        /// <param name="guiWorker">Instance of the gui worker.</param>
        /// <param name="weighingItemWorkflowGuiService">The weighing item workflow gui service.</param>
        /// <param name="weighingTaskApplicationFacade">The weighing task application facade.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public TaskProtocolWeighingItemEntryViewModel(
            IWeighingResultItem weighingItem,
            IWorker guiWorker,
            IWeighingItemWorkflowGuiService weighingItemWorkflowGuiService,
            IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : base(TypeDescriptor)
        {
            // The three services are null-checked here and throw at once; weighingItem is not
            // checked, yet UpdateLine1Text dereferences it below.
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _weighingItemWorkflowGuiService = weighingItemWorkflowGuiService.ThrowIfNull("weighingItemWorkflowGuiService");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");

            // Assigned before any subscription and before the text updates, because every handler
            // and Update method reads WeighingItem.
            WeighingItem = weighingItem;
            _weighingTaskApplicationFacade.ItemChanged += OnWeighingTaskApplicationFacadeItemChanged;
            _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged += OnCurrentSampleChangerWorkflowChanged;

            // The current workflow is read and the initial text is built under the shared service
            // lock, so the snapshot matches the item state.
            using (new LockScope(ServiceLock.Instance))
            {
                // Both casts yield null when the workflow is of another type or when no sample
                // changer workflow is running.
                _automatedDosingWorkflow
                    = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as IAutomatedDosingWorkflow;

                _solutionWorkflow = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow as ISolutionWorkflow;

                // Precedence is automated dosing, then solution, then the GUI service;
                // OnCurrentSampleChangerWorkflowChanged and ReleaseResources depend on this same
                // order to detach the right source.
                if (_automatedDosingWorkflow != null)
                {
                    _automatedDosingWorkflow.WorkflowStateChanged += OnWorkflowStateChanged;
                }
                else if (_solutionWorkflow != null)
                {
                    _solutionWorkflow.WorkflowStateChanged += OnSolutionWorkflowStateChanged;
                }
                else
                {
                    _weighingItemWorkflowGuiService.WorkflowStateChanged += OnWorkflowStateChanged;
                }

                UpdateLine1Text();
                UpdateLine2Text();
            }

            // Runs outside the lock because each quick-state update method takes ServiceLock
            // itself.
            UpdateQuickState();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the enum value which corresponds to the concrete entry kind of the type
        /// derived from this based type.
        /// </summary>
        /// <value>
        /// The enum value of <see cref="TaskProtocolEntryKind"/>.
        /// </value>
        public override TaskProtocolEntryKind EntryKind
        {
            get
            {
                return TaskProtocolEntryKind.WeighingItem;
            }
        }

        /// <summary>
        /// Gets the type of the entry as text.
        /// </summary>
        /// <value>
        /// The type of the entry as text.
        /// </value>
        public override string EntryType
        {
            get
            {
                return TaskProtocolEntryType.WeighingItem.ToString();
            }
        }

        /// <summary>
        /// Result item.
        /// </summary>
        public IWeighingResultItem WeighingItem
        {
            // The private setter lets ReleaseResources clear the reference when the entry is
            // released.
            get;
            private set;
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Updates the 'IsIntermediate' property.
        /// </summary>
        private void UpdateIsIntermediateState()
        {
            // The value is computed under the lock, and the property is assigned only after the
            // lock is released.
            bool isIntermediateState;
            ISolutionItem solutionItem;

            using (new LockScope(ServiceLock.Instance))
            {
                solutionItem = WeighingItem as ISolutionItem;
                isIntermediateState
                    = ((solutionItem != null) &&
                       IsSolutionInIntermediateState(solutionItem));
            }

            IsIntermediateState = isIntermediateState;
        }

        /// <summary>
        /// True when the first weighing step has a result, the second-step result is still null and
        /// the first result is not being shown; for example, HasResult true, no second result and
        /// ShouldDisplayFirstSolutionResult false gives true.
        /// </summary>
        private bool IsSolutionInIntermediateState(ISolutionItem solutionItem)
        {
            bool hasResultButNoSecondResult = solutionItem.HasResult && (solutionItem.ResultOfSecondWeighingStep == null);
            bool shouldDisplayFirstResult = ShouldDisplayFirstSolutionResult(solutionItem);
            return hasResultButNoSecondResult && !shouldDisplayFirstResult;
        }

        /// <summary>
        /// Updates the 'IsQuickStateOk' property.
        /// </summary>
        private void UpdateIsQuickStateOk()
        {
            bool isQuickStateOk;
            using (new LockScope(ServiceLock.Instance))
            {
                // Each of the four quick-state methods compares against a single QuickState value,
                // so at most one of the four flags ends up true.
                isQuickStateOk = WeighingItem.QuickState == QuickState.Ok;
            }

            IsQuickStateOk = isQuickStateOk;
        }

        /// <summary>
        /// Updates the 'IsQuickStateNotOk' property.
        /// </summary>
        private void UpdateIsQuickStateNotOk()
        {
            bool isQuickStateNotOk;
            using (new LockScope(ServiceLock.Instance))
            {
                isQuickStateNotOk = WeighingItem.QuickState == QuickState.NotOk;
            }

            IsQuickStateNotOk = isQuickStateNotOk;
        }

        /// <summary>
        /// Updates the <see cref="IsQuickStateExcluded"/> property.
        /// </summary>
        private void UpdateIsQuickStateExcluded()
        {
            bool isQuickStateExcluded;
            using (new LockScope(ServiceLock.Instance))
            {
                isQuickStateExcluded = WeighingItem.QuickState == QuickState.Excluded;
            }

            IsQuickStateExcluded = isQuickStateExcluded;
        }

        /// <summary>
        /// Updates the 'IsQuickStateBetweenOkAndNotOk' property.
        /// </summary>
        private void UpdateIsQuickStateBetweenOkAndNotOk()
        {
            bool isQuickStateBetweenOkAndNotOk;
            using (new LockScope(ServiceLock.Instance))
            {
                isQuickStateBetweenOkAndNotOk = WeighingItem.QuickState == QuickState.QuickStateBetweenOkAndNotOk;
            }

            IsQuickStateBetweenOkAndNotOk = isQuickStateBetweenOkAndNotOk;
        }

        /// <summary>
        /// Handles the <see cref="TaskProtocolWeighingItemEntryViewModel.WeighingItem"/>
        /// changed event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnWeighingTaskApplicationFacadeItemChanged(object sender, ItemChangedEventArgs e)
        {
            // Called off the GUI thread, the handler re-posts itself with the same arguments and
            // returns; the posted call then passes this check.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeItemChanged(sender, e));
                return;
            }

            // Checked after marshalling, because the entry can be disposed between posting and
            // execution.
            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                // Events for other items are ignored unless a sample changer workflow is running;
                // while one runs, every item change refreshes this entry.
                if (WeighingItem.ItemId != e.WeighingItemId
                    && _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow == null)
                {
                    return;
                }

                // The item can be disposed while this entry still exists; its properties are not
                // read in that case.
                if (WeighingItem.IsDisposed)
                {
                    return;
                }

                UpdateLine1Text();
                UpdateLine2Text();
            }

            UpdateQuickState();
        }

        /// <summary>
        /// Workflow state changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnWorkflowStateChanged(object sender, EventArgs e)
        {
            // Workflow state changes only affect the second line and the quick state; the first
            // line stays unchanged.
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnWorkflowStateChanged(sender, e));
                return;
            }

            if (IsDisposed)
            {
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                if (WeighingItem.IsDisposed)
                {
                    return;
                }

                UpdateLine2Text();
            }

            UpdateQuickState();
        }

        /// <summary>
        /// Solution workflow state changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The event args.</param>
        private void OnSolutionWorkflowStateChanged(
            object sender, StateChangedEventArgs<SampleChangerWorkflowState<SolutionWorkflowState>> args)
        {
            // Disposal and the state filter are checked before marshalling, so only a transition
            // from Sensor to Dosing is posted to the GUI worker.
            if (IsDisposed)
            {
                return;
            }

            // Example: moving from Component.Sensor to Component.Dosing sets needToUpdate; moving
            // from Dosing back to Sensor leaves it false and returns.
            var needToUpdate = args.NewState.Component == Component.Dosing
                               && args.OldState.Component == Component.Sensor;
            if (!needToUpdate)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnSolutionWorkflowStateChanged(sender, args));
                return;
            }

            using (new LockScope(ServiceLock.Instance))
            {
                if (WeighingItem.IsDisposed)
                {
                    return;
                }

                UpdateLine2Text();
                // In this handler the quick state is refreshed while the lock is still held.
                UpdateQuickState();
            }
        }

        /// <summary>
        /// Current sample changer workflow changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        private void OnCurrentSampleChangerWorkflowChanged(object sender, EventArgs e)
        {
            // Detaches from the current state source, then attaches to the new workflow's source
            // using the constructor's precedence. The text lines are not recomputed here.
            if (IsDisposed)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnCurrentSampleChangerWorkflowChanged(sender, e));
                return;
            }

            // Detaching follows the same precedence as attaching, so it removes exactly the
            // handler that the previous branch added.
            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged -= OnWorkflowStateChanged;
                _automatedDosingWorkflow = null;
            }
            else if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged -= OnSolutionWorkflowStateChanged;
                _solutionWorkflow = null;
            }
            else
            {
                _weighingItemWorkflowGuiService.WorkflowStateChanged -= OnWorkflowStateChanged;
            }

            // Assumes the sender implements IWeighingTaskServiceBase; any other sender makes the
            // cast throw InvalidCastException.
            IWeighingTaskServiceBase weighingTaskApplicationFacade = (IWeighingTaskServiceBase)sender;
            ISampleChangerWorkflow currentWorkflow;
            using (new LockScope(ServiceLock.Instance))
            {
                // Only the read of the new workflow is locked; the subscription changes below
                // happen after the lock is released.
                currentWorkflow = weighingTaskApplicationFacade.CurrentSampleChangerWorkflow;
            }
                
            _automatedDosingWorkflow = currentWorkflow as IAutomatedDosingWorkflow;
            _solutionWorkflow = currentWorkflow as ISolutionWorkflow;
            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged += OnWorkflowStateChanged;
            }
            else if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged += OnSolutionWorkflowStateChanged;
            }
            else
            {
                _weighingItemWorkflowGuiService.WorkflowStateChanged += OnWorkflowStateChanged;
            }
        }

        /// <summary>
        /// Shows ResultIdValue1 when it is non-empty and otherwise falls back to ResultIdDefault; a
        /// null value and an empty value are treated the same.
        /// </summary>
        private void UpdateLine1Text()
        {
            string resultIdValue = WeighingItem.ResultIdValue1;
            if (!string.IsNullOrEmpty(resultIdValue))
            {
                Line1Text = resultIdValue;
                return;
            }

            Line1Text = WeighingItem.ResultIdDefault;
        }

        /// <summary>
        /// Updates the Line2Text property if needed.
        /// </summary>
        private void UpdateLine2Text()
        {
            // Excluded items keep whatever Line2Text they had before; it is neither cleared nor
            // recomputed.
            var excluded = WeighingItem.Excluded;
            if (excluded)
            {
                return;
            }
 
            // Item types are tested in a fixed order: density, automated dosing, solution, SQC,
            // and finally plain net weight. The first match decides the text.
            IDensityDeterminationItem densityDeterminationItem = WeighingItem as IDensityDeterminationItem;
            if (densityDeterminationItem != null)
            {
                Line2Text = GetLine2TextForDensityDetermination(densityDeterminationItem);
                return;
            }

            IAutomatedDosingItem automatedDosingItem = WeighingItem as IAutomatedDosingItem;
            // An automated dosing item is handled here only while an automated dosing workflow is
            // current. Otherwise it falls through to the later checks and usually ends with the
            // net weight.
            bool isAutomatedDosingBusy =
                (automatedDosingItem != null)
                && (_weighingTaskApplicationFacade.CurrentSampleChangerWorkflow is IAutomatedDosingWorkflow);
            if (isAutomatedDosingBusy)
            {
                if (automatedDosingItem.IsDisposed)
                {
                    return;
                }

                Line2Text = GetLine2TextForAutomatedDosingWorkflow(automatedDosingItem);
                return;
            }

            ISolutionItem solutionItem = WeighingItem as ISolutionItem;
            if (solutionItem != null)
            {
                if (solutionItem.IsDisposed)
                {
                    return;
                }

                Line2Text = GetLine2TextForSolution(solutionItem);
                return;
            }

            ISqcWeighingItem sqcItem = WeighingItem as ISqcWeighingItem;
            if (sqcItem != null)
            {
                Line2Text = GetLine2TextForSqc(sqcItem);
                return;
            }

            Line2Text = GetFormattedNetWeight();
        }

        private string GetLine2TextForDensityDetermination(IDensityDeterminationItem densityDeterminationItem)
        {
            // With a density, the text is the formatted number, one space and the translated unit;
            // without one, the GUI service's state text is shown.
            decimal? density = densityDeterminationItem.Density;
            if (density != null)
            {
                string densityLine2Text
                    = StringHelper.Format("{0} {1}", NumberHelper.ToString(density), MethodsValueTranslator.Translate(densityDeterminationItem.DensityUnit));
                
                return densityLine2Text;
            }

            return _weighingItemWorkflowGuiService.StateText;
        }

        private string GetLine2TextForAutomatedDosingWorkflow(IAutomatedDosingItem automatedDosingItem)
        {
            if (automatedDosingItem.HasResult)
            {
                return GetFormattedNetWeight();
            }

            // Until a result exists, the literal braced key is returned instead of a weight.
            return "{AutomatedDosingWorkflowStateTextSubstance}";
        }

        private string GetLine2TextForSolution(ISolutionItem solutionItem)
        {
            // A non-null actual concentration takes priority over any weight or state text for
            // solution items.
            ValueWithPrecision actualConcentration = solutionItem.ActualConcentration;
            if (actualConcentration != null)
            {
                // Both casts assume a solution task and method and throw InvalidCastException
                // otherwise.
                var solutionTask = (ISolutionTask)solutionItem.Task;
                var method = (ISolutionMethod)solutionItem.Task.Method;
                var isVolumetricConcentrationUnitSelected = method.TargetConcentrationUnitType == ConcentrationUnitType.Volumetric;
                // With a volumetric target unit, the volumetric value and translated volumetric
                // unit are used. Otherwise the plain concentration is used. Its unit is the
                // translated method unit for DirectInput, or else the task's stock solution unit
                // string, which is used untranslated.
                var volumetricConcentrationActualValue =
                    isVolumetricConcentrationUnitSelected ? solutionItem.ActualVolumetricConcentration : actualConcentration;
                var volumetricConcentrationActualUnit =
                    isVolumetricConcentrationUnitSelected
                    ? MethodsValueTranslator.Translate(method.VolumetricConcentrationUnit)
                    : ((method.SolutionType == SolutionType.DirectInput) ? MethodsValueTranslator.Translate(method.ConcentrationUnit) :
                        solutionTask.StockSolutionConcentrationUnit);
                return ValueWithPrecisionExtension.Format(volumetricConcentrationActualValue, string.Empty, volumetricConcentrationActualUnit);
            }

            // With no concentration yet, the net weight is shown while the first result is
            // displayed; otherwise a braced key for component 2 or component 1 is shown.
            if (ShouldDisplayFirstSolutionResult(solutionItem))
            {
                return this.GetFormattedNetWeight();
            }
            
            return solutionItem.HasResult
                    ? "{SolutionWorkflowStateTextComponent2}"
                    : "{SolutionWorkflowStateTextComponent1}";
        }

        private string GetLine2TextForSqc(ISqcWeighingItem sqcItem)
        {
            // SQC items show the item weight rather than the result's net weight, but use the same
            // cache fields.
            ResultWeight sqcGrossWeight = sqcItem.ItemWeight;
            if (sqcGrossWeight != null)
            {
                // Reformats only when the weight differs from the cached one; an equal weight
                // returns the cached string without calling TryFormatForLimitedSpace again.
                if ((_previousWeight == null) || !_previousWeight.Equals(sqcGrossWeight))
                {
                    _previousWeight = sqcGrossWeight;
                    _previousFormattedWeight
                        = sqcGrossWeight.TryFormatForLimitedSpace("", AvailableSpaceForLine2TextInWidthOfDigits);
                }

                return _previousFormattedWeight;
            }

            // With no item weight yet, the workflow state text from the GUI service is shown.
            return _weighingItemWorkflowGuiService.StateText;
        }

        private bool ShouldDisplayFirstSolutionResult(ISolutionItem solutionItem)
        {
            // A disposed item never shows its first result, so IsSolutionInIntermediateState can
            // still report true for it.
            if (solutionItem.IsDisposed)
            {
                return false;
            }

            // An item that is not its task's current item is rejected only when no sample changer
            // workflow runs. With a workflow, the decision rests on the workflow state alone.
            if ((solutionItem != solutionItem.Task.CurrentItem)
                && (_weighingTaskApplicationFacade.CurrentSampleChangerWorkflow == null))
            {
                return false;
            }

            bool isCurrentItem = false;
            // A solution weighing item workflow decides by its state: only Weighing and
            // WeighingPauseBeforeEvaluation count as current.
            ISolutionWeighingItemWorkflow workflow
                = _weighingItemWorkflowGuiService.CurrentWeighingItemWorkflow as ISolutionWeighingItemWorkflow;
            if (workflow != null)
            {
                SolutionWeighingItemWorkflowState solutionWeighingItemWorkflowState = workflow.State;
                isCurrentItem =
                    (solutionWeighingItemWorkflowState == SolutionWeighingItemWorkflowState.Weighing)
                    || (solutionWeighingItemWorkflowState == SolutionWeighingItemWorkflowState.WeighingPauseBeforeEvaluation);
            }
            else
            {
                // Without an item workflow, a solution sample changer workflow counts as current
                // only while its component is Sensor; without either workflow, isCurrentItem stays
                // false.
                ISampleChangerWorkflow<SolutionWorkflowState> solutionSampleChangerWorkflow
                    = _weighingTaskApplicationFacade.CurrentSampleChangerWorkflow
                    as ISampleChangerWorkflow<SolutionWorkflowState>;

                if (solutionSampleChangerWorkflow != null)
                {
                    isCurrentItem = solutionSampleChangerWorkflow.WorkflowState.Component == Component.Sensor;
                }
            }

            // Both conditions must hold; for example, being current without a first result gives
            // false.
            var shouldDisplayFirstSolutionResult = isCurrentItem && solutionItem.HasResult;
            return shouldDisplayFirstSolutionResult;
        }

        private string GetFormattedNetWeight()
        {
            // With no result, the second line becomes an empty string, and the cache is left
            // untouched.
            IWeighingResult result = WeighingItem.Result;
            if (result == null)
            {
                return string.Empty;
            }

            ResultWeight netWeight = result.NetWeight;
            // Example: two refreshes with an equal net weight format once; the second refresh
            // returns the cached string.
            if ((_previousWeight == null) || !_previousWeight.Equals(netWeight))
            {
                _previousWeight = netWeight;
                _previousFormattedWeight
                    = netWeight.TryFormatForLimitedSpace(string.Empty, AvailableSpaceForLine2TextInWidthOfDigits);
            }

            return _previousFormattedWeight;
        }

        /// <summary>
        /// Updates all properties needed for the QuickState evaluation.
        /// </summary>
        private void UpdateQuickState()
        {
            // Sets the intermediate flag first, then the four quick-state flags; each call reads
            // WeighingItem under its own lock scope.
            UpdateIsIntermediateState();
            UpdateIsQuickStateOk();
            UpdateIsQuickStateNotOk();
            UpdateIsQuickStateExcluded();
            UpdateIsQuickStateBetweenOkAndNotOk();
        }

        /// <summary>
        /// Releases managed resources. 
        /// This method is independent from any calls by overriding classes.
        /// </summary>
        protected override void ReleaseResources()
        {
            // Clears the item reference and then detaches from every possible event source rather
            // than tracking which one was attached.
            WeighingItem = null;
            _weighingTaskApplicationFacade.ItemChanged -= OnWeighingTaskApplicationFacadeItemChanged;
            _weighingTaskApplicationFacade.CurrentSampleChangerWorkflowChanged -= OnCurrentSampleChangerWorkflowChanged;

            // The constructor already rejects a null service, so this check always passes for an
            // instance built by that constructor.
            if (_weighingItemWorkflowGuiService != null)
            {
                _weighingItemWorkflowGuiService.WorkflowStateChanged -= OnWorkflowStateChanged;
            }

            if (_automatedDosingWorkflow != null)
            {
                _automatedDosingWorkflow.WorkflowStateChanged -= OnWorkflowStateChanged;
                _automatedDosingWorkflow = null;
            }

            // Checked separately rather than as an else branch, because both workflow fields can
            // be set when one workflow implements both interfaces.
            if (_solutionWorkflow != null)
            {
                _solutionWorkflow.WorkflowStateChanged -= OnSolutionWorkflowStateChanged;
                _solutionWorkflow = null;
            }
        }

        #endregion Methods
    }
}
