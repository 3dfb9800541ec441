/*
 * Opens the sample changer control screen in the LabX dialog and reports back to the manual
 * operation notifier when that screen is finished. Execute attaches a finish callback to the
 * screen's view model and then navigates to it. Cancel runs the view model's close command.
 * IsRunning is cleared only in the finish callback.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
    internal class ManualOperationControlSampleChanger : ILabXManualOperation
    {
        private readonly ILocalization _localization;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly INavigationRoot _navigationRoot;
        private readonly ILabXManualOperationNotifier _manualOperationNotifier;

        public ManualOperationControlSampleChanger(ISampleChangerService sampleChangerService, ILabXManualOperationNotifier manualOperationNotifier, INavigationRoot navigationRoot, ILocalization localization)
        {
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            _manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public string Id
        {
            get { return "ManualOperationControlSampleChanger"; }
        }

        public string IconCode
        {
            get { return "samplechanger_control_contentbtn"; }
        }

        public string Name
        {
            get { return _localization.Translate("{ManualOperationSampleChangerControlTitle}"); }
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
        /// The operation is offered only when a sample changer is present and its status is
        /// Initialized. The status is not queried when no sample changer is present, and a
        /// SpectraException means the operation is not available.
        /// </summary>
        public bool IsAvailable(Permission[] permissions)
        {
            try
            {
                return _sampleChangerService.IsSampleChangerAvailable && _sampleChangerService.GetStatus() == SampleChangerStatus.Initialized;
            }
            catch (SpectraException)
            {
                return false;
            }
        }

        public void Execute(Permission[] permissions)
        {
            // The cast means the view model registered for SampleChangerControl in the LabX dialog
            // scope must be a SampleChangerControllingViewModel; any other type throws
            // InvalidCastException.
            var viewModel = (SampleChangerControllingViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.SampleChangerControl);
            // The callback is set before navigating, so the screen already knows how to report
            // completion when it opens.
            viewModel.FinishControllingCallback = OnFinishControllingSampleChanger;
            _navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.SampleChangerControl);
            IsRunning = true;
        }

        /// <summary>
        /// This only closes the screen. IsRunning is reset in OnFinishControllingSampleChanger,
        /// which this class has passed to the view model as its finish callback.
        /// </summary>
        public void Cancel()
        {
            var viewModel = (SampleChangerControllingViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.SampleChangerControl);
            viewModel.CloseCommand.Execute(null);
        }

        private void OnFinishControllingSampleChanger()
        {
            _manualOperationNotifier.SendOnScreenFinished();
            IsRunning = false;
        }
    }
}
