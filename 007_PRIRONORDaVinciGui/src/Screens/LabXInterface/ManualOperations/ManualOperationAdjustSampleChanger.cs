/*
 * Starts a sample changer position adjustment through the adjustment facade and reports back to
 * the manual operation notifier when it ends. Execute sends an asynchronous start request; if the
 * facade accepts it, the class waits for the facade's AdjustmentFinished event, and if not, it
 * finishes at once. Cancel asks the facade to finish the adjustment and only logs failures. The
 * run counts as over only when the screen-finished notice has been sent, and IsRunning is reset at
 * that same point.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
    internal class ManualOperationAdjustSampleChanger : ILabXManualOperation
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ManualOperationAdjustSampleChanger));

        private readonly ILocalization _localization;
        private readonly ILabXManualOperationNotifier _manualOperationNotifier;
        private readonly ISampleChangerAdjustmentApplicationFacade _sampleChangerAdjustmentApplicationFacade;

        public ManualOperationAdjustSampleChanger(ISampleChangerAdjustmentApplicationFacade sampleChangerAdjustmentApplicationFacade, ILabXManualOperationNotifier manualOperationNotifier, ILocalization localization)
        {
            _sampleChangerAdjustmentApplicationFacade = ParameterHelper.ThrowIfNull(sampleChangerAdjustmentApplicationFacade, "sampleChangerAdjustmentApplicationFacade");
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
        }

        public string Id
        {
            get { return "ManualOperationAdjustSampleChanger"; }
        }
        
        public string IconCode
        {
            get { return "samplechanger_adjust_contentbtn"; }
        }

        public string Name
        {
            get { return _localization.Translate("{ManualOperationSampleChangerAdjustTitle}"); }
        }

        public bool IsRunning
        {
            get;
            private set;
        }

        public bool IsCancelable
        {
            get { return true; }
        }

        /// <summary>
        /// Both conditions must hold: a sample changer must be present and its status must be
        /// Initialized. The &amp;&amp; skips the status query when no sample changer is present. A
        /// SpectraException from either call means the operation is not offered.
        /// </summary>
        public bool IsAvailable(Permission[] permissions)
        {
            try
            {
                return _sampleChangerAdjustmentApplicationFacade.IsSampleChangerAvailable && _sampleChangerAdjustmentApplicationFacade.GetSampleChangerStatus() == SampleChangerStatus.Initialized;
            }
            catch (SpectraException)
            {
                return false;
            }
        }

        public void Execute(Permission[] permissions)
        {
            // A second Execute while one is running is ignored. IsRunning is set before the
            // asynchronous request, so a call made during that window is also rejected.
            if (IsRunning) return;
            IsRunning = true;

            _sampleChangerAdjustmentApplicationFacade.NotifyPositionAdjustmentStartRequest(SampleChangerAdjustmentInitiator.ManualOperation, isStarted =>
                                                                                                                                     {
                                                                                                                                         if (isStarted)
                                                                                                                                         {
                                                                                                                                             // The handler is attached only after the facade
                                                                                                                                             // confirms the start, so a refused start never
                                                                                                                                             // leaves a handler behind.
                                                                                                                                             _sampleChangerAdjustmentApplicationFacade.AdjustmentFinished += OnAdjustSampleChangerFinished;
                                                                                                                                         }
                                                                                                                                         else
                                                                                                                                         {
                                                                                                                                             // When the start is refused, the notifier is told at
                                                                                                                                             // once and IsRunning is reset, so a later Execute
                                                                                                                                             // can try again.
                                                                                                                                             SendOnScreenFinishedAndResetIsRunning();
                                                                                                                                         }
                                                                                                                                     });
        }

        /// <summary>
        /// IsRunning is not reset here. It goes back to false only when AdjustmentFinished fires
        /// and is handled by OnAdjustSampleChangerFinished.
        /// </summary>
        public void Cancel()
        {
            if (!IsRunning)
                return;
            // A completed result needs nothing more. For a result that did not complete, the
            // stored exception is rethrown so that it can be filtered by type.
            _sampleChangerAdjustmentApplicationFacade.FinishAdjustment(true, asyncResult => asyncResult.HandleWithNotCompleted(completed => { }, notCompleted =>
            {
                try
                {
                    notCompleted.RethrowException();
                }
                catch (SpectraException)
                {
                    // Only a SpectraException is logged as a warning here. Any other exception
                    // type from RethrowException passes out of this callback.
                    Log.Warn("Cancel() Failed to cancel sample changer position adjustment.", notCompleted.Exception);
                }
            }));
        }

        private void OnAdjustSampleChangerFinished(object sender, EventArgs e)
        {
            // The handler detaches itself first, so the next run subscribes once again and does
            // not run the finish logic twice.
            _sampleChangerAdjustmentApplicationFacade.AdjustmentFinished -= OnAdjustSampleChangerFinished;
            SendOnScreenFinishedAndResetIsRunning();
        }

        private void SendOnScreenFinishedAndResetIsRunning()
        {
            // The notifier is called before IsRunning is cleared, so a check made during the
            // notification still sees the operation as running.
            _manualOperationNotifier.SendOnScreenFinished();
            IsRunning = false;

        }
    }
}
