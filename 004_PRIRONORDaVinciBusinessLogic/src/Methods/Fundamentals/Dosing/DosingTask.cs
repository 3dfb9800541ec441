/*
 * Runs dosing work on top of the weighing task, with results, items, statistics and persistence
 * handled by the base class. It switches between a powder and a liquid tolerance profile and
 * pushes the choice to the loadcell. It turns liquid pressure control on and off as the task
 * starts and stops executing. Result persistence and item exclusion run as work items on
 * BlockableBusinessWorker under ServiceLock, and report back through an AsyncCallback as
 * completed, canceled or faulted. Method is cast to several configuration interfaces, so it must
 * implement each of them. When the task is finalized on a DM200 module, a go-home process runs,
 * and a system message is raised if that process aborts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Dimension;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using log4net;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Abstract base for dosing tasks. Subclasses must supply both
    /// ResumeNotificationsAndUpdateStatistics overloads, which every persistence and exclusion path
    /// calls after suspending change notifications.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Use case manager")]
    internal abstract class DosingTask : WeighingTaskWithResults, IDosingTask
    {
        /// <summary>
        /// Activated while the task executes and deactivated otherwise (see UpdateExecutionState).
        /// It is owned by this task and disposed with it.
        /// </summary>
        private readonly IWeighingTaskLiquidPressureControl _liquidPressureControl;
        /// <summary>
        /// Used only by FinalizeTask, and only for a DM200 dosing module.
        /// </summary>
        private readonly IGoToHomeProcessFactory _moveHomeProcessFactory;
        /// <summary>
        /// Receives the MoveDosingHeadToHomeFailed message when the go-home process aborts.
        /// </summary>
        private readonly ISystemMessageService _systemMessageService;
        /// <summary>
        /// Kept here as well as in the base, because each valid dosing result is built with a new
        /// calculator from this factory.
        /// </summary>
        private readonly Factory<IWeighingInCalculator> _weighingInCalculatorFactory;
        /// <summary>
        /// Read only in FinalizeTask to decide whether the dosing head is sent home.
        /// </summary>
        private readonly DosingModuleType _dosingModuleType;
        /// <summary>
        /// Starts false, so the powder profile is active until ActivateLiquidToleranceProfile is
        /// called. GetActiveToleranceProfile picks the profile from this flag.
        /// </summary>
        private bool _isLiquidToleranceProfileActive;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DosingTask));

        /// <summary>
        /// Four of the dependencies are checked with ThrowIfNull before they are stored.
        /// weighingInCalculatorFactory is passed to the base and also kept locally.
        /// </summary>
        protected DosingTask(
            TaskEntity entity,
            IWeighingMethod method,
            Factory<IWeighingInCalculator> weighingInCalculatorFactory,
            IAdjustmentService adjustmentService,
            IAdjustmentTriggerHandler adjustmentTriggerHandler,
            IAutomaticWeighingService automaticWeighingService,
            IEnvironmentAwareWeighingService environmentAwareWeighingService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            ILevelingMonitor levelingMonitor,
            IRoutineTestService routineTestService,
            IPermissionService permissionService,
            IItemChangeFinishedHandler itemChangeFinishedHandler,
            IQualityStateService qualityStateService,
            IDateTimeAccess dateTimeAccess,
            IWorker blockableBusinessWorker,
            IAlibiMemoryService alibiMemoryService,
            IWeighingTaskLiquidPressureControl liquidPressureControl,
            IGoToHomeProcessFactory moveHomeProcessFactory,
            ISystemMessageService systemMessageService,
            DosingModuleType dosingModuleType)
            : base(entity, method, weighingInCalculatorFactory, adjustmentService, adjustmentTriggerHandler, automaticWeighingService, environmentAwareWeighingService, lockTransactionScopeFactory, methodDataAccessLayer, loadcell, loadcellSettings, levelingMonitor, routineTestService, permissionService, itemChangeFinishedHandler, qualityStateService, dateTimeAccess, blockableBusinessWorker, alibiMemoryService, null)
        {
            _liquidPressureControl = liquidPressureControl.ThrowIfNull("liquidPressureControl");
            _moveHomeProcessFactory = moveHomeProcessFactory.ThrowIfNull("moveHomeProcessFactory");
            _systemMessageService = systemMessageService.ThrowIfNull("systemMessageService");
            _weighingInCalculatorFactory = weighingInCalculatorFactory.ThrowIfNull("weighingInCalculatorFactory");
            _dosingModuleType = dosingModuleType;
        }

        /// <summary>
        /// Only when SmartTrac is enabled and a sample changer is available does the new ad hoc
        /// item take the last item's display unit and tolerances. It also takes the last item's
        /// target weight, but only when that weight is not null; otherwise the target weight keeps
        /// its value from the new SmartTracValues. In every other case the base decides. Method
        /// must implement ISampleChangerSettings, or the cast throws.
        /// </summary>
        protected override SmartTracValues GetSmartTracValuesForNewAdHocItem(
            IWeighingResultItem lastItem, IWeighingItem newItem, bool isSmartTracEnabled)
        {
            var smartTracValues = new SmartTracValues();

            var isSampleChangerAvailable = ((ISampleChangerSettings)Method).IsSampleChangerAvailable;

            if (isSmartTracEnabled && isSampleChangerAvailable)
            {
                smartTracValues.DisplayUnit = lastItem.DisplayUnit;

                if (null != lastItem.TargetWeight)
                {
                    smartTracValues.TargetWeight = lastItem.TargetWeight;
                }

                smartTracValues.LowerTolerance = lastItem.LowerTolerance;
                smartTracValues.UpperTolerance = lastItem.UpperTolerance;
            }
            else
            {
                smartTracValues = base.GetSmartTracValuesForNewAdHocItem(lastItem, newItem, isSmartTracEnabled);
            }

            return smartTracValues;
        }

        /// <summary>
        /// Runs after the base has updated the execution state, so IsExecuting already holds its
        /// new value when pressure control is switched.
        /// </summary>
        protected override void UpdateExecutionState()
        {
            base.UpdateExecutionState();

            if (IsExecuting)
            {
                _liquidPressureControl.Activate();
            }
            else
            {
                _liquidPressureControl.Deactivate();
            }
        }

        /// <summary>
        /// Pump pressure is built up whether the user starts or stops execution, and only after the
        /// new state is set. Setting the state first triggers UpdateExecutionState, which activates
        /// pressure control.
        /// </summary>
        public override void SetIsExecutingOnUserTrigger(bool isExecuting)
        {
            SetIsExecuting(isExecuting);
            _liquidPressureControl.BuildupPumpPressure();
        }

        /// <summary>
        /// Builds up pressure again whenever a dosing head is connected to the dosing module.
        /// </summary>
        public void HandleDosingHeadConnectedOnDosingModule()
        {
            _liquidPressureControl.BuildupPumpPressure();
        }

        /// <summary>
        /// Throws InvalidOperationException when the method defines no liquid profile. Otherwise it
        /// sets the flag, selects the liquid profile and pushes the loadcell environment again
        /// through UpdateLoadcellEnvironment.
        /// </summary>
        public void ActivateLiquidToleranceProfile()
        {
            if (null == LiquidToleranceProfile)
            {
                throw new InvalidOperationException(
                    "Cannot activate liquid tolerance profile, because it is not defined in method.");
            }

            _isLiquidToleranceProfileActive = true;
            ActiveToleranceProfile = LiquidToleranceProfile;
            UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);
        }

        /// <summary>
        /// Acts only when the liquid profile is active. When the powder profile is already active,
        /// the call does nothing and skips the loadcell update.
        /// </summary>
        public void ActivatePowderToleranceProfile()
        {
            if (_isLiquidToleranceProfileActive)
            {
                _isLiquidToleranceProfileActive = false;
                ActiveToleranceProfile = PowderToleranceProfile;
                UpdateLoadcellEnvironment(Loadcell, LoadcellSettings);
            }
        }

        /// <summary>
        /// Returns null rather than throwing when no profile is active.
        /// </summary>
        public string ActiveToleranceProfileName
        {
            get
            {
                if (ActiveToleranceProfile == null)
                {
                    return null;
                }

                return ActiveToleranceProfile.Name;
            }
        }

        /// <summary>
        /// Base hook that returns the profile matching _isLiquidToleranceProfileActive, not the
        /// stored ActiveToleranceProfile.
        /// </summary>
        protected override IToleranceProfile GetActiveToleranceProfile()
        {
            var toleranceProfile = _isLiquidToleranceProfileActive ? LiquidToleranceProfile : PowderToleranceProfile;
            return toleranceProfile;
        }

        /// <summary>
        /// Method must implement IDosingToleranceProfileConfigurationProvider, or this cast throws
        /// InvalidCastException.
        /// </summary>
        private IToleranceProfile LiquidToleranceProfile
        {
            get { return ((IDosingToleranceProfileConfigurationProvider)Method).LiquidDosingToleranceProfileConfiguration.ToleranceProfile; }
        }

        /// <summary>
        /// Powder profile, taken from the method's general tolerance profile configuration.
        /// </summary>
        private IToleranceProfile PowderToleranceProfile
        {
            get { return ((IDosingToleranceProfileConfigurationProvider)Method).ToleranceProfileConfiguration.ToleranceProfile; }
        }

        #region Dosing position

        /// <summary>
        /// Stored in the entity's generic Decimal1 column. While the position is not configurable,
        /// the getter returns null even if Decimal1 holds a value.
        /// </summary>
        public decimal? DosingPosition
        {
            get
            {
                if (!IsDosingPositionConfigurable)
                {
                    return null;
                }

                var dosingPosition = Entity.Decimal1;
                return dosingPosition;
            }
            // Writes and raises the change notification only when the value differs. Clearing to
            // null is always allowed, but a non-null value throws when the position is not
            // configurable. For example, with vial detection enabled, setting 12.5 throws and
            // setting null succeeds.
            set
            {
                if (Entity.Decimal1 != value)
                {
                    if (value.HasValue && !IsDosingPositionConfigurable)
                    {
                        throw new InvalidOperationException("Dosing position cannot be set!");
                    }

                    Entity.Decimal1 = value;
                    OnPropertyChanged("DosingPosition");
                }
            }
        }

        /// <summary>
        /// The position is configurable only when the method allows it and vial detection is off,
        /// because vial detection then determines the position.
        /// </summary>
        private bool IsDosingPositionConfigurable
        {
            get
            {
                return (DosingPositionConfigurationProvider.IsDosingPositionConfigurable && !DosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectEnabled);
            }
        }

        /// <summary>
        /// Stored in the entity's Decimal2 column. Its getter and setter follow the same rules as
        /// DosingPosition, with their own configurability condition.
        /// </summary>
        public decimal? VialDetectPositionOffset
        {
            get
            {
                if (!IsVialDetectionPositionOffsetConfigurable)
                {
                    return null;
                }

                var positionOffset = Entity.Decimal2;
                return positionOffset;
            }
            set
            {
                if (Entity.Decimal2 != value)
                {
                    if (value.HasValue && !IsVialDetectionPositionOffsetConfigurable)
                    {
                        throw new InvalidOperationException("Vial detection position offset cannot be set!");
                    }

                    Entity.Decimal2 = value;
                    OnPropertyChanged("VialDetectPositionOffset");
                }
            }
        }

        /// <summary>
        /// The offset is configurable only when the method allows a configurable position and
        /// vial-detect fine adjustment is enabled.
        /// </summary>
        private bool IsVialDetectionPositionOffsetConfigurable
        {
            get
            {
                return (DosingPositionConfigurationProvider.IsDosingPositionConfigurable && DosingPositionConfigurationProvider.DosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled);
            }
        }

        /// <summary>
        /// Method must implement IDosingPositionConfigurationProvider. Every position property, and
        /// ApplyMethodChanges, depends on this cast.
        /// </summary>
        private IDosingPositionConfigurationProvider DosingPositionConfigurationProvider
        {
            get { return ((IDosingPositionConfigurationProvider)Method); }
        }

        /// <summary>
        /// After the base applies the new method, the stored position is reset to the new method's
        /// default whenever vial detection is toggled. The offset is reset whenever fine adjustment
        /// is toggled. Both resets go through the property setters, so a non-null default throws
        /// when the task's current Method does not allow it.
        /// </summary>
        protected override void ApplyMethodChanges(IWeighingMethod oldMethod, IWeighingMethod newMethod)
        {
            base.ApplyMethodChanges(oldMethod, newMethod);

            var oldDosingPositionconfigurationProvider = ((IDosingPositionConfigurationProvider)oldMethod);
            var newDosingPositionconfigurationProvider = ((IDosingPositionConfigurationProvider)newMethod);

            var oldDosingPositionConfiguration = oldDosingPositionconfigurationProvider.DosingPositionConfiguration;
            var newDosingPositionConfiguration = newDosingPositionconfigurationProvider.DosingPositionConfiguration;

            if (oldDosingPositionConfiguration.IsVialDetectEnabled != newDosingPositionConfiguration.IsVialDetectEnabled)
            {
                DosingPosition = newDosingPositionConfiguration.DosingPosition;
            }

            if (oldDosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled != newDosingPositionConfiguration.IsVialDetectFineAdjustmentEnabled)
            {
                VialDetectPositionOffset = newDosingPositionConfiguration.VialDetectPositionOffset;
            }
        }

        #endregion

        /// <summary>
        /// Creates an ad hoc item and makes it the current item straight away.
        /// </summary>
        public void AddAdHocItem()
        {
            var newAdHocItem = AddNewAdHocItem();
            HandleUpdateOfCurrentItem(newAdHocItem);
        }

        /// <summary>
        /// A prepared item is any item whose SamplePosition is not null. While one exists, no new
        /// ad hoc item is requested, even if the base would request one. Every item must implement
        /// both IInternalDosingItem and ISampleChangerItem.
        /// </summary>
        protected override bool IsNewAdHocItemRequired()
        {
            var hasUnusedPreparedItems = Items.Any(item => (((ISampleChangerItem)(IInternalDosingItem)item).SamplePosition != null));

            var isNewAdHocItemRequired = base.IsNewAdHocItemRequired() && !hasUnusedPreparedItems;

            return isNewAdHocItemRequired;
        }

        #region Persistence methods

        /// <summary>
        /// Overload for dosing without a sample changer: the sample position is passed as null.
        /// </summary>
        public void PersistAndProcessDosingProcessResult(DosingProcessResult dosingProcessResult,
            StaticDetectionResult? staticDetectionResult,
            DosingHeadSubstanceData dosingHeadSubstanceData, AsyncCallback onResultPersisted)
        {
            PersistAndProcessDosingProcessResult(dosingProcessResult, staticDetectionResult, dosingHeadSubstanceData, null, onResultPersisted);
        }


        /// <summary>
        /// Overload for sample changer dosing: it records the sample position and passes no static
        /// detection result.
        /// </summary>
        public void PersistAndProcessDosingProcessResult(DosingProcessResult dosingProcessResult, DosingHeadSubstanceData dosingHeadSubstanceData,
            int samplePosition, AsyncCallback onResultPersisted)
        {
            PersistAndProcessDosingProcessResult(dosingProcessResult, null, dosingHeadSubstanceData, samplePosition, onResultPersisted);
        }

        /// <summary>
        /// Core of both overloads. On the business worker, under ServiceLock, it assigns any sample
        /// position to the current item. A result with state Ok is then stored and reported as
        /// completed; any other state is reported as canceled. Either way, the callback fires only
        /// after ProcessResult runs its continuation. Exceptions resume notifications and report
        /// the callback as faulted.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        private void PersistAndProcessDosingProcessResult(DosingProcessResult dosingProcessResult, StaticDetectionResult? staticDetectionResult,
            DosingHeadSubstanceData dosingHeadSubstanceData, int? samplePosition, AsyncCallback onResultPersisted)
        {
            BlockableBusinessWorker.DoTask(() =>
            {
                // When the task is not executing, the method returns without invoking
                // onResultPersisted at all.
                if (!IsExecuting)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Any state other than ResultState.Ok creates no result and leads to
                    // NotifyCanceled.
                    var isResultValid = dosingProcessResult.MainResult.Properties.State == ResultState.Ok;
                    SuspendChangedNotifications();

                    // The result is attached to whatever item is current when the worker runs, so
                    // the current item must not move between queuing and execution.
                    var item = (IInternalWeighingResultItem)CurrentItem;
                    try
                    {
                        item.SuspendChangedNotifications();

                        // The sample position is set before any result is created, so it is stored
                        // even when the result is not valid.
                        if (samplePosition != null)
                        {
                            ((ISampleChangerItem)item).SamplePosition = samplePosition.Value;
                        }

                        Action notifyAsyncResultAction;
                        if (isResultValid)
                        {
                            // A new weighing-in calculator is taken from the factory for each
                            // result.
                            var weighingResult = CreateOrUpdateResult(item, dosingProcessResult.MainResult.DisplayWeight, dosingProcessResult.MainResult.InfoWeight,
                                                                      dosingProcessResult.MainResult.Properties, staticDetectionResult, _weighingInCalculatorFactory.Invoke());

                            var dosingWeighingResult = (IDosingWeighingResult)weighingResult;
                            // The checked conversion makes a duration outside the int range throw
                            // OverflowException. The general catch below then reports it as
                            // faulted. Any fractional part is dropped.
                            var dosingDurationInS = checked((int)dosingProcessResult.DosingDurationInS);
                            dosingWeighingResult.DosingDurationInS = dosingDurationInS;

                            // The substance data is passed along with the result for the dosing
                            // head record.
                            PersistWeighingResultAndUpdateItem(item, weighingResult, dosingHeadSubstanceData);

                            // ResultAdded is raised before the callback is notified, which happens
                            // in the ProcessResult continuation below.
                            FireResultAdded(new ResultAddedEventArgs(weighingResult, item.CustomUnit, Method.AutomaticWeightTransfer));
                            // The notification is held in a closure so that valid and invalid
                            // results share the single ProcessResult path.
                            notifyAsyncResultAction = () => AsyncResult.NotifyCompleted(onResultPersisted);
                        }
                        else
                        {
                            notifyAsyncResultAction = () => AsyncResult.NotifyCanceled(onResultPersisted);
                        }

                        // Notifications are resumed, and the callback is fired, only when
                        // ProcessResult invokes this continuation.
                        ProcessResult(Method, item, () =>
                        {
                            ResumeNotificationsAndUpdateStatistics(item); 
                            notifyAsyncResultAction();
                        });
                    }
                    catch (TransactionAbortedException exception)
                    {
                        // Notifications are resumed before the callback is faulted, so listeners
                        // see a consistent item.
                        ResumeNotificationsAndUpdateStatistics(item);
                        AsyncResult.NotifyFaulted(onResultPersisted, exception);
                    }
                    catch (Exception exception)
                    {
                        // Any other failure, including an overflowing dosing duration, follows the
                        // same path as an aborted transaction.
                        ResumeNotificationsAndUpdateStatistics(item); 
                        AsyncResult.NotifyFaulted(onResultPersisted, exception);
                    }
                }
            });
        }

        /// <summary>
        /// Implemented by subclasses to resume notifications suspended on the task and items and to
        /// refresh statistics. The single-item overload is used by persistence and single
        /// exclusion; the collection overload is used by ExcludeItems.
        /// </summary>
        protected abstract void ResumeNotificationsAndUpdateStatistics(IInternalWeighingResultItem item);
        protected abstract void ResumeNotificationsAndUpdateStatistics(IEnumerable<IInternalWeighingResultItem> item);
        
        /// <summary>
        /// Fills the dosing head record of a just-persisted result and saves it. The result, its
        /// item and the task must all have database ids, and a dosing head result must exist, or
        /// InvalidOperationException is thrown. The ids and creation time are copied from the
        /// weighing result.
        /// </summary>
        protected override void SaveAdditionalResultData(IInternalWeighingResult weighingResult, object additionalResultData)
        {
            var weighingResultWithDosingHeadResult = (IDosingHeadResultProvider)weighingResult;
            var dosingHeadResult = weighingResultWithDosingHeadResult.DosingHeadResult as IInternalDosingHeadResult;
            if (dosingHeadResult == null || !weighingResult.Item.ItemId.HasValue || !TaskId.HasValue || !weighingResult.ResultId.HasValue)
            {
                throw new InvalidOperationException("DosingHeadResult is not saveable.");
            }

            dosingHeadResult.SetCreatedAt(weighingResult.CreatedAt);
            dosingHeadResult.ResultId = weighingResult.ResultId.Value;
            dosingHeadResult.ItemId = weighingResult.Item.ItemId.Value;
            dosingHeadResult.TaskId = TaskId.Value;

            // A direct cast: null passes and skips substance data, but data of another type throws
            // InvalidCastException.
            var substanceData = (DosingHeadSubstanceData)additionalResultData;
            if (substanceData != null)
            {
                dosingHeadResult.SubstanceName = substanceData.SubstanceName;
                dosingHeadResult.LotId = substanceData.LotId;
                dosingHeadResult.HeadFillingDate = substanceData.HeadFillingDate;
                dosingHeadResult.ExpiryDate = substanceData.ExpiryDate;
                dosingHeadResult.Id1Name = substanceData.Id1Name;
                dosingHeadResult.Id1Value = substanceData.Id1Value;
                dosingHeadResult.Id2Name = substanceData.Id2Name;
                dosingHeadResult.Id2Value = substanceData.Id2Value;
                dosingHeadResult.Id3Name = substanceData.Id3Name;
                dosingHeadResult.Id3Value = substanceData.Id3Value;
                dosingHeadResult.Purity = substanceData.Purity;
                dosingHeadResult.MolarMass = substanceData.MolarMass;

                // Density exists only for liquid dosing heads, so powder results keep their
                // density untouched.
                var liquidDosingHeadSubstanceData = substanceData as LiquidDosingHeadSubstanceData;
                if (liquidDosingHeadSubstanceData != null)
                {
                    dosingHeadResult.Density = liquidDosingHeadSubstanceData.Density;
                }
            }

            // Saves only this one dosing head record; SaveResultsOfItems handles bulk saves.
            DatabaseObject<IInternalDosingHeadResult, DosingHeadResultEntity>.SaveAll(new[] { dosingHeadResult }, MethodDataAccessLayer.DosingHeadResultEntityRepository);
        }

        #endregion

        #region Item handling

        /// <summary>
        /// Excludes the current item only if it already has a result, then moves to the next
        /// selectable item.
        /// </summary>
        public void ExcludeCurrentItemIfHasResult(AsyncCallback onExcluded, string exclusionCommentOrResourceKey)
        {
            var item = (IInternalWeighingResultItem)CurrentItem;
            ExcludeItem(item, true, true, null, onExcluded, exclusionCommentOrResourceKey);
        }

        /// <summary>
        /// Excludes the current item whether or not it has a result, then moves to the next
        /// selectable item.
        /// </summary>
        public void ExcludeCurrentItem(AsyncCallback onExcluded, string exclusionCommentOrResourceKey)
        {
            var item = (IInternalWeighingResultItem)CurrentItem;
            ExcludeItem(item, true, false, null, onExcluded, exclusionCommentOrResourceKey);
        }

        /// <summary>
        /// Excludes an arbitrary item and records its sample position, without changing the current
        /// item.
        /// </summary>
        public void ExcludeItem(IWeighingItem dosingItem, int samplePosition, AsyncCallback onExcluded, string exclusionCommentOrResourceKey)
        {
            ExcludeItem(dosingItem, false, false, samplePosition, onExcluded, exclusionCommentOrResourceKey);
        }

        /// <summary>
        /// Shared exclusion on the business worker under ServiceLock. It marks the item excluded,
        /// stores the comment or resource key and any sample position, saves inside a lock
        /// transaction scope, notifies the callback, and refreshes statistics.
        /// </summary>
        private void ExcludeItem(IWeighingItem dosingItem, bool updateCurrentItem, bool onlyIfHasResult, int? samplePosition, AsyncCallback onExcluded, string exclusionCommentResourceKey)
        {
            BlockableBusinessWorker.DoTask(() =>
            {
                // When the task is not executing, nothing is done and onExcluded is never invoked.
                if (!IsExecuting)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    Action doSave = null;
                    var internalItem = (IInternalWeighingResultItem)dosingItem;

                    // This early return happens before notifications are suspended, so no resume
                    // is needed; onExcluded is not invoked.
                    if (onlyIfHasResult && !internalItem.HasResult)
                    {
                        return;
                    }

                    SuspendChangedNotifications();

                    try
                    {
                        internalItem.SuspendChangedNotifications();

                        internalItem.Excluded = true;
                        internalItem.Comment = exclusionCommentResourceKey;

                        if (samplePosition != null)
                        {
                            ((ISampleChangerItem)internalItem).SamplePosition = samplePosition;
                        }

                        if (doSave == null)
                        {
                            // The task is saved before the item, so the task exists in the
                            // database before its item is written.
                            doSave = () =>
                            {
                                SaveTaskIfNew();
                                SaveItemIfNewOrHasChanged(internalItem);
                            };
                        }

                        DoActionInsideLockTransactionScope(doSave);

                        // The callback completes before statistics are refreshed and before the
                        // current item moves on.
                        AsyncResult.NotifyCompleted(onExcluded);
                        ResumeNotificationsAndUpdateStatistics(internalItem);
                        
                        if (updateCurrentItem)
                        {
                            // The next item is chosen relative to the item just excluded.
                            var newCurrentItem = GetNextSelectableItem(internalItem);
                            HandleUpdateOfCurrentItem(newCurrentItem);
                        }
                    }
                    catch (Exception exception)
                    {
                        ResumeNotificationsAndUpdateStatistics(internalItem);
                        AsyncResult.NotifyFaulted(onExcluded, exception);
                    }
                }
            });
        }

        /// <summary>
        /// Batch exclusion: it saves the task once, then marks and saves each item in its own lock
        /// transaction scope, adding an ad hoc item after each item where needed. Statistics are
        /// refreshed once for all touched items, in the finally block.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Exception will be thrown in async call.")]
        public void ExcludeItems(IEnumerable<IWeighingResultItem> items, AsyncCallback onExcluded, string exclusionCommentOrResourceKey)
        {
            BlockableBusinessWorker.DoTask(() =>
            {
                if (!IsExecuting)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    var internalItems = new List<IInternalWeighingResultItem>();
                    SuspendChangedNotifications();
                    try
                    {
                        DoActionInsideLockTransactionScope(SaveTaskIfNew); // NEEDED, because foreign keys are already set

                        // Exclude and save each item without a task lock
                        // do not use ExcludeItem in this case to avoid unnessaariy statistic updates per item
                        Action doSave = null;
                        foreach (var item in items)
                        {
                            // An item from another task throws and faults the callback. Items
                            // earlier in the sequence have already been saved as excluded and stay
                            // excluded.
                            if (!Items.Contains(item))
                            {
                                throw new InvalidOperationException("Only items related to this task can be excluded!");
                            }

                            var internalItem = (IInternalWeighingResultItem)item;
                            internalItems.Add(internalItem);

                            internalItem.SuspendChangedNotifications();

                            internalItem.Excluded = true;
                            internalItem.Comment = exclusionCommentOrResourceKey;

                            // Each item is saved in its own transaction scope, so a later failure
                            // does not roll back earlier items.
                            doSave = () => SaveItemIfNewOrHasChanged(item);

                            DoActionInsideLockTransactionScope(doSave);

                            // Runs per item, so excluding three unfinished items without a sample
                            // changer or predefined items adds three ad hoc items.
                            AddAdHocItemAfterExcludeIfNecessary(internalItem);
                        }

                        AsyncResult.NotifyCompleted(onExcluded);
                    }
                    catch (Exception exception)
                    {
                        AsyncResult.NotifyFaulted(onExcluded, exception);
                    }
                    finally
                    {
                        // Runs after success and after failure alike, covering only the items
                        // processed before any exception.
                        ResumeNotificationsAndUpdateStatistics(internalItems);
                    }
                }
            });
        }

        /// <summary>
        /// Adds a replacement ad hoc item only when there is no sample changer, the method has no
        /// predefined items, and the excluded item lacks results for some weighing step.
        /// </summary>
        private void AddAdHocItemAfterExcludeIfNecessary(IInternalWeighingResultItem internalItem)
        {
            var isSampleChangerAvailable = ((ISampleChangerSettings)Method).IsSampleChangerAvailable;

            //sample changer.... (item count doesn't change, because new items come from one item...)
            //predefined items... 

            if ((!isSampleChangerAvailable) &&
                (!Method.PredefinedItems) &&
                (!internalItem.HasResultForAllWeighingSteps))
            {
                AddAdHocItem();
            }
        }

        /// <summary>
        /// For each result id slot, the value is copied from the dosing head data only if the slot
        /// is within ResultIdCount, its mode is FromRfidTag, and the map holds its configured tag
        /// field. A missing map entry leaves the existing value unchanged. For example, with
        /// ResultIdCount 2, only slots 1 and 2 are considered; slot 3 requires a count of exactly
        /// 3.
        /// </summary>
        protected void UpdateResultIdsOnCurrentItemFromDosingHead(IDictionary<IdentifierRfidTagField, string> resultIdTagFieldToDosingHeadDataMap)
        {
            var rfidTagFieldConfigurationProvider = (IRfidTagFieldConfigurationProvider)Method;
            var rfidTagFieldConfiguration = rfidTagFieldConfigurationProvider.RfidTagFieldConfiguration;
            var item = (IInternalDosingItem)CurrentItem;

            string resultIdFromDosingHead;
            if (Method.ResultIdCount >= 1 && Method.ResultIdMode1 == IdentifierSuffix.FromRfidTag &&
                resultIdTagFieldToDosingHeadDataMap.TryGetValue(rfidTagFieldConfiguration.ResultId1RfidTagField, out resultIdFromDosingHead))
            {
                item.SetResultIdValue1(resultIdFromDosingHead);
            }

            if (Method.ResultIdCount >= 2 && Method.ResultIdMode2 == IdentifierSuffix.FromRfidTag &&
                resultIdTagFieldToDosingHeadDataMap.TryGetValue(rfidTagFieldConfiguration.ResultId2RfidTagField, out resultIdFromDosingHead))
            {
                item.SetResultIdValue2(resultIdFromDosingHead);
            }

            if (Method.ResultIdCount == 3 && Method.ResultIdMode3 == IdentifierSuffix.FromRfidTag &&
                resultIdTagFieldToDosingHeadDataMap.TryGetValue(rfidTagFieldConfiguration.ResultId3RfidTagField, out resultIdFromDosingHead))
            {
                item.SetResultIdValue3(resultIdFromDosingHead);
            }
        }

        #endregion

        /// <summary>
        /// Collects the dosing head records of every result of the given items that provides one,
        /// and saves them in one call before the base saves the rest.
        /// </summary>
        protected override void SaveResultsOfItems(IEnumerable<IInternalWeighingItem> items)
        {
            var dosingHeadResultsToSave = items.SelectMany(item => ((IInternalWeighingResultItem)item).AllResults)
                .Where(result => result is IDosingHeadResultProvider)
                .Select(result => (IInternalDosingHeadResult)((IDosingHeadResultProvider)result).DosingHeadResult).ToList();

            DatabaseObject<IInternalDosingHeadResult, DosingHeadResultEntity>.SaveAll(dosingHeadResultsToSave, MethodDataAccessLayer.DosingHeadResultEntityRepository);

            base.SaveResultsOfItems(items);
        }

        /// <summary>
        /// Only a DM200 module sends the dosing head home; other module types finalize with no
        /// action here. The process is created as not cancelable, and its outcome is handled in
        /// OnExecutionFinished.
        /// </summary>
        public override void FinalizeTask()
        {
            if (_dosingModuleType == DosingModuleType.DM200)
            {
                var moveHomeProcess = _moveHomeProcessFactory.CreateNotCancelableProcess();

                moveHomeProcess.Execute(outcome => OnExecutionFinished(moveHomeProcess.Exception, outcome));
            }
        }

        #region Move Home

        /// <summary>
        /// Only an aborted outcome is handled: it is logged, and for a SpectraException a
        /// MoveDosingHeadToHomeFailed message is added unless one already exists. Repeated failures
        /// therefore show a single message.
        /// </summary>
        private void OnExecutionFinished(Exception exception, ProcessOutcome outcome)
        {
            if (outcome == ProcessOutcome.Abort)
            {
                Logger.Warn("Go to home process failed with exception.", exception);

                if (exception is SpectraException)
                {
                    var containsMessage = _systemMessageService.SystemMessages.OfType<InfoSystemMessage>()
                                                               .Any(
                                                                   m =>
                                                                       m.InfoSystemMessageType == InfoSystemMessageType.MoveDosingHeadToHomeFailed);

                    if (!containsMessage)
                    {
                        var infoMessage =
                            new InfoSystemMessage(InfoSystemMessageType.MoveDosingHeadToHomeFailed);
                        _systemMessageService.Add(infoMessage);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// When disposing, the owned pressure control is disposed before the base is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _liquidPressureControl.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
