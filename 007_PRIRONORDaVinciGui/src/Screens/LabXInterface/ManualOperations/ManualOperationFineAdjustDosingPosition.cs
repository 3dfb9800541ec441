/*
 * Opens the dosing position wizard in the LabX dialog so the vial detection offset can be fine
 * adjusted, and notifies the manual operation notifier when the wizard ends. Execute prepares the
 * wizard with a configuration built only from default values, wires the save and cancel callbacks,
 * and then navigates to the wizard. Saving the vial detection offset and cancelling both send the
 * screen-finished notice and clear IsRunning.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
    internal class ManualOperationFineAdjustDosingPosition : ILabXManualOperation
    {
        private readonly IDosingModuleService _dosingModuleService;
        private readonly INavigationRoot _navigationRoot;
        private readonly ILabXManualOperationNotifier _manualOperationNotifier;

        public ManualOperationFineAdjustDosingPosition(IDosingModuleService dosingModuleService, ILabXManualOperationNotifier manualOperationNotifier, INavigationRoot navigationRoot)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public string Id
        {
            get { return "ManualOperationFineAdjustDosingPosition"; }
        }

        public string IconCode
        {
            get { return "dosing_fine_adjust_position_contentbtn"; }
        }

        public string Name
        {
            get { return LocalizationHelper.Translate("{ManualOperationFineAdjustDosingPositionTitle}"); }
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
        /// Offered only when the dosing module is a SimultaneousDosingModule. The permissions are
        /// not checked.
        /// </summary>
        public bool IsAvailable(Permission[] permissions)
        {
            return _dosingModuleService.ModuleType == DosingModuleType.SimultaneousDosingModule;
        }

        public void Execute(Permission[] permissions)
        {
            var viewModel = (PopupDosingPositionWizardViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);
            // A new defaults provider and configuration are built on each run, so the wizard
            // always starts from the default position, offset and vial detection flags, not from
            // values stored earlier.
            var dosingPositionConfigurationDefaultsProvider = new DosingPositionConfigurationDefaultsProvider();
            var dosingPositionConfiguration = new DosingPositionConfiguration(dosingPositionConfigurationDefaultsProvider, dosingPositionConfigurationDefaultsProvider.DefaultIsVialDetectEnabled, dosingPositionConfigurationDefaultsProvider.DefaultIsVialDetectFineAdjustmentEnabled, dosingPositionConfigurationDefaultsProvider.DefaultIsSafePositionEnabled, dosingPositionConfigurationDefaultsProvider.DefaultDosingPosition, dosingPositionConfigurationDefaultsProvider.DefaultVialDetectPositionOffset);
            // The plain dosing position save gets no callback. Because of this, only the vial
            // detection offset save and cancel end this operation through this class.
            viewModel.SaveDosingPositionCallback = null;
            viewModel.SaveVialDetectionOffsetCallback = OnSaveVialDetectionOffsetCallback;
            viewModel.CancelDosingPositionCallback = OnCancelDosingPosition;
            // As in ManualOperationSetDosingPosition, no warning title is shown for an undefined
            // position (the LabX dialog has no earlier screen to return to).
            viewModel.PrepareWizard(dosingPositionConfiguration, false);
            // The wizard is prepared and its callbacks are set before navigation, so it opens in
            // its ready state.
            _navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);
            IsRunning = true;
        }

        /// <summary>
        /// This runs the wizard's cancel command. IsRunning is reset in OnCancelDosingPosition,
        /// which is set as CancelDosingPositionCallback.
        /// </summary>
        public void Cancel()
        {
            var viewModel = (PopupDosingPositionWizardViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);
            viewModel.CancelWizardCommand.Execute(null);
        }

        /// <summary>
        /// The saved offset value is not used here. It only marks the end of the operation.
        /// </summary>
        private void OnSaveVialDetectionOffsetCallback(decimal? pos)
        {
            _manualOperationNotifier.SendOnScreenFinished();
            IsRunning = false;
        }

        private void OnCancelDosingPosition()
        {
            _manualOperationNotifier.SendOnScreenFinished();
            IsRunning = false;
        }
    }
}
