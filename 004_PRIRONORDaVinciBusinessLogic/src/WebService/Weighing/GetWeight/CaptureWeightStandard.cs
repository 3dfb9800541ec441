/*
 * Captures weight by subscribing to the weighing service's main weight updates between
 * StartCapture and StopCapture. The lock and _running flag keep the handler subscribed at most
 * once. Only updates whose stream state is Ok are handled, and each one reported goes to the
 * callback as SuccessAndRunning. A null display weight is passed on as a null sample; otherwise
 * the sample must have a net value and, when stable weight was requested, be flagged stable. No
 * request values need validating.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;


namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal class CaptureWeightStandard : CaptureWeight
    {
        private readonly object _lock = new object();
        private bool _running;
        private readonly bool _isStableWeightRequested;

        public CaptureWeightStandard(IRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings,
                                     Action<CaptureWeightResult, FullWeightSample> weightCapturedCallback, bool isStableWeightRequested)
            : base(weighingService, loadcellSettings, weightCapturedCallback)
        {
            _isStableWeightRequested = isStableWeightRequested;
        }

        public override string Validate()
        {
            return null;
        }

        public override void StartCapture()
        {
            lock (_lock)
            {
                // Without this guard a second start would subscribe the handler twice and deliver
                // each update twice.
                if (_running)
                {
                    return;
                }

                _running = true;
                WeighingService.MainWeightUpdate += OnMainWeightUpdate;
            }
        }

        public override void StopCapture()
        {
            lock (_lock)
            {
                if (_running)
                {
                    _running = false;
                    WeighingService.MainWeightUpdate -= OnMainWeightUpdate;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopCapture();
            }

            base.Dispose(disposing);
        }

        private void OnMainWeightUpdate(object sender, MainWeightUpdateEventArgs weightUpdateEventArgs)
        {
            // Updates in any other stream state are dropped without notifying the callback.
            if (weightUpdateEventArgs.StreamState != StreamState.Ok)
            {
                return;
            }

            // A missing display weight is still reported as success, with a null sample.
            if (weightUpdateEventArgs.DisplayWeight == null)
            {
                WeightCapturedCallback(CaptureWeightResult.SuccessAndRunning, null);
                return;
            }

            // Samples without a net value are dropped.
            if (weightUpdateEventArgs.DisplayWeight.NetValue != null)
            {
                // Example: in Stable mode an unstable sample is skipped and the capture waits for
                // a later update; in Standard mode the same sample is reported.
                if (_isStableWeightRequested)
                {
                    if (weightUpdateEventArgs.DisplayWeight.Properties.Stable)
                    {
                        WeightCapturedCallback(CaptureWeightResult.SuccessAndRunning, weightUpdateEventArgs.DisplayWeight);
                    }
                }
                else
                {
                    WeightCapturedCallback(CaptureWeightResult.SuccessAndRunning, weightUpdateEventArgs.DisplayWeight);
                }
            }
        }
    }
}
