// Stand-in: the load cell of the balance (hardware), serving the load cell interface on its own
// dispatcher. It weighs the load placed on it: the net weight is the load less the zero point and
// the tare, a load is unstable until it settles, and host results are reported to the terminal
// through the load cell callback interface (a result that waits for stability is held until the
// load settles or the timeout runs out). Calls that no weighing job needs answer with defaults.
using System;
using System.Globalization;
using System.Threading;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.MtRpc;

namespace DeviceNodes
{
    public sealed class LoadcellNode : ILoadcellServer
    {
        private const int DecimalPlaces = 4;
        private readonly object _lock = new object();
        private readonly LoadcellCallbackProxy _callback;
        private decimal _load;
        private decimal _zero;
        private decimal _tare;
        private bool _stable = true;
        private Timer _pendingHostResult;

        public LoadcellNode(IRpcDispatcher dispatcher, byte terminalNodeId)
        {
            Stub = new LoadcellStub(this, dispatcher);
            _callback = new LoadcellCallbackProxy(terminalNodeId, dispatcher);
        }

        public LoadcellStub Stub { get; private set; }

        /// <summary>Places a load in gram; an unstable load weighs as dynamic until it settles.</summary>
        public void Load(decimal gram, bool stable)
        {
            lock (_lock)
            {
                _load = gram;
                _stable = stable;
            }
        }

        /// <summary>The load comes to rest; a host result waiting for stability is sent now.</summary>
        public void Settle()
        {
            Timer pending;
            lock (_lock)
            {
                _stable = true;
                pending = _pendingHostResult;
                _pendingHostResult = null;
            }

            if (pending != null)
            {
                pending.Dispose();
                SendHostResult(ResultState.Ok);
            }
        }

        public void CreateHostResult(ushort timeout, bool waitUntilStable, bool suppressAlibiId)
        {
            lock (_lock)
            {
                if (waitUntilStable && !_stable)
                {
                    _pendingHostResult = new Timer(_ => OnHostResultTimeout(), null, timeout, Timeout.Infinite);
                    return;
                }
            }

            SendHostResult(ResultState.Ok);
        }

        public void CancelHostResult()
        {
            Timer pending;
            lock (_lock)
            {
                pending = _pendingHostResult;
                _pendingHostResult = null;
            }

            if (pending != null)
            {
                pending.Dispose();
                SendHostResult(ResultState.Cancel);
            }
        }

        public bool ZeroImmediately()
        {
            lock (_lock)
            {
                _zero = _load;
                _tare = 0;
                return true;
            }
        }

        public void StartZero()
        {
            ZeroImmediately();
        }

        public void StartInitZero()
        {
            ZeroImmediately();
        }

        public bool TareImmediately()
        {
            lock (_lock)
            {
                _tare = _load - _zero;
                return true;
            }
        }

        public void StartTare()
        {
            TareImmediately();
        }

        public void ClearTare()
        {
            lock (_lock)
            {
                _tare = 0;
            }
        }

        public void SetTare(WeightValue tareValue)
        {
            lock (_lock)
            {
                _tare = (decimal)tareValue.Weight;
            }
        }

        public TareWeightResult GetTare()
        {
            lock (_lock)
            {
                return new TareWeightResult { TareWeight = CreateTare(), TareTimestamp = new SensorTimestamp() };
            }
        }

        public void Clear()
        {
            ClearTare();
        }

        public void SetUnit(WeightChannel channel, WeightUnit unit)
        {
        }

        public void StartHostWeightStream(byte updateRate)
        {
        }

        public void StartMainWeightStream(byte updateRate)
        {
        }

        public void StartWeighingDisplayWeightStream(byte updateRate, WeightChannel channel)
        {
        }

        public void StopHostWeightStream()
        {
        }

        public void StopMainWeightStream()
        {
        }

        public void StopWeighingDisplayWeightStream()
        {
        }

        public void SetReadability(Readability readability)
        {
        }

        public Readability GetReadability()
        {
            return default(Readability);
        }

        public float StartServiceAdjustment(AdjustmentMethod adjustmentMethod, float nominalWeightToUse)
        {
            return nominalWeightToUse;
        }

        public SensorValues GetSensorValues()
        {
            return new SensorValues { Temperature = new float[0], Humidity = new float[0] };
        }

        public GetInternalWeightPositionResult GetInternalWeightPosition()
        {
            return new GetInternalWeightPositionResult();
        }

        public void SetInternalWeightPosition(InternalWeightPosition position)
        {
        }

        public GetCurrentStatusResult GetCurrentStatus()
        {
            return new GetCurrentStatusResult();
        }

        public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability)
        {
        }

        public void CancelMainResult()
        {
        }

        public void StartExternalAdjustment()
        {
        }

        public void StartInternalAdjustment(float asFoundLimit, float asLeftLimit)
        {
        }

        public void PostponeInternalAdjustment()
        {
        }

        public void ReadyForFact()
        {
        }

        public void SetExternalAdjustmentWeight(WeightValue weight)
        {
        }

        public void SetUserAdjustment()
        {
        }

        public void SetServiceAdjustment()
        {
        }

        public SensorTimestamp GetUpTime()
        {
            return new SensorTimestamp();
        }

        public BalanceWeightState GetCurrentBalanceWeightState()
        {
            return default(BalanceWeightState);
        }

        public AdjustmentStateMachineState GetAdjustmentStateMachineState()
        {
            return default(AdjustmentStateMachineState);
        }

        public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration)
        {
        }

        public void CancelMeanValueResult()
        {
        }

        public void StartIntervalWeighingStream(ushort sampleRatio)
        {
        }

        public void StopIntervalWeighingStream()
        {
        }

        public bool IsCreateMeanValueResultAvailable()
        {
            return false;
        }

        public double[] GetUnitRangeResolution(byte rangeIndex, ushort[] weightUnits)
        {
            return new double[weightUnits.Length];
        }

        public SignalProcessingSample GetCurrentDeadLoad()
        {
            return new SignalProcessingSample();
        }

        private void OnHostResultTimeout()
        {
            lock (_lock)
            {
                if (_pendingHostResult == null)
                {
                    return;
                }

                _pendingHostResult.Dispose();
                _pendingHostResult = null;
            }

            SendHostResult(ResultState.Timeout);
        }

        private void SendHostResult(ResultState state)
        {
            FullWeightSample sample;
            lock (_lock)
            {
                sample = new FullWeightSample
                {
                    NetValue = CreateWeight(_load - _zero - _tare),
                    GrossValue = CreateWeight(_load - _zero),
                    TareValue = CreateTare(),
                    Properties = new WeightProperties { Stable = _stable, Unit = WeightUnit.Gram, GrossWeightNegative = _load - _zero < 0 }
                };
            }

            _callback.OnHostResult(new HostResult
            {
                HostWeight = sample,
                Properties = new ResultProperties { State = state, Timestamp = new SensorTimestamp(), TareTimestamp = new SensorTimestamp() }
            });
        }

        private TareWeight CreateTare()
        {
            return new TareWeight
            {
                Value = Format(_tare),
                Status = _tare == 0 ? TareStatus.TareNo : TareStatus.TareDone,
                Unit = WeightUnit.Gram
            };
        }

        private static RoundedWeight CreateWeight(decimal gram)
        {
            return new RoundedWeight { Value = Format(gram), Status = WeightStatus.Available };
        }

        private static string Format(decimal gram)
        {
            return gram.ToString("F" + DecimalPlaces, CultureInfo.InvariantCulture);
        }
    }
}
