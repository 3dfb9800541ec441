/*
 * Runs an adjustment requested over LabX RPC through the GUI operation service and reports its
 * course back through the LabX weight notifier. PerformAdjustment stores the request's user name,
 * adjustment id and tolerance profile id, subscribes to the adjustment service and the launcher,
 * and starts the adjustment; the start callback sends whether it started. When the adjustment
 * service publishes its adjustment in execution, the Adjustment setter hooks that adjustment's
 * state changes and writes the LabX user name and id into its result data. Reaching Canceled or
 * Completed sends a result notification, and the launcher stopping after a successful start sends
 * the finished notification and drops the subscriptions.
 */
using System;
using System.ComponentModel;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    public class LabXAdjustmentService : IDisposable
    {
        #region Constructor & Destructor

        /// <summary>
        /// Dependencies are stored unchecked; the service starts in NotExecuting until a start
        /// callback or a finished adjustment updates the state.
        /// </summary>
        public LabXAdjustmentService(
            ILabXGuiOperationService operationService,
            IAdjustmentLauncher adjustmentLauncher,
            IAdjustmentService adjustmentService,
            ILabXWeightNotifier labXWeightNotifier,
            ITestWeightService testWeightService)
        {
            _adjustmentService = adjustmentService;
            _adjustmentLauncher = adjustmentLauncher;
            _operationService = operationService;
            _labXWeightNotifier = labXWeightNotifier;
            _testWeightService = testWeightService;

            ExecutionState = AdjustmentExecutionState.NotExecuting;
        }
        #endregion

        #region Private Fields

        private readonly ILabXGuiOperationService _operationService;
        private readonly IAdjustmentService _adjustmentService;
        private readonly IAdjustmentLauncher _adjustmentLauncher;
        private readonly ITestWeightService _testWeightService;
        private readonly ILabXWeightNotifier _labXWeightNotifier;
        /// <summary>
        /// Set only by a successful start and cleared once the finished notification is sent, so
        /// that notification goes out at most once per started run.
        /// </summary>
        private bool _sendAdjustmentFinished;
        /// <summary>
        /// Passed into the conversion of the final result to a history entry.
        /// </summary>
        private Guid _toleranceProfileExternalId;
        /// <summary>
        /// Both values come from the last PerformAdjustment and are written into the result data of
        /// each adjustment assigned afterwards.
        /// </summary>
        private string _labXUserName;
        private Guid _labXAdjustmentId;

        #endregion

        #region Public Properties

        /// <summary>
        /// Copied from the adjustment in the start callback and again when it ends as Canceled or
        /// Completed.
        /// </summary>
        public AdjustmentExecutionState ExecutionState { get; set; }
        #endregion

        #region Private Properties

        BaseAdjustment _adjustment;

        /// <summary>
        /// The setter moves the PropertyChanged subscription from the old adjustment to the new
        /// one, and the equality check keeps a repeated assignment from subscribing twice.
        /// </summary>
        private BaseAdjustment Adjustment
        {
            get { return _adjustment; }
            set
            {
                if (_adjustment == value)
                {
                    return;
                }

                if (_adjustment != null)
                {
                    _adjustment.PropertyChanged -= AdjustmentPropertyChanged;
                }

                _adjustment = value;

                if (_adjustment != null)
                {
                    _adjustment.PropertyChanged += AdjustmentPropertyChanged;

                    // The LabX user name and id are written only when a non-empty user name was
                    // given and the adjustment already has result data.
                    if (!string.IsNullOrEmpty(_labXUserName) && _adjustment.ResultData != null)
                    {
                        _adjustment.ResultData.UserName = _labXUserName;
                        _adjustment.ResultData.ExternalId = _labXAdjustmentId;
                    }
                }
            }
        }
        #endregion

        #region Public Methods

        public void PerformAdjustment(
            PerformAdjustmentRequest parameters,
            Guid usedToleranceProfileExternalId)
        {
            _sendAdjustmentFinished = false;
            _toleranceProfileExternalId = usedToleranceProfileExternalId;
            // A missing user name becomes an empty string before Truncate(128) is applied, so the
            // setter's check treats it as no user.
            _labXUserName = (parameters.UserName ?? String.Empty).Truncate(128);
            _labXAdjustmentId = parameters.AdjustmentId.ToGuid();
            // Both handlers are attached before the start call, so property changes raised while
            // the adjustment is being started still reach them.
            _adjustmentService.PropertyChanged += AdjustmentServicePropertyChanged;
            _adjustmentLauncher.PropertyChanged += AdjustmentLauncherPropertyChanged;

            // Result messages are shown for every mode except Off, and combined into one only for
            // OneMessageForwholeRun.
            _operationService.StartAdjustment(LabXValueConverter.ToAdjustmentTrigger(parameters.Trigger),
                                              parameters.SuppressAsFoundTest,
                                              parameters.ResultMessageMode != ResultMessageMode.Off,
                                              parameters.ResultMessageMode == ResultMessageMode.OneMessageForwholeRun,
                delegate(bool success)
                    {
                        // A failed start detaches both service handlers here, since the launcher
                        // handler would otherwise wait for a run that never began.
                        if (!success)
                        {
                            _adjustmentService.PropertyChanged -= AdjustmentServicePropertyChanged;
                            _adjustmentLauncher.PropertyChanged -= AdjustmentLauncherPropertyChanged;
                        }
                        // If the service has not yet published its adjustment, the state falls
                        // back to NotExecuting and a warning is logged.
                        if (Adjustment != null) 
                            ExecutionState = Adjustment.ExecutionState;
                        else
                        {
                            Log.Warn("AdjustmentInExecution has not been received. Set Execution State to NotExecuting");
                            ExecutionState = AdjustmentExecutionState.NotExecuting;
                        }
                        // Only a successful start allows the launcher handler to send the finished
                        // notification later.
                        _sendAdjustmentFinished = success;
                        _labXWeightNotifier.SendPerformAdjustmentNotification(new OnPerformAdjustmentNotification { AdjustmentStartedSuccessfully = success });
                    });
        }
        #endregion

        #region Event Handlers

        void AdjustmentPropertyChanged(object sender, PropertyChangedEventArgs args)
        {   
            if (Adjustment == null)
                return;

            switch(args.PropertyName)
            {
                case "ExecutionState":
                    // The result is built and sent before Adjustment is cleared, because clearing
                    // detaches this handler and drops the reference to the result data.
                    if (Adjustment.ExecutionState == AdjustmentExecutionState.Canceled ||
                        Adjustment.ExecutionState == AdjustmentExecutionState.Completed)
                    {
                        _labXWeightNotifier.SendAdjustmentResultCreatedNotification(new OnAdjustmentResultCreatedNotification { Result=Adjustment.ResultData.ToAdjustmentHistoryEntry(_testWeightService, _toleranceProfileExternalId) });

                        ExecutionState = Adjustment.ExecutionState;
                        Adjustment = null;
                    }
                    break;
            }
        }

        void AdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "AdjustmentInExecution":
                    // A null adjustment means the service has nothing running any more, so this
                    // handler stops listening; the assignment below then detaches from the
                    // previous adjustment.
                    if (_adjustmentService.AdjustmentInExecution == null)
                        _adjustmentService.PropertyChanged -= AdjustmentServicePropertyChanged;
                    Adjustment = _adjustmentService.AdjustmentInExecution;
                    break;
                default:
                    break;
            }
        }

        void AdjustmentLauncherPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case "IsExecuting":
                    // The finished notification needs both the launcher to stop and a successful
                    // start; a launcher that stops after a failed start sends nothing here.
                    if (!_adjustmentLauncher.IsExecuting && _sendAdjustmentFinished)
                    {
                        _adjustmentService.PropertyChanged -= AdjustmentServicePropertyChanged;
                        _adjustmentLauncher.PropertyChanged -= AdjustmentLauncherPropertyChanged;
                        _labXWeightNotifier.SendAdjustmentFinishedNotification();
                        _sendAdjustmentFinished = false;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Detaches from both services, and clearing Adjustment through the setter also detaches
        /// from a running adjustment.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _adjustmentLauncher.PropertyChanged -= AdjustmentLauncherPropertyChanged;
                _adjustmentService.PropertyChanged -= AdjustmentServicePropertyChanged;
                Adjustment = null;
            }
        }
        #endregion

        #region Private Static Fields
        static readonly ILog Log = LogManager.GetLogger(typeof(LabXAdjustmentService));

        #endregion
    }
}
