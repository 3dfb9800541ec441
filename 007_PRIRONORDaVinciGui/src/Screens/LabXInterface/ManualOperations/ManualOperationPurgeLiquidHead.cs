using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface.Helpers;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
	/// <summary>
	/// The ManualOperationPurgeLiquidHead class.
	/// </summary>
	internal class ManualOperationPurgeLiquidHead : ILabXManualOperation
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ManualOperationPurgeLiquidHead"/> class.
		/// </summary>
		/// <param name="purgeProcessFactory">The purge process factory</param>
		/// <param name="dosingModuleService">The dosing module service</param>
		/// <param name="pumpService">The pump service</param>
		/// <param name="liquidDosingHeadDataService">The liquid head data service</param>
		/// <param name="manualOperationNotifier">The manual operation notifier</param>
		/// <param name="navigationRoot">The navigation root</param>
		public ManualOperationPurgeLiquidHead(
			IPurgeProcessFactory purgeProcessFactory,
			IDosingModuleService dosingModuleService,
			IPumpService pumpService,
			ILiquidDosingHeadDataService liquidDosingHeadDataService,
			ILabXManualOperationNotifier manualOperationNotifier,
			INavigationRoot navigationRoot)
		{
			this._purgeProcessFactory = ParameterHelper.ThrowIfNull(purgeProcessFactory, "purgeProcessFactory");
			this._dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
			this._pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
			this._liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
			this._manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
			this._navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
		}

		#endregion Constructor

		#region Public properties

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		public string Id => "ManualOperationPurgeLiquid";

		/// <summary>
		/// Gets the icon code for manual operation GUI.
		/// </summary>
		public string IconCode => "dosing_move_to_home_contentbtn";

		/// <summary>
		/// Gets the display name for manual operation GUI.
		/// </summary>
		public string Name => Base.Localization.LocalizationHelper.Translate("{ManualOperationPurgeLiquidTitle}");

		/// <summary>
		/// Gets a value indicating whether the manual operation is running.
		/// </summary>
		public bool IsRunning { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the manual operation is cancelable.
		/// </summary>
		public bool IsCancelable => true;

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// Determines whether this instance is available.
		/// </summary>
		/// <param name="permissions">The permissions.</param>
		/// <returns>
		/// Yes, in case of availability, otherwise no.
		/// </returns>
		public bool IsAvailable(Permission[] permissions)
		{
			// Both Sfdp module types can purge; permissions are not consulted.
			bool isAvailable =
				this._dosingModuleService.ModuleType == DosingModuleType.SfdpMyril ||
				this._dosingModuleService.ModuleType == DosingModuleType.SfdpStandard;

			if (isAvailable)
			{
				// Only a compatible head on the dosing module counts; Guid.Empty means none is
				// attached.
				var dosingHeadId = this._liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
				return dosingHeadId != Guid.Empty;
			}

			return false;
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <param name="permissions">The permissions.</param>
		public void Execute(Permission[] permissions)
		{
			// The head is looked up again because it may have been removed since IsAvailable was
			// checked.
			var dosingHeadId = this._liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
			if (dosingHeadId == Guid.Empty)
			{
				// With no head attached the operation finishes at once without opening a popup, so
				// the remote side still gets its finished notification.
				this.CloseViewCallback();
				return;
			}

			var viewModel = (PopupPurgeLiquidDosingHeadViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupPurgeLiquidHead);
			viewModel.CloseViewCallback = this.CloseViewCallback;

			// A fresh purge service is built on every run and bound to the detected head before
			// the view model receives it.
			IDosingHeadPurgeService dosingHeadPurgeService = new LabXDosingHeadPurgeService(this._purgeProcessFactory, this._pumpService, this._liquidDosingHeadDataService);
			dosingHeadPurgeService.HandleDosingHeadConnectedOnDosingModule(dosingHeadId);

			// The service is handed over before navigating so the popup has it when it is shown.
			viewModel.SetDosingHeadPurgeService(dosingHeadPurgeService);
			this._navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.PopupPurgeLiquidHead);

			this.IsRunning = true;
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		public void Cancel()
		{
			var viewModel = (PopupPurgeLiquidDosingHeadViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupPurgeLiquidHead);
			// Unlike the other operations, IsRunning is cleared here directly; if the popup also
			// calls CloseViewCallback, the notifier is triggered from there.
			viewModel.ClosePopupCommand.Execute(null);
			this.IsRunning = false;
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Close view.
		/// </summary>
		private void CloseViewCallback()
		{
			this._manualOperationNotifier.SendOnScreenFinished();
			this.IsRunning = false;
		}

		#endregion Private methods

		#region Private fields

		private readonly IPurgeProcessFactory _purgeProcessFactory;
		private readonly IDosingModuleService _dosingModuleService;
		private readonly IPumpService _pumpService;
		private readonly INavigationRoot _navigationRoot;
		private readonly ILabXManualOperationNotifier _manualOperationNotifier;
		private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;

		#endregion Private fields
	}
}
