/*
 * Shows the dosing head data view in LabX mode and notifies the manual operation notifier when the
 * view closes. Execute asks the GUI service to show the view, then sets up its popup view model
 * with a close callback, the caller's permissions and the LabX mode flag. The view's permissions
 * are cleared again whether it is cancelled or closed, and the close callback sends the
 * screen-finished notice and resets IsRunning.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
    internal class ManualOperationManageDosingHeadData : ILabXManualOperation
    {
        private readonly IDosingModuleService _dosingModuleService;
        private readonly INavigationRoot _navigationRoot;
        private readonly ILabXManualOperationNotifier _manualOperationNotifier;
        private readonly IManageDosingHeadDataGuiService _manageDosingHeadDataGuiService;

        public ManualOperationManageDosingHeadData(IDosingModuleService dosingModuleService, ILabXManualOperationNotifier manualOperationNotifier, INavigationRoot navigationRoot, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _manageDosingHeadDataGuiService = ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, "manageDosingHeadDataGuiService");
        }

        public string Id
        {
            get { return "ManualOperationManageDosingHeadData"; }
        }

        public string IconCode
        {
            get { return "dosing_head_manage_data_contentbtn"; }
        }

        public string Name
        {
            get { return LocalizationHelper.Translate("{ManualOperationManageHeadDataTitle}"); }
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
        /// Offered for simultaneous and for sequential dosing modules; every other module type
        /// returns false.
        /// </summary>
        public bool IsAvailable(Permission[] permissions)
        {
            return (_dosingModuleService.ModuleType == DosingModuleType.SimultaneousDosingModule || _dosingModuleService.ModuleType == DosingModuleType.SequentialDosingModule);
        }

        public void Execute(Permission[] permissions)
        {
            // The view is shown first, and its view model is set up after that. The callback,
            // permissions and mode flag are therefore set on the view model that the show call
            // produced.
            _manageDosingHeadDataGuiService.ShowLabXViewDosingHeadData();
            var viewModel = (PopupViewDosingHeadDataViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupViewHeadData);
            viewModel.CloseViewCallback = CloseViewCallback;
            // The permissions given by the caller are stored on the view model only while the
            // operation runs. Cancel and CloseViewCallback set them back to null.
            viewModel.LabXPermissions = permissions;
            viewModel.IsLabXOperationMode = true;
            IsRunning = true;
        }

        public void Cancel()
        {
            // Permissions are cleared before the close command runs, so anything the close
            // triggers already sees no LabX permissions. IsRunning is reset later, in
            // CloseViewCallback.
            var viewModel = (PopupViewDosingHeadDataViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupViewHeadData);
            viewModel.LabXPermissions = null;
            viewModel.ClosePopupCommand.Execute(null);
        }

        /// <summary>
        /// This is the only place that resets IsRunning. It clears the view's permissions, then
        /// notifies the notifier, and only then marks the operation as no longer running.
        /// </summary>
        private void CloseViewCallback()
        {
            var viewModel = (PopupViewDosingHeadDataViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupViewHeadData);
            viewModel.LabXPermissions = null;
            _manualOperationNotifier.SendOnScreenFinished();
            IsRunning = false;
        }
    }
}
