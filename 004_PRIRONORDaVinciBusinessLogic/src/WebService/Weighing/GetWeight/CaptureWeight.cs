/*
 * Abstract base for capturing a weight. The constructor rejects null arguments, then stores a
 * remote weighing service, load-cell settings and a callback that receives a capture result and a
 * full weight sample. Subclasses reach these three through protected internal properties and
 * supply validation, start and stop.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Weighing.GetWeight
{
    internal abstract class CaptureWeight : ICaptureWeight, IDisposable
    {
        private readonly IRemoteWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly Action<CaptureWeightResult, FullWeightSample> _weightCapturedCallback;

        protected CaptureWeight(IRemoteWeighingService weighingService,
            ILoadcellSettings loadcellSettings,
            Action<CaptureWeightResult, FullWeightSample> weightCapturedCallback)
        {
            // ThrowIfNull returns its argument when it is not null, so each check and assignment
            // happen in one step; the first null argument aborts construction.
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _weightCapturedCallback = weightCapturedCallback.ThrowIfNull("weightCapturedCallback");
        }

        protected internal ILoadcellSettings LoadcellSettings
        {
            get { return _loadcellSettings; }
        }

        protected internal Action<CaptureWeightResult, FullWeightSample> WeightCapturedCallback
        {
            get { return _weightCapturedCallback; }
        }

        protected internal IRemoteWeighingService WeighingService
        {
            get { return _weighingService; }
        }

        public abstract string Validate();
        public abstract void StartCapture();
        public abstract void StopCapture();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here; Dispose passes true, so overrides can release their resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
