using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
	/// <summary>
	/// The ManualOperationMoveDosingHeadToHome class.
	/// </summary>
	internal class ManualOperationMoveDosingHeadToHome : ILabXManualOperation
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ManualOperationMoveDosingHeadToHome"/> class.
		/// </summary>
		/// <param name="dosingModuleService">The dosing module service</param>
		/// <param name="manualOperationNotifier">The manual operation notifier</param>
		/// <param name="navigationRoot">The navigation root</param>
		public ManualOperationMoveDosingHeadToHome(
			IDosingModuleService dosingModuleService,
			ILabXManualOperationNotifier manualOperationNotifier,
			INavigationRoot navigationRoot)
		{
			this._dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
			this._manualOperationNotifier = ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
			this._navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
		}

		#endregion Constructor

		#region Public properties

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		public string Id => "ManualOperationMoveDosingHeadToHome";

		/// <summary>
		/// Gets the icon code for manual operation graphical user interface.
		/// </summary>
		public string IconCode => "dosing_move_to_home_contentbtn";

		/// <summary>
		/// Gets the display name for manual operation graphical user interface.
		/// </summary>
		public string Name => Base.Localization.LocalizationHelper.Translate("{ManualOperationMoveDosingHeadToHomeTitle}");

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
			// Only a SfdpMyril module offers this operation; the permissions are not consulted.
			return
				this._dosingModuleService.ModuleType == DosingModuleType.SfdpMyril;
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <param name="permissions">The permissions.</param>
		public void Execute(Permission[] permissions)
		{
			// The popup view model is fetched and wired before navigating, so both callbacks are
			// in place by the time the popup can finish or be cancelled.
			var viewModel = (PopupMoveDosingHeadToHomeViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupMoveDosingHeadToHome);
			// The result is ignored; success and failure both report the on-screen operation as
			// finished.
			viewModel.MoveDosingHeadToHomeCallback = this.OnMoveDosingHeadToHomeFinished;
			viewModel.CancelMoveDosingHeadToHomeCallback = this.OnCancelMoveDosingHeadToHome;
			this._navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.PopupMoveDosingHeadToHome);

			// IsRunning is set only after navigation; if GetContextViewModel returns another type,
			// the cast throws and the flag stays false.
			this.IsRunning = true;
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		public void Cancel()
		{
			// Closing through the popup's own command lets the popup invoke the cancel callback,
			// which clears IsRunning and notifies; this method does neither itself.
			var viewModel = (PopupMoveDosingHeadToHomeViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.PopupMoveDosingHeadToHome);
			viewModel.ClosePopupCommand.Execute(null);
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Handles the finished move of the dosing head to home.
		/// </summary>
		/// <param name="result">
		/// Move dosing head to home result.
		/// </param>
		private void OnMoveDosingHeadToHomeFinished(GoToHomePositionResult result)
		{
			// Every path that ends the operation must notify the remote side, otherwise it keeps
			// waiting for the on-screen operation.
			this._manualOperationNotifier.SendOnScreenFinished();
			this.IsRunning = false;
		}

		/// <summary>
		/// Handles the canceled move of the dosing head to home.
		/// </summary>
		private void OnCancelMoveDosingHeadToHome()
		{
			// Cancellation is reported with the same finished notification as a completed move.
			this._manualOperationNotifier.SendOnScreenFinished();
			this.IsRunning = false;
		}

		#endregion Private methods

		#region Private fields

		private readonly IDosingModuleService _dosingModuleService;
		private readonly INavigationRoot _navigationRoot;
		private readonly ILabXManualOperationNotifier _manualOperationNotifier;

		#endregion Private fields
	}
}
