/*
 * Starts a service adjustment through the shared adjustment launcher and reports back through two
 * callbacks. Start builds a configuration from the adjustment service, using the legal-for-trade
 * setting and the service-mode connection state. It then starts the launcher and gets the start
 * outcome in StartResultCallback. The nested LauncherResult holds on to the completed result until
 * the launcher's IsExecuting turns false. Only then does it pass the result on and unsubscribe.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    public class ServiceAdjustmentLauncher : IServiceAdjustmentLauncher
    {
        #region private

        private readonly IAdjustmentLauncher _adjustmentLauncher;
        private readonly IAdjustmentService _adjustmentService;
        /// <summary>
        /// This field is set in Start and read and cleared in StartResultCallback. It only holds a
        /// value between the start request and the start outcome.
        /// </summary>
        private ServiceAdjustmentConfiguration _adjustmentConfiguration;
        /// <summary>
        /// The started callback is invoked at most once per Start, because StartResultCallback
        /// clears it after the call.
        /// </summary>
        private Action<bool> _startedCallback;

        /// <summary>
        /// The launcher's event subscription keeps this object alive after Start returns. It joins
        /// two signals: the result arriving through AdjustmentCompleted and the launcher ceasing to
        /// execute.
        /// </summary>
        private class LauncherResult
        {
            public LauncherResult(Action<AdjustmentResult> resultCallback, IAdjustmentLauncher launcher)
            {
                ResultCallback = resultCallback;
                AdjustmentLauncher = launcher.ThrowIfNull("monitor");

                // Subscribing here is what makes the instance react when IsExecuting changes.
                // ReleaseResources removes the subscription again.
                launcher.PropertyChanged += LauncherPropertyChanged;
            }

            private IAdjustmentLauncher AdjustmentLauncher { get; set; }
            private Action<AdjustmentResult> ResultCallback { get; set; }
            private AdjustmentResult Result { get; set; }

            public void AdjustmentCompleted(AdjustmentResult result)
            {
                // The result is only stored here. It is forwarded later, when IsExecuting becomes
                // false.
                Result = result;
            }

            private void LauncherPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName != "IsExecuting")
                {
                    return;
                }

                // The transition to false triggers sending and cleanup. If no result arrived
                // before that, nothing is sent and the instance still unsubscribes.
                if (!AdjustmentLauncher.IsExecuting)
                {
                    SendResultIfNecessary();
                    ReleaseResources();
                }
            }

            private void SendResultIfNecessary()
            {
                if (Result != null && ResultCallback != null)
                {
                    ResultCallback.Invoke(Result);
                }
            }

            /// <summary>
            /// Unsubscribing and clearing the references lets the instance be collected. A later
            /// IsExecuting change can no longer resend an old result.
            /// </summary>
            private void ReleaseResources()
            {
                if (AdjustmentLauncher != null)
                {
                    AdjustmentLauncher.PropertyChanged -= LauncherPropertyChanged;
                    AdjustmentLauncher = null;
                }

                ResultCallback = null;
                Result = null;
            }
        }
        #endregion private

        /// <summary>
        /// Both dependencies are resolved once from the default service locator. The controller and
        /// settings that Start uses are looked up on every call instead.
        /// </summary>
        public ServiceAdjustmentLauncher()
        {
            var serviceLocator = ServiceLocator.Default;
            _adjustmentLauncher = serviceLocator.GetInstance<IAdjustmentLauncher>();
            _adjustmentService = serviceLocator.GetInstance<IAdjustmentService>();
        }

        public AdjustmentMethod Method { get; private set; }
        public WeightValue NominalLoad { get; private set; }

        /// <summary>
        /// The nominalLoad argument is passed into the configuration only. The NominalLoad property
        /// is taken from that configuration, and only when the start succeeds.
        /// </summary>
        public void Start(AdjustmentMethod method, WeightValue nominalLoad, bool canStartAsInternalAdjustment, Action<bool> startedCallback, Action<AdjustmentResult> resultCallback)
        {
            Method = method;
            _startedCallback = startedCallback;

            var tmpServiceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

            bool isLegalForTrade = loadcellSettings.IsLegalForTrade;
            bool isLarsConnected = tmpServiceModeController.IsLarsConnected;

            // A new LauncherResult is made for each Start. Its AdjustmentCompleted becomes the
            // completion callback of the configuration.
            var launcherResult = new LauncherResult(resultCallback, _adjustmentLauncher);

            // The configuration is assigned before StartAdjustment. StartResultCallback
            // dereferences it on success, even if the launcher calls back before StartAdjustment
            // returns.
            _adjustmentConfiguration = _adjustmentService.CreateServiceAdjustmentConfiguration(method, nominalLoad, isLegalForTrade, isLarsConnected, canStartAsInternalAdjustment, launcherResult.AdjustmentCompleted);
            _adjustmentLauncher.StartAdjustment(_adjustmentConfiguration, AdjustmentTrigger.Direct, StartResultCallback, isStartedByUser: true, enforceAdjustment: false, suppressUserInteractions: SuppressUserInteractions.None);
        }

        private void StartResultCallback(AdjustmentStartResult adjustmentStartResult)
        {
            if (adjustmentStartResult == AdjustmentStartResult.Success)
            {
                // On failure NominalLoad keeps whatever value it had from an earlier successful
                // start.
                NominalLoad = _adjustmentConfiguration.NominalLoad;
            }

            if (_startedCallback != null)
            {
                // The caller receives the adjustment service's current IsExecuting state, not the
                // start result enum itself.
                _startedCallback(_adjustmentService.IsExecuting);
                _startedCallback = null;
            }

            _adjustmentConfiguration = null;
        }

        public void Cancel(Action canceledCallback)
        {
            // Cancellation goes straight to the shared launcher. The canceledCallback is handed to
            // the launcher unchanged.
            _adjustmentLauncher.CancelAdjustment(canceledCallback);
        }
    }
}
