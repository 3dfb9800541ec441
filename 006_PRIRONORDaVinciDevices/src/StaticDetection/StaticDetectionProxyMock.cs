/*
 * Simulates a static detection device without hardware. StartDetection stores the threshold, arms
 * a one-shot timer and reports Running to the callback server. When the timer fires, it reports
 * either the enforced status or the result of comparing the predefined weighing error with that
 * threshold. CancelDetection disarms the timer and reports Stopped. GetEsdType maps the bridge
 * type returned by the injected function to a service type. CallbackServer is used without a null
 * check, so it must be assigned before starting or cancelling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.StaticDetection
{
    /// <summary>
    /// Mocks the static detection device.
    /// </summary>
    public class StaticDetectionProxyMock : IStaticDetectionProxy, IStaticDetectionCallbackStub
    {
        /// <summary>
        /// Milliseconds between starting a detection and reporting its result.
        /// </summary>
        private const int DetectionDuration = 4000;

        private readonly Func<BridgeType> _funcDetermineBridgeType;
        private readonly Timer _detectionTimer;
        private double _currentThresholdInGram;
        private bool _isDetectionRunning;

        public StaticDetectionProxyMock(Func<BridgeType> funcDetermineBridgeType)
        {
            _funcDetermineBridgeType = ParameterHelper.ThrowIfNull(funcDetermineBridgeType, "funcDetermineBridgeType");
            // The timer is created disarmed, with infinite due time and period, so nothing fires
            // until StartDetection arms it.
            _detectionTimer = new Timer(OnDetectionTimer, null, Timeout.Infinite, Timeout.Infinite);
        }

        #region IMtRpcProxy

        public short InterfaceId
        {
            get { return 33; }
        }

        public byte InterfaceVersion
        {
            get { return 0; }
        }

        public byte TargetNodeId { get; internal set; }

        public IStaticDetectionCallbackServer CallbackServer { get; internal set; }

        #endregion

        public bool IsDetectionRunning
        {
            get { return _isDetectionRunning; }
            private set
            {
                // PropertyChanged fires only on a real transition, so setting the same value twice
                // raises no event.
                if (value != _isDetectionRunning)
                {
                    _isDetectionRunning = value;

                    var handler = PropertyChanged;
                    if (handler != null) 
                        handler(this, new PropertyChangedEventArgs("IsDetectionRunning"));
                }
            }
        }

        /// <summary>
        /// The static weighing error that should be reported by the detection.
        /// </summary>
        public double PredefinedWeighingErrorInGram { get; set; }

        /// <summary>
        /// The status that should be reported by the detection instead of the threshold comparison.
        /// </summary>
        public Generated.StaticDetectionStatus? EnforcedStaticDetectionStatus { get; set; }

        #region IMtRpcProxy

        /// <summary>
        /// Both handler lists are new and empty on each read, so this mock registers no RPC
        /// response or request handlers.
        /// </summary>
        public IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions { get { return new List<ResponseHandlerDefinition>(); } }

        public IEnumerable<RequestHandlerDefinition<IStaticDetectionCallbackServer>> RequestHandlerDefinitions
        {
            get { return new List<RequestHandlerDefinition<IStaticDetectionCallbackServer>>(); }
        }

        #endregion

        #region IStaticDetectionProxy

        public event PropertyChangedEventHandler PropertyChanged;

        public void StartDetection(double threshold, EnvironmentMode mode, int? millisecondsTimeout)
        {
            // Calling again while a detection runs overwrites the threshold and restarts the
            // four-second countdown.
            _currentThresholdInGram = threshold;
            // A due time with an infinite period makes the timer fire once.
            _detectionTimer.Change(DetectionDuration, Timeout.Infinite);
            IsDetectionRunning = true;

            CallbackServer.OnDetectionStateChanged(Generated.StaticDetectionStatus.Running, 0.0);
        }

        public void StartDetection(double threshold, EnvironmentMode mode)
        {
            StartDetection(threshold, mode, null);
        }

        public void CancelDetection(int? millisecondsTimeout)
        {
            // Disarming the timer keeps the pending result from being reported after Stopped has
            // been announced.
            IsDetectionRunning = false;
            _detectionTimer.Change(Timeout.Infinite, Timeout.Infinite);

            CallbackServer.OnDetectionStateChanged(Generated.StaticDetectionStatus.Stopped, 0.0);
        }

        public void CancelDetection()
        {
            CancelDetection(null);
        }

        public StaticDetectionServiceType GetEsdType(int? millisecondsTimeout)
        {
            // Modulus yields the analytical service, Magnus yields micro, and Precious or any
            // other value yields none.
            var bridgType = _funcDetermineBridgeType();

            switch (bridgType)
            {
                case BridgeType.Modulus:
                    return StaticDetectionServiceType.EsdServicAnalytical;

                case BridgeType.Magnus:
                    return StaticDetectionServiceType.EsdServiceMicro;

                case BridgeType.Precious: // all other bridge types have not been supported!
                default:
                    return StaticDetectionServiceType.EsdServiceNone;
            }
        }

        public StaticDetectionServiceType GetEsdType()
        {
            return GetEsdType(null);
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        void OnDetectionTimer(object state)
        {
            // Keeps the timer disarmed before the state is reset and the result is sent.
            _detectionTimer.Change(Timeout.Infinite, Timeout.Infinite);
            IsDetectionRunning = false;

            // An enforced status wins regardless of the numbers. Otherwise an error of 0.5 g
            // against a threshold of 1.0 g gives BelowThreshold, equality also gives
            // BelowThreshold, and 1.5 g gives ThresholdExceeded.
            var status = EnforcedStaticDetectionStatus ?? 
                         (PredefinedWeighingErrorInGram <= _currentThresholdInGram
                              ? Generated.StaticDetectionStatus.BelowThreshold
                              : Generated.StaticDetectionStatus.ThresholdExceeded);

            // The predefined error is reported as the measured value even when the status is
            // enforced.
            CallbackServer.OnDetectionStateChanged(status, PredefinedWeighingErrorInGram);
        }

        void Dispose(bool disposing)
        {
            // The timer is the only resource owned here, and it is released only on the disposing
            // path.
            if (disposing)
            {
                _detectionTimer.Dispose();
            }
        }
    }
}
