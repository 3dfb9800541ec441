using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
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
	/// The ManualOperationSetDosingPosition class.
	/// </summary>
	internal class ManualOperationSetDosingPosition : ILabXManualOperation
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ManualOperationSetDosingPosition"/> class.
		/// </summary>
		/// <param name="dosingModuleService">The dosing module service</param>
		/// <param name="manualOperationNotifier">The manual operation notifier</param>
		/// <param name="navigationRoot">The navigation root</param>
		public ManualOperationSetDosingPosition(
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
		public string Id => "ManualOperationSetDosingPosition";

		/// <summary>
		/// Gets the icon code for manual operation graphical user interface.
		/// </summary>
		public string IconCode => "dosing_set_position_contentbtn";

		/// <summary>
		/// Gets the display name for manual operation graphical user interface.
		/// </summary>
		public string Name => Base.Localization.LocalizationHelper.Translate("{ManualOperationSetDosingPositionTitle}");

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
			// Only a SfdpMyril module offers this operation; permissions are not consulted.
			return
				this._dosingModuleService.ModuleType == DosingModuleType.SfdpMyril;
		}

		/// <summary>
		/// Executes this instance.
		/// </summary>
		/// <param name="permissions">The permissions.</param>
		public void Execute(Permission[] permissions)
		{
			var viewModel = (PopupDosingPositionWizardViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);
			var configurationDefaultsProvider = new DosingPositionConfigurationDefaultsProvider();
			// A new configuration with built-in defaults is created per run, so settings from an
			// earlier wizard run are not reused.
			var configuration = new DosingPositionConfiguration(configurationDefaultsProvider, false, false, true, configurationDefaultsProvider.DefaultDosingPosition, configurationDefaultsProvider.DefaultVialDetectPositionOffset);
			viewModel.SaveDosingPositionCallback = this.OnSaveDosingPosition;
			// Clearing this callback means no vial detection offset is saved from this
			// remote-triggered run.
			viewModel.SaveVialDetectionOffsetCallback = null;
			viewModel.CancelDosingPositionCallback = this.OnCancelDosingPosition;
			// The wizard is prepared after all callbacks are assigned and before it is shown.
			viewModel.PrepareWizard(configuration, false);
			this._navigationRoot.NavigateToContext(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);

			this.IsRunning = true;
		}

		/// <summary>
		/// Cancels this instance.
		/// </summary>
		public void Cancel()
		{
			var viewModel = (PopupDosingPositionWizardViewModel)this._navigationRoot.GetContextViewModel(ScopeKeys.LabXDialog, ContextKeys.DosingWizard);
			// Cancelling goes through the wizard's command, which is expected to invoke
			// OnCancelDosingPosition and thus notify and clear IsRunning.
			viewModel.CancelWizardCommand.Execute(null);
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Handles the saving of the dosing position.
		/// </summary>
		/// <param name="pos">
		/// Dosing position in millimeters.
		/// </param>
		private void OnSaveDosingPosition(decimal pos)
		{
			// The saved position value is not used here; only completion is reported.
			this._manualOperationNotifier.SendOnScreenFinished();
			this.IsRunning = false;
		}

		/// <summary>
		/// Handles the canceling of the dosing position wizard.
		/// </summary>
		private void OnCancelDosingPosition()
		{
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
