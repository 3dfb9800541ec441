namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Provides capabilities to execute external adjustment.
    /// </summary>
    public class ExternalAdjustment : BaseAdjustment
    {
        #region Static members

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ExternalAdjustment));

        #endregion

        #region Non-public members
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWeighingStabilityDetectionDoorService _weighingStabilityDetectionDoorService;
        private readonly object _lock = new object();
        private ITestWeight _testWeight;

        #endregion

        #region Construction and Finalization

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalAdjustment"/> class.
        /// </summary>
        /// <param name="configuration">Configuration that should be used for the adjustment.</param>
        /// <param name="daVinciApplication">Da Vinci Application.</param>
        /// <param name="loadcell">The loadcell.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <param name="weighingStabilityDetectionDoorService">The service to manage automatic door control on stable weight</param>
        public ExternalAdjustment(BaseAdjustmentConfiguration configuration, IDaVinciApplication daVinciApplication, ILoadcell loadcell, ILoadcellSettings loadcellSettings, IWeighingStabilityDetectionDoorService weighingStabilityDetectionDoorService)
            : base(configuration)
        {
            _daVinciApplication = daVinciApplication;
            _loadcell = loadcell;
            _loadcellSettings = loadcellSettings;
            _weighingStabilityDetectionDoorService = weighingStabilityDetectionDoorService;
        }

        #endregion

        #region Public and overriden methods

        /// <summary>
        /// Gets a value indicating whether external adjustment is allowed.
        /// </summary>
        public override bool IsAllowed
        {
            get { return _loadcellSettings.IsExternalAdjustmentAllowed; }
        }

        /// <summary>
        /// Gets the test weight used from last external adjustment.
        /// </summary>
        public ITestWeight TestWeight
        {
            get { lock (_lock) return _testWeight; }
        }

        /// <summary>
        /// Sets the test weight that should be used for external adjustment.
        /// </summary>
        /// <param name="testWeight">Test weight to use.</param>
        /// <param name="updateLoadcell">Indicates if associated load cell should be updated with the given test weight.</param>
        public void SetTestWeight(ITestWeight testWeight, bool updateLoadcell)
        {
            bool isUpdated = false;

            lock (_lock)
            {
                // Null is accepted and clears the weight. A non-null weight has to be configured
                // and have both an actual value and a unit, or nothing changes.
                if (testWeight != null)
                {
                    if (!testWeight.IsConfigured
                        || !testWeight.ActualWeight.HasValue
                        || !testWeight.ActualWeightUnit.HasValue)
                    {
                        throw new ArgumentOutOfRangeException("testWeight", "TestWeight must be fully configured and have an actual weight!");
                    }
                }

                // Reassigning the same instance does nothing: no load cell update and no
                // TestWeight change notification.
                if (!ReferenceEquals(testWeight, _testWeight))
                {
                    // The load cell gets the new weight only while executing. Otherwise the weight
                    // is only stored and is sent on the next call to
                    // UpdateLoadcellWithCurrentTestWeight.
                    if (updateLoadcell && ExecutionState == AdjustmentExecutionState.Executing)
                    {
                        UpdateAdjustmentWeight(testWeight);
                    }

                    _testWeight = testWeight;
                    isUpdated = true;
                }
            }

            // The notification is raised outside the lock so that handlers reading TestWeight
            // cannot block on _lock.
            if (isUpdated)
            {
                OnPropertyChanged("TestWeight");
            }
        }

        /// <summary>
        /// Update loadcell with the current test weight configuration. The test
        /// weights are updated when the adjustment is started but not after 
        /// the adjustment is loaded.
        /// </summary>
        public void UpdateLoadcellWithCurrentTestWeight()
        {
            // Throws InvalidOperationException when no valid test weight is set. Callers have to
            // set a weight before updating the load cell.
            lock (_lock)
            {
                UpdateAdjustmentWeight(_testWeight);
            }
        }

        internal override bool Start(AdjustmentTrigger trigger, bool enforceAdjustment)
        {
            IUser user = _daVinciApplication.GuiUser;

            // The permission check runs before base.Start, so a refused user never changes
            // adjustment state.
            if (!user.IsOperationAllowed(Operation.ExecuteExternalAdjustments))
            {
                throw new InvalidOperationException("User has no permission to execute external adjustment!");
            }

            if (base.Start(trigger, enforceAdjustment))
            {
                // Set adjustment method in result data
                ResultData.Method = _loadcellSettings.ExternalAdjustmentMethod;

                // The handler is attached only when base.Start succeeds. Complete and Cancel
                // detach it, so each started run subscribes exactly once.
                _loadcell.StateChanged += LoadcellStateChanged;

                // CompleteAsync is the load cell's completion callback, and it ends up in
                // Complete, which detaches the state handler.
                _loadcell.StartExternalAdjustment(0, CompleteAsync);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Completes adjustment with the given result.
        /// </summary>
        /// <param name="result">The result data.</param>
        protected override void Complete(AdjustmentResult result)
        {
            // The doors open before the handler is detached, so the balance is never left with
            // closed doors after completion.
            OpenAutomaticDoors();
            _loadcell.StateChanged -= LoadcellStateChanged;
            base.Complete(result);
        }

        /// <summary>
        /// Cancels owns adjustment.
        /// </summary>
        public override void Cancel()
        {
            OpenAutomaticDoors();
            _loadcell.StateChanged -= LoadcellStateChanged;
            base.Cancel();
        }

        /// <summary>
        /// Updates loadcell with self.
        /// </summary>
        internal override void UpdateLoadcell()
        {
            base.UpdateLoadcell();

            // EXACTA-2568:
            // Always disable fact, because SUT & spend drift are not allowed - accept dates and tolerances are described as AP
            _loadcellSettings.IsFactEnabled = false;
        }

        /// <summary>
        /// Throws when the weight is invalid. The FATAL log names the weight, or writes NONE when
        /// it is null.
        /// </summary>
        private void UpdateAdjustmentWeight(ITestWeight weight)
        {
            if (weight != null
                && weight.IsConfigured
                && weight.ActualWeight.HasValue
                && weight.ActualWeightUnit.HasValue)
            {
                // The load cell receives a double. The decimal weight is cast, which can lose
                // precision beyond double range.
                _loadcell.SetExternalAdjustmentWeight(new WeightValue
                {
                    Unit = weight.ActualWeightUnit.Value,
                    Weight = (double) weight.ActualWeight.Value
                });

                // The door service watches for the test weight as the new load, with 0 in the
                // weight's own unit as the previous load. Example: a 200 g weight means it waits
                // for about 200 g on an empty pan.
                _weighingStabilityDetectionDoorService.TriggerDoorAutomationWhenStableWithPreviousLoad(weight.ActualWeight.Value, weight.ActualWeightUnit.Value, 0.0m, weight.ActualWeightUnit.Value);

                // ResultData can still be null when this runs before Start, so the reference
                // weight is recorded only once a result exists.
                if (ResultData != null)
                {
                    ResultData.ReferenceWeight = weight.ActualWeight;
                    ResultData.ReferenceWeightUnit = weight.ActualWeightUnit;
                    ResultData.TestWeightId = weight.GetOrCreateHistoryId();
                }
            }
            else
            {
                Logger.FatalFormat("Invalid test weight {0} for external adjustment.", weight == null ? "NONE" : weight.Name);
                throw new InvalidOperationException("TestWeight not valid for external adjustment.");
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void LoadcellStateChanged(object sender, StateChangedEventArgs e)
        {
            // States outside Adjustment mode are ignored.
            if (e.OperatingState == OperatingState.Adjusting)
            {
                switch (e.AdjustmentState)
                {
                    case Devices.MtRpc.Adjustment.AdjustmentState.Retrieving:
                    case Devices.MtRpc.Adjustment.AdjustmentState.WaitingForPrint:
                    case Devices.MtRpc.Adjustment.AdjustmentState.Printing:
                    case Devices.MtRpc.Adjustment.AdjustmentState.StoreData:
                    case Devices.MtRpc.Adjustment.AdjustmentState.UpdateBalanceData:
                    case Devices.MtRpc.Adjustment.AdjustmentState.CompletePrint:
                        // In this cases door automation was monitoring, don  nothing to do
                        break;
                    case Devices.MtRpc.Adjustment.AdjustmentState.FinalTestSucceeded:
                        //Start stability monitoring to open door automatically when stable
                        _weighingStabilityDetectionDoorService.TriggerDoorAutomationWhenStable();
                        break;
                    case Devices.MtRpc.Adjustment.AdjustmentState.NotWritableCorrectionNotAccepted:
                    case Devices.MtRpc.Adjustment.AdjustmentState.NotWritableCorrectionRejected:
                    case Devices.MtRpc.Adjustment.AdjustmentState.FactorOutOfTolerance:
                        // Open door before door automation calls load cell to print
                        OpenAutomaticDoors();
                        ActivateDoorAutomationForZeroWithPreviousLoad();
                        break;
                    case Devices.MtRpc.Adjustment.AdjustmentState.Aborted:
                    case Devices.MtRpc.Adjustment.AdjustmentState.PrintError:
                    case Devices.MtRpc.Adjustment.AdjustmentState.ErrorOccurred:
                    case Devices.MtRpc.Adjustment.AdjustmentState.FunctionalTest:
                    case Devices.MtRpc.Adjustment.AdjustmentState.FunctionalTestSucceeded:
                        // Open door befor error is displayed
                        OpenAutomaticDoors();
                        break;
                    // Enum values not listed in either switch fall through and leave the doors
                    // unchanged.
                    default:
                        // Most of the state doesn't require special handling
                        switch (e.AdjustmentState)
                        {
                            case Devices.MtRpc.Adjustment.AdjustmentState.AdjustmentHasFocus:
                            case Devices.MtRpc.Adjustment.AdjustmentState.DataRetrieved:
                            case Devices.MtRpc.Adjustment.AdjustmentState.Connecting:
                            case Devices.MtRpc.Adjustment.AdjustmentState.PerformingAdjustment:
                            case Devices.MtRpc.Adjustment.AdjustmentState.PreparingAccuracyAndInitialAdjustment:
                            case Devices.MtRpc.Adjustment.AdjustmentState.AccuracyAndInitialAdjustmentSucceeded:
                            case Devices.MtRpc.Adjustment.AdjustmentState.FinalizingAccuracyAndInitialAdjustment:
                            case Devices.MtRpc.Adjustment.AdjustmentState.InitialAdjustment:
                            case Devices.MtRpc.Adjustment.AdjustmentState.FactOptimization:
                            case Devices.MtRpc.Adjustment.AdjustmentState.PreparingTest:
                            case Devices.MtRpc.Adjustment.AdjustmentState.Testing:
                            case Devices.MtRpc.Adjustment.AdjustmentState.Canceled:
                            case Devices.MtRpc.Adjustment.AdjustmentState.CanceledByPowerCycle:
                            case Devices.MtRpc.Adjustment.AdjustmentState.PrintingCanceled:
                                // Open door for these states
                                OpenAutomaticDoors();
                                break;
                        }

                        break;
                }
            }
        }

        private void ActivateDoorAutomationForZeroWithPreviousLoad()
        {
            // When no valid test weight is known, this falls back to waiting for a stable 0 g with
            // no previous load.
            if (_testWeight != null && _testWeight.ActualWeight != null && _testWeight.ActualWeightUnit != null)
            {
                //Use 0 as new load because factor error screen will appear immediately the load is unloaded
                _weighingStabilityDetectionDoorService.TriggerDoorAutomationWhenStableWithPreviousLoad(0, WeightUnit.Gram, _testWeight.ActualWeight.Value, _testWeight.ActualWeightUnit.Value);
            }
            else
            {
                _weighingStabilityDetectionDoorService.TriggerDoorAutomationWhenStable(0, WeightUnit.Gram);
            }
        }

        private void OpenAutomaticDoors()
        {
            // Pending stability triggers are cancelled first, so an armed trigger cannot fire
            // after the finish action.
            _weighingStabilityDetectionDoorService.CancelTriggeringOfDoorAutomation();
            _weighingStabilityDetectionDoorService.TriggerDoorAutomationForOperationFinish();
        }

        #endregion
    }
}
