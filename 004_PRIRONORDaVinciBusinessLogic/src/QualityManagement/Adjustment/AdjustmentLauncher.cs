using System;
using System.ComponentModel;

using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Starts adjustments through the adjustment service after the start conditions are checked, and cancels
    /// them: at once when the caller has decided (CancelAdjustment), or as AnswerCancelRequest says.
    /// </summary>
    public class AdjustmentLauncher : IAdjustmentLauncher
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AdjustmentLauncher));

        private readonly object _lock = new object();
        private readonly IAdjustmentService _adjustmentService;
        private readonly IAdjustmentStartConditionService _startConditionService;
        private readonly IDaVinciApplication _application;
        private bool _isActivated;

        public AdjustmentLauncher(IAdjustmentService adjustmentService, IAdjustmentStartConditionService startConditionService, IDaVinciApplication application)
        {
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            _startConditionService = ParameterHelper.ThrowIfNull(startConditionService, "startConditionService");
            _application = ParameterHelper.ThrowIfNull(application, "application");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<AdjustmentCancelEventArgs> AdjustmentCancelRequested;

        public event EventHandler<AdjustmentStartResultEventArgs> AdjustmentStartRequested;

        public bool IsExecuting
        {
            get { return _adjustmentService.IsExecuting; }
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }
                _isActivated = true;
            }
            _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
        }

        public void StartAdjustment(AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, bool isStartedByUser, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions)
        {
            StartAdjustment(_adjustmentService.AdjustmentConfiguration, trigger, startResultCallback, isStartedByUser, enforceAdjustment, suppressUserInteractions);
        }

        public void StartAdjustment(BaseAdjustmentConfiguration adjustmentConfiguration, AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, bool isStartedByUser, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions)
        {
            var result = CheckStart(adjustmentConfiguration, true);
            if (result == AdjustmentStartResult.Success && !_adjustmentService.Start(adjustmentConfiguration, trigger, enforceAdjustment, suppressUserInteractions))
            {
                result = AdjustmentStartResult.OperationRefusedByDlc;
            }
            Log.InfoFormat("Adjustment start ({0}, by user: {1}): {2}", trigger, isStartedByUser, result);
            AdjustmentStartRequested?.Invoke(this, new AdjustmentStartResultEventArgs(suppressUserInteractions, result));
            startResultCallback?.Invoke(result);
        }

        public void StartExternalAdjustment(AdjustmentTrigger trigger, Action<AdjustmentStartResult> startResultCallback, Action<bool> startedCallback)
        {
            // No start conditions are checked here; only a running adjustment prevents the start.
            var configuration = _adjustmentService.AdjustmentConfiguration;
            if (configuration.AdjustmentType != AdjustmentType.External)
            {
                configuration = _adjustmentService.CreateAdjustmentConfigurationFromSettings(AdjustmentType.External);
            }
            var result = CheckStart(configuration, false);
            var started = result == AdjustmentStartResult.Success
                          && _adjustmentService.Start(configuration, trigger, false, SuppressUserInteractions.None);
            if (result == AdjustmentStartResult.Success && !started)
            {
                result = AdjustmentStartResult.OperationRefusedByDlc;
            }
            startedCallback?.Invoke(started);
            startResultCallback?.Invoke(result);
        }

        public void ContinueExternalAdjustment(Action<bool> continuedCallback)
        {
            // An external adjustment goes on with the test weight it holds (without one, the operator
            // enters it later); anything else cannot continue.
            var externalAdjustment = _adjustmentService.AdjustmentInExecution as ExternalAdjustment;
            var canContinue = externalAdjustment != null && externalAdjustment.ExecutionState == AdjustmentExecutionState.Executing;
            if (canContinue && externalAdjustment.TestWeight != null)
            {
                externalAdjustment.UpdateLoadcellWithCurrentTestWeight();
            }
            continuedCallback?.Invoke(canContinue);
        }

        public void StopAdjustment(Action stoppedCallback)
        {
            _adjustmentService.Stop(AdjustmentStopAction.None);
            stoppedCallback?.Invoke();
        }

        public void CancelAdjustment(Action canceledCallback)
        {
            // The caller has decided (the operator confirmed it on the screen, or a remote
            // interface asked for it), so the running adjustment is canceled without asking again.
            if (IsExecuting)
            {
                _adjustmentService.Stop(AdjustmentStopAction.Cancel);
            }

            canceledCallback?.Invoke();
        }

        public void AnswerCancelRequest(bool cancel)
        {
            if (cancel)
            {
                _adjustmentService.Stop(AdjustmentStopAction.Cancel);
            }
        }

        public void RestartAdjustment(bool enforced, Action<AdjustmentStartResult> startResultCallback)
        {
            var previous = _adjustmentService.AdjustmentInExecution;
            var configuration = previous != null ? previous.AdjustmentConfiguration : _adjustmentService.AdjustmentConfiguration;
            var suppress = previous != null ? previous.SuppressUserInteractions : SuppressUserInteractions.None;
            _adjustmentService.Stop(enforced ? AdjustmentStopAction.RetryEnforced : AdjustmentStopAction.Retry);
            StartAdjustment(configuration, AdjustmentTrigger.ForceRestart, startResultCallback, true, enforced, suppress);
        }

        public void BlockBalance()
        {
            _adjustmentService.Stop(AdjustmentStopAction.Block);
            _application.BlockState = BlockState.BlockedAdjustmentFailed;
        }

        public void PostponeAdjustment()
        {
            _adjustmentService.PostponeAdjustment();
        }

        public void StartInternalAdjustmentWithLimitedPreconditionCheck(AdjustmentTrigger adjustmentTrigger, SuppressUserInteractions suppressUserInteractions, Action<AdjustmentOutcome> adjustmentFinishedAction)
        {
            var configuration = _adjustmentService.AdjustmentConfiguration;
            // Only an adjustment is needed to be running for the start to be refused; the weighing state is not checked.
            var result = CheckStart(configuration, false);
            if (result != AdjustmentStartResult.Success || !_adjustmentService.Start(configuration, adjustmentTrigger, false, suppressUserInteractions))
            {
                adjustmentFinishedAction?.Invoke(AdjustmentOutcome.Canceled);
                return;
            }
            var adjustment = _adjustmentService.AdjustmentInExecution;
            PropertyChangedEventHandler onFinished = null;
            onFinished = (sender, e) =>
            {
                if (e.PropertyName != "ExecutionState" || adjustment.ExecutionState == AdjustmentExecutionState.Executing)
                {
                    return;
                }
                adjustment.PropertyChanged -= onFinished;
                adjustmentFinishedAction?.Invoke(adjustment.ResultData != null ? adjustment.ResultData.Result : AdjustmentOutcome.Canceled);
            };
            adjustment.PropertyChanged += onFinished;
        }

        private AdjustmentStartResult CheckStart(BaseAdjustmentConfiguration configuration, bool checkStartConditions)
        {
            if (configuration == null || configuration.AdjustmentType == AdjustmentType.None)
            {
                return AdjustmentStartResult.NoAdjustment;
            }
            if (_adjustmentService.IsExecuting)
            {
                return AdjustmentStartResult.AnotherAdjustmentIsRunning;
            }
            // In service mode only the service adjustment runs.
            if (_application.OperationState == OperationState.Service && configuration.AdjustmentType != AdjustmentType.Service)
            {
                return AdjustmentStartResult.ServiceActive;
            }
            return checkStartConditions ? _startConditionService.GetAdjustmentStartCondition().StartResult : AdjustmentStartResult.Success;
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExecuting")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExecuting)));
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (!_isActivated)
                {
                    return;
                }
                _isActivated = false;
            }
            _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
        }
    }
}
