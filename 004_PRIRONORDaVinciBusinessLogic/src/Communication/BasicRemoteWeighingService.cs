using System;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
    /// <summary>
    /// Weighing service for a host (SICS, LabX, web service): forwards to the weighing service with the host as
    /// initiator. A weighing, tare or zero is refused while the bridge is in error, while a cancel-all runs, while an
    /// adjustment or a routine test runs, or while the leveling monitor forbids results. A refused result request
    /// is answered through its callback with an empty result and the reason; a refused tare or zero throws a
    /// <see cref="RemoteWeighingServiceOperationRefusedException"/>. The adjustment service, routine test service,
    /// leveling monitor and application may be null (the production terminal has none of them).
    /// </summary>
    public class BasicRemoteWeighingService : IBasicRemoteWeighingService, IDisposable
    {
        private readonly IWeighingService _weighingService;
        private readonly ILoadcell _loadcell;
        private readonly IWorker _businessWorker;
        private readonly IAdjustmentService _adjustmentService;
        private readonly IRoutineTestService _routineTestService;
        private readonly ILevelingMonitor _levelingMonitor;
        private readonly IDaVinciApplication _application;
        private volatile bool _isCancelAllRunning;

        public BasicRemoteWeighingService(
            IWeighingService weighingService,
            ILoadcell loadcell,
            IWorker businessWorker,
            IAdjustmentService adjustmentService,
            IRoutineTestService routineTestService,
            ILevelingMonitor levelingMonitor,
            IDaVinciApplication application)
        {
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcell = loadcell;
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
            _adjustmentService = adjustmentService;
            _routineTestService = routineTestService;
            _levelingMonitor = levelingMonitor;
            _application = application;
        }

        public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate
        {
            add { _weighingService.MainWeightUpdate += value; }
            remove { _weighingService.MainWeightUpdate -= value; }
        }

        public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate
        {
            add { _weighingService.HostWeightUpdate += value; }
            remove { _weighingService.HostWeightUpdate -= value; }
        }

        public event EventHandler<StateChangedEventArgs> StateChanged
        {
            add { _weighingService.StateChanged += value; }
            remove { _weighingService.StateChanged -= value; }
        }

        public OperatingState OperatingState
        {
            get { return _weighingService.OperatingState; }
        }

        public bool IsTareOrZeroAllowed
        {
            get { return GetRefusalReason(false) == null; }
        }

        public bool IsCreateMeanValueResultAvailable
        {
            get { return _weighingService.IsCreateMeanValueResultAvailable; }
        }

        public WeightUnit HostUnit
        {
            get { return _weighingService.HostUnit; }
            set { _weighingService.HostUnit = value; }
        }

        /// <summary>
        /// Cancels the running result creations; with <paramref name="suppressCallbacks"/> their pending callbacks
        /// are dropped. Until <paramref name="cancelCompleted"/> is called (on the business worker) new requests
        /// are refused.
        /// </summary>
        public void CancelAll(bool suppressCallbacks, Action cancelCompleted)
        {
            _isCancelAllRunning = true;
            _businessWorker.DoTask(() =>
            {
                try
                {
                    _weighingService.CancelMainResult();
                    _weighingService.CancelHostResult();
                    _weighingService.CancelMeanValueResult();
                    if (suppressCallbacks)
                    {
                        _weighingService.Clear();
                    }
                }
                finally
                {
                    _isCancelAllRunning = false;
                    if (cancelCompleted != null)
                    {
                        cancelCompleted();
                    }
                }
            });
        }

        public void CreateZeroTareMainResult(Action<MainResult> resultCallback)
        {
            _weighingService.CreateMainResult(0, 0, false, resultCallback);
        }

        public void Clear()
        {
            _weighingService.Clear();
        }

        public void StartTare(Action<AdjustmentState> resultCallback)
        {
            ThrowIfRefused();
            _weighingService.StartTare(resultCallback, Initiator.ExternalSystem);
        }

        public TareWeightResult GetTare()
        {
            return _weighingService.GetTare();
        }

        public void StartZero(Action<AdjustmentState> resultCallback)
        {
            ThrowIfRefused();
            _weighingService.StartZero(resultCallback, Initiator.ExternalSystem);
        }

        public bool TareImmediately()
        {
            ThrowIfRefused();
            return _weighingService.TareImmediately();
        }

        public void SetTare(WeightValue tareValue)
        {
            ThrowIfRefused();
            _weighingService.SetTare(tareValue);
        }

        public void ClearTare()
        {
            ThrowIfRefused();
            _weighingService.ClearTare();
        }

        public bool ZeroImmediately()
        {
            ThrowIfRefused();
            return _weighingService.ZeroImmediately();
        }

        public void CancelMainResult()
        {
            _weighingService.CancelMainResult();
        }

        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResultWithState> resultCallback)
        {
            var reason = GetRefusalReason(true);
            if (reason.HasValue)
            {
                _businessWorker.DoTask(() => resultCallback(new MainResultWithState(new MainResult(), reason)));
                return;
            }

            _weighingService.CreateMainResult(timeout, captureDelay, suppressAlibiId, result => resultCallback(new MainResultWithState(result, null)));
        }

        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResultWithState> resultCallback)
        {
            var reason = GetRefusalReason(true);
            if (reason.HasValue)
            {
                _businessWorker.DoTask(() => resultCallback(new MainResultWithState(new MainResult(), reason)));
                return;
            }

            _weighingService.CreateMeanValueResult(captureDelay, captureDuration, result => resultCallback(new MainResultWithState(result, null)));
        }

        public void CancelMeanValueResult()
        {
            _weighingService.CancelMeanValueResult();
        }

        public void CancelHostResult()
        {
            _weighingService.CancelHostResult();
        }

        public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResultWithState> resultCallback)
        {
            var reason = GetRefusalReason(true);
            if (reason.HasValue)
            {
                _businessWorker.DoTask(() => resultCallback(new HostResultWithState(new HostResult(), reason)));
                return;
            }

            _weighingService.CreateHostResult(timeout, captureDelay, suppressAlibiId, result => resultCallback(new HostResultWithState(result, null)));
        }

        public SensorValues GetSensorValues()
        {
            return _weighingService.GetSensorValues();
        }

        public void SetInternalWeightPosition(InternalWeightPosition internalWeightPosition)
        {
            _weighingService.SetInternalWeightPosition(internalWeightPosition);
        }

        public InternalWeightPosition GetInternalWeightPosition()
        {
            return _weighingService.GetInternalWeightPosition();
        }

        /// <summary>
        /// Drops the pending result callbacks of the weighing service; the service holds nothing else of its own.
        /// </summary>
        public void Dispose()
        {
            _weighingService.Clear();
        }

        private void ThrowIfRefused()
        {
            var reason = GetRefusalReason(false);
            if (reason.HasValue)
            {
                throw new RemoteWeighingServiceOperationRefusedException(reason.Value, "Operation refused: " + reason.Value);
            }
        }

        private OperationRefusedReason? GetRefusalReason(bool isResultCreation)
        {
            if (_application != null && _application.OperationState == OperationState.BridgeError)
            {
                return OperationRefusedReason.BridgeErrorActive;
            }

            if (_isCancelAllRunning)
            {
                return OperationRefusedReason.CancelAllOperationInProgress;
            }

            if (_adjustmentService != null && _adjustmentService.IsExecuting)
            {
                return OperationRefusedReason.AdjustmentRunning;
            }

            if (_routineTestService != null && _routineTestService.ExecutingTest != null)
            {
                return OperationRefusedReason.RoutineTestRunning;
            }

            if (isResultCreation && _levelingMonitor != null && !_levelingMonitor.ResultCreationAllowed)
            {
                return OperationRefusedReason.ForcedLevelingViolation;
            }

            return null;
        }
    }
}
