using System;
using System.ComponentModel;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// One run of an adjustment with its configuration. Start opens a result record and follows
    /// the adjustment states the load cell reports; the load cell reports the outcome through
    /// <see cref="CompleteAsync"/>, which evaluates and stores the result. Cancel ends a run without
    /// a result of the load cell.
    /// </summary>
    public abstract class BaseAdjustment : INotifyPropertyChanged
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BaseAdjustment));

        private readonly object _lock = new object();
        private AdjustmentExecutionState _executionState;
        private AdjustmentState _adjustmentState;
        private ILoadcell _observedLoadcell;
        private AdjustmentAndRoutineTestEnvironment _environment;

        protected BaseAdjustment(BaseAdjustmentConfiguration configuration)
        {
            AdjustmentConfiguration = configuration.ThrowIfNull("configuration");
            _executionState = AdjustmentExecutionState.NotExecuting;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised while the adjustment report is printed.
        /// </summary>
        public event EventHandler<Base.Progress.ProgressEventArgs> OutputProgressChanged;

        private Printing.IPrintJobWithProgressFeedback _printJob;

        /// <summary>
        /// Prints the execution report of this adjustment; the progress goes to OutputProgressChanged.
        /// </summary>
        public void PrintProtocol(PrinterCategory category, Output.Common.OutputResultCallback completionCallback)
        {
            var printService = ServiceLocator.Default.GetInstance<IAdjustmentPrintService>();
            Printing.IPrintJobWithProgressFeedback printJob;
            lock (_lock)
            {
                _printJob = printService.CreatePrintJobWithProgressFeedback()
                    .Setup(() => printService.PrintAdjustmentExecutionReport(this), category)
                    .SetProgressConfiguration(new Printing.ProgressConfiguration(1, 0, false));
                printJob = _printJob;
            }
            printJob.Process(category, (sender, args) => OutputProgressChanged?.Invoke(this, args), completionCallback);
        }

        /// <summary>
        /// Cancels a running output of the execution report.
        /// </summary>
        public void CancelOutput()
        {
            lock (_lock)
            {
                _printJob?.Cancel();
            }
        }

        public BaseAdjustmentConfiguration AdjustmentConfiguration { get; private set; }

        public AdjustmentType AdjustmentType
        {
            get { return AdjustmentConfiguration.AdjustmentType; }
        }

        public AdjustmentMethod Method
        {
            get { return AdjustmentConfiguration.Method; }
        }

        public virtual bool IsAllowed
        {
            get { return AdjustmentConfiguration.IsAllowed; }
        }

        /// <summary>
        /// Whether a failed run blocks the balance, as the configuration says.
        /// </summary>
        public bool BlockOnError
        {
            get { return AdjustmentConfiguration.BlockOnError; }
        }

        /// <summary>
        /// Whether the adjustment may be started now; by default when it is allowed at all.
        /// </summary>
        internal virtual bool IsStartConditionOk
        {
            get { return IsAllowed; }
        }

        public SuppressUserInteractions SuppressUserInteractions { get; set; }

        /// <summary>
        /// Whether the run adjusts in any case, without first testing whether an adjustment is needed.
        /// </summary>
        public bool EnforceAdjustment { get; private set; }

        public AdjustmentData ResultData { get; private set; }

        public AdjustmentExecutionState ExecutionState
        {
            get { return _executionState; }
            private set
            {
                if (value != _executionState)
                {
                    _executionState = value;
                    OnPropertyChanged("ExecutionState");
                }
            }
        }

        public AdjustmentState AdjustmentState
        {
            get { return _adjustmentState; }
            protected set
            {
                if (value != _adjustmentState)
                {
                    _adjustmentState = value;
                    OnPropertyChanged("AdjustmentState");
                }
            }
        }

        /// <summary>
        /// Whether a second zero drift out of tolerance is reported as the outcome of the run.
        /// </summary>
        protected bool IsSecondZeroDriftOutcomeWhenOutOfTolerance { get; set; }

        /// <summary>
        /// The number of decimals a correction or deviation of <paramref name="value"/> is shown
        /// with: three significant digits, at least one and at most six decimals.
        /// </summary>
        public static int GetAdjustmentCorrectionPrecision(decimal? value)
        {
            var magnitude = Math.Abs(value ?? 0m);
            if (magnitude == 0m)
            {
                return 1;
            }

            var precision = 2 - (int)Math.Floor(Math.Log10((double)magnitude));
            return Math.Max(1, Math.Min(6, precision));
        }

        /// <summary>
        /// Reduces a detailed outcome to passed, canceled or failed.
        /// </summary>
        public static AdjustmentOutcome GetAdjustmentOutcomeSummary(AdjustmentOutcome outcome)
        {
            switch (outcome)
            {
                case AdjustmentOutcome.Passed:
                case AdjustmentOutcome.PassedWithWarning:
                    return AdjustmentOutcome.Passed;
                case AdjustmentOutcome.Canceled:
                case AdjustmentOutcome.CanceledUnstable:
                case AdjustmentOutcome.CanceledSecondZeroDrift:
                case AdjustmentOutcome.CanceledInvalidPreload:
                    return AdjustmentOutcome.Canceled;
                case AdjustmentOutcome.Failed:
                case AdjustmentOutcome.FailedOutOfTolerance:
                    return AdjustmentOutcome.Failed;
                default:
                    return outcome;
            }
        }

        /// <summary>
        /// Opens the result record of the run, prepares the adjustment's environment and follows the
        /// load cell states. Returns false, and changes nothing, while a run is executing or when the
        /// adjustment may not start.
        /// </summary>
        internal virtual bool Start(AdjustmentTrigger trigger, bool enforceAdjustment)
        {
            lock (_lock)
            {
                if (ExecutionState == AdjustmentExecutionState.Executing || !IsStartConditionOk)
                {
                    return false;
                }

                EnforceAdjustment = enforceAdjustment;
                IsSecondZeroDriftOutcomeWhenOutOfTolerance = false;
                ResultData = new AdjustmentData
                {
                    AdjustmentType = AdjustmentType,
                    Trigger = trigger,
                    StartDate = DateTime.Now
                };

                _observedLoadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
                _environment = AdjustmentAndRoutineTestEnvironment.Prepare(_observedLoadcell, ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                    ServiceLocator.Default.GetInstance<IAutomaticWeighingService>(), ServiceLocator.Default.GetInstance<IDaVinciWeighingService>(),
                    ServiceLocator.Default.GetInstance<IToleranceProfileService>(), Logger);
                _observedLoadcell.StateChanged += OnLoadcellStateChanged;
            }

            Logger.InfoFormat("Adjustment {0} started by {1}.", AdjustmentType, trigger);
            ExecutionState = AdjustmentExecutionState.Executing;
            return true;
        }

        /// <summary>
        /// Ends a running run without a load cell result; the record keeps the canceled outcome.
        /// </summary>
        public virtual void Cancel()
        {
            if (!StopObservingLoadcell())
            {
                return;
            }

            ResultData.Result = AdjustmentOutcome.Canceled;
            FinishRun();
            ExecutionState = AdjustmentExecutionState.Canceled;
        }

        /// <summary>
        /// Hands the configuration of this adjustment to the load cell.
        /// </summary>
        internal virtual void UpdateLoadcell()
        {
            AdjustmentConfiguration.UpdateLoadcell();
        }

        /// <summary>
        /// The callback the load cell reports the end of the adjustment to.
        /// </summary>
        protected void CompleteAsync(AdjustmentResult result)
        {
            Complete(result);
        }

        /// <summary>
        /// Evaluates the load cell result, stores the record and the outcome in the configuration,
        /// and ends the run.
        /// </summary>
        protected virtual void Complete(AdjustmentResult result)
        {
            if (!StopObservingLoadcell())
            {
                return;
            }

            UpdateResult(result.ThrowIfNull("result"));
            FinishRun();
            ExecutionState = AdjustmentExecutionState.Completed;
        }

        protected virtual void UpdateState(OperatingState operatingState, AdjustmentState adjustmentState)
        {
            AdjustmentState = adjustmentState;
        }

        /// <summary>
        /// Sets the outcome of the record from the final state the load cell reports.
        /// </summary>
        protected virtual void UpdateResult(AdjustmentResult result)
        {
            AdjustmentState = result.State;
            switch (result.State)
            {
                case AdjustmentState.Done:
                    ResultData.Result = AdjustmentOutcome.Passed;
                    ResultData.AdjustmentTimestamp = DateTime.Now;
                    break;
                case AdjustmentState.Canceled:
                    ResultData.Result = AdjustmentOutcome.Canceled;
                    break;
                case AdjustmentState.AbortedInvalidPreload:
                    ResultData.Result = AdjustmentOutcome.CanceledInvalidPreload;
                    break;
                default:
                    ResultData.Result = AdjustmentOutcome.Failed;
                    break;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void OnLoadcellStateChanged(object sender, StateChangedEventArgs e)
        {
            UpdateState(e.OperatingState, e.AdjustmentState);
        }

        private bool StopObservingLoadcell()
        {
            lock (_lock)
            {
                if (ExecutionState != AdjustmentExecutionState.Executing)
                {
                    return false;
                }

                if (_observedLoadcell != null)
                {
                    _observedLoadcell.StateChanged -= OnLoadcellStateChanged;
                    _observedLoadcell = null;
                }

                return true;
            }
        }

        private void FinishRun()
        {
            _environment.Restore();
            ResultData.EndDate = DateTime.Now;
            ResultData.Save();

            AdjustmentConfiguration.LastExecuted = ResultData.EndDate;
            AdjustmentConfiguration.LastResult = ResultData.Result;
            if (GetAdjustmentOutcomeSummary(ResultData.Result) == AdjustmentOutcome.Passed)
            {
                AdjustmentConfiguration.LastExecutedSuccessfully = ResultData.EndDate;
            }
        }
    }
}
