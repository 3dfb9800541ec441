using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.GuiService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Server side of the LabX GUI service: every LabX window request is routed to the LabX
	/// window view model of its context (updated with the request, then navigated to), and the
	/// reply describes the window that was visible before. Requests for DaVinci screens and
	/// state changes that have no LabX window view model are answered with the reply for the
	/// currently visible window and otherwise only recorded.
	/// </summary>
	/// <remarks>
	/// Written from its single caller (LabXGuiServiceFactory) and the ILabXGuiServiceServer
	/// contract; the DaVinci screen requests (test, adjustment, dosing, manual operation, settings,
	/// wizards) are not routed to screens here.
	/// </remarks>
	[RpcRequestHandler("GuiWorker")]
	internal sealed class LabXGuiController : ILabXGuiServiceServer, ILabXGuiStateProvider, IDisposable
	{
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(LabXGuiController));

		private readonly Func<ILabXBusyIndicator> _createBusyIndicator;
		private readonly Func<ILabXBusyIndicator, ILabXInputNotifier> _createInputNotifier;
		private readonly Func<ILabXUserInactivityService> _createUserInactivityService;
		private readonly ILabXGuiNotifier _guiNotifier;
		private readonly IGuiContentSetter _guiContentSetter;
		private readonly ILabXDaVinciWindowTransitionHandler _windowTransitionHandler;
		private readonly LabXWeighingDisplayController _weighingDisplayController;
		private readonly WeighingDisplayStandbyController _weighingDisplayStandbyController;
		private readonly ILabXManualOperationExecutor _manualOperationExecutor;
		private readonly ILabXDosingProcessExecutor _dosingProcessExecutor;
		private readonly INavigationRoot _navigationRoot;
		private readonly IUiJobDisplayConditions _uiJobConditions;
		private readonly ITerminalSpeaker _terminalSpeaker;
		private readonly ILocalization _localization;
		private readonly IMessageBoxGuiService _messageBoxGuiService;
		private readonly IMessageBoxGuiService _messageBoxStandaloneGuiService;
		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

		private ILabXBusyIndicator _busyIndicator;
		private ILabXInputNotifier _inputNotifier;
		private ILabXUserInactivityService _userInactivityService;
		private bool _disposed;

		public LabXGuiController(
			Func<ILabXBusyIndicator> createBusyIndicator,
			Func<ILabXBusyIndicator, ILabXInputNotifier> createInputNotifier,
			Func<ILabXUserInactivityService> createUserInactivityService,
			ILabXGuiNotifier guiNotifier,
			IGuiContentSetter guiContentSetter,
			ILabXDaVinciWindowTransitionHandler windowTransitionHandler,
			LabXWeighingDisplayController weighingDisplayController,
			WeighingDisplayStandbyController weighingDisplayStandbyController,
			ILabXManualOperationExecutor manualOperationExecutor,
			ILabXDosingProcessExecutor dosingProcessExecutor,
			INavigationRoot navigationRoot,
			IUiJobDisplayConditions uiJobConditions,
			ITerminalSpeaker terminalSpeaker,
			ILocalization localization,
			IMessageBoxGuiService messageBoxGuiService,
			IMessageBoxGuiService messageBoxStandaloneGuiService,
			IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
		{
			_createBusyIndicator = ParameterHelper.ThrowIfNull(createBusyIndicator, nameof(createBusyIndicator));
			_createInputNotifier = ParameterHelper.ThrowIfNull(createInputNotifier, nameof(createInputNotifier));
			_createUserInactivityService = ParameterHelper.ThrowIfNull(createUserInactivityService, nameof(createUserInactivityService));
			_guiNotifier = ParameterHelper.ThrowIfNull(guiNotifier, nameof(guiNotifier));
			_guiContentSetter = ParameterHelper.ThrowIfNull(guiContentSetter, nameof(guiContentSetter));
			_windowTransitionHandler = ParameterHelper.ThrowIfNull(windowTransitionHandler, nameof(windowTransitionHandler));
			_weighingDisplayController = ParameterHelper.ThrowIfNull(weighingDisplayController, nameof(weighingDisplayController));
			_weighingDisplayStandbyController = ParameterHelper.ThrowIfNull(weighingDisplayStandbyController, nameof(weighingDisplayStandbyController));
			_manualOperationExecutor = manualOperationExecutor;
			_dosingProcessExecutor = dosingProcessExecutor;
			_navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, nameof(navigationRoot));
			_uiJobConditions = ParameterHelper.ThrowIfNull(uiJobConditions, nameof(uiJobConditions));
			_terminalSpeaker = ParameterHelper.ThrowIfNull(terminalSpeaker, nameof(terminalSpeaker));
			_localization = ParameterHelper.ThrowIfNull(localization, nameof(localization));
			_messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
			_messageBoxStandaloneGuiService = ParameterHelper.ThrowIfNull(messageBoxStandaloneGuiService, nameof(messageBoxStandaloneGuiService));
			_weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, nameof(weighingTaskApplicationFacade));
		}

		/// <summary>
		/// Creates the busy indicator, the input notifier sharing it, and the user inactivity
		/// service. Must run once before the controller is handed out.
		/// </summary>
		public void Init()
		{
			_busyIndicator = _createBusyIndicator();
			_inputNotifier = _createInputNotifier(_busyIndicator);
			_userInactivityService = _createUserInactivityService();
		}

		#region ILabXGuiServiceServer: LabX windows

		public ShowLabXWindowReply ShowLoginScreen(ShowLoginScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXContent, ContextKeys.LabXLogin, parameters);
		}

		public ShowLabXWindowReply ShowHomeScreen(ShowHomeScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXContent, ContextKeys.LabXHome, parameters);
		}

		public ShowLabXWindowReply ShowContentDialog(ShowContentDialogRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXDialog, ContextKeys.LabXDialog, parameters);
		}

		public ShowLabXWindowReply ShowMessageScreen(ShowMessageScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXContent, ContextKeys.LabXMessage, parameters);
		}

		public ShowLabXWindowReply ShowWeighingScreen(ShowWeighingScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXContent, ContextKeys.LabXWeighing, parameters);
		}

		public ShowLabXWindowReply ShowInputScreen(ShowInputScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXContent, ContextKeys.LabXInput, parameters);
		}

		public ShowLabXWindowReply UpdateTopOrRightFlyInScreen(UpdateTopOrRightFlyInScreenRequest parameters)
		{
			// The top handle selects the top fly-in; every other handle the right one.
			return parameters != null && parameters.FlyInHandle == FlyInHandle.Top
				? ShowLabXWindow(ScopeKeys.TopFlyInContent, ContextKeys.TopFlyInLabXContent, parameters)
				: ShowLabXWindow(ScopeKeys.RightFlyInContainer, ContextKeys.RightFlyInLabXContent, parameters);
		}

		public ShowLabXWindowReply UpdateLeftFlyInScreen(UpdateLeftFlyInScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LeftFlyInContent, ContextKeys.LeftFlyInLabXContent, parameters);
		}

		public ShowLabXWindowReply ShowContainerScreen(ShowContainerScreenRequest parameters)
		{
			return ShowLabXWindow(ScopeKeys.LabXDialog, ContextKeys.LabXContainerScreen, parameters);
		}

		#endregion

		#region ILabXGuiServiceServer: DaVinci screens

		public ShowLabXWindowReply ShowTestExecutionUI(ShowTestExecutionUIRequest parameters)
		{
			return ShowDaVinciWindow("ShowTestExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowInclinometerWizard(ShowLabXWindowRequestBase parameters)
		{
			return ShowDaVinciWindow("ShowInclinometerWizard", parameters);
		}

		public ShowLabXWindowReply ShowPnPDeviceWizard(ShowPnPDeviceWizardRequest parameters)
		{
			return ShowDaVinciWindow("ShowPnPDeviceWizard", parameters);
		}

		public ShowLabXWindowReply ShowBalanceInfoScreen(ShowLabXWindowRequestBase parameters)
		{
			return ShowDaVinciWindow("ShowBalanceInfoScreen", parameters);
		}

		public ShowLabXWindowReply ShowSettingsScreen(ShowSettingsScreenRequest parameters)
		{
			return ShowDaVinciWindow("ShowSettingsScreen", parameters);
		}

		public ShowLabXWindowReply ShowAdjustmentExecutionUI(ShowAdjustmentExecutionUIRequest parameters)
		{
			return ShowDaVinciWindow("ShowAdjustmentExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowDosingExecutionUI(ShowDosingExecutionUIRequest parameters)
		{
			return ShowDaVinciWindow("ShowDosingExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowManualOperationScreen(ShowManualOperationScreenRequest parameters)
		{
			return ShowDaVinciWindow("ShowManualOperationScreen", parameters);
		}

		public ShowLabXWindowReply ShowDosingPositionUI(ShowDosingPositionUIRequest parameters)
		{
			return ShowDaVinciWindow("ShowDosingPositionUI", parameters);
		}

		public void CancelDaVinciScreen()
		{
			// The exit action of the visible DaVinci screen (if any) ends it.
			Action exitAction = _windowTransitionHandler.GetVisibleDaVinciScreenExitActionAndCleanup();
			if (exitAction != null)
			{
				exitAction();
			}
		}

		#endregion

		#region ILabXGuiServiceServer: state

		public void SetTaskState(SetTaskStateRequest parameters)
		{
			LogIgnored("SetTaskState");
		}

		public ShowLabXWindowReply SetFlyInState(SetFlyInStateRequest parameters)
		{
			LogIgnored("SetFlyInState");
			return _windowTransitionHandler.GetReplyForVisibleWindow();
		}

		public void SetHardKey(SetHardKeyRequest parameters)
		{
			LogIgnored("SetHardKey");
		}

		public void SetSmartTrac(SetSmartTracRequest parameters)
		{
			LogIgnored("SetSmartTrac");
		}

		public void DisplaySystemState(DisplaySystemStateRequest parameters)
		{
			LogIgnored("DisplaySystemState");
		}

		public void SetSmartView(SetSmartViewRequest parameters)
		{
			LogIgnored("SetSmartView");
		}

		public void SetUserInactivityDetectionTime(SetUserInactivityDetectionTimeRequest parameters)
		{
			if (parameters != null && _userInactivityService != null)
			{
				_userInactivityService.SetUserInactivityDetectionTime(parameters.InactivityTimeInMinutes);
			}
		}

		public void Beep(BeepRequest parameters)
		{
			if (parameters != null)
			{
				_terminalSpeaker.Beep(BeepVariant.Medium, parameters.DurationInMilliseconds);
			}
		}

		#endregion

		#region ILabXGuiStateProvider

		/// <summary>
		/// Wizards run as DaVinci screens; none runs while no DaVinci screen scope is visible.
		/// </summary>
		public void CheckIsWizardNotRunning(string deviceId, bool isSoftwareUpdateNeeded, Action<bool> onCheckCompleted)
		{
			onCheckCompleted(_windowTransitionHandler.ScopeKeyOfVisibleDaVinciScreen == null);
		}

		#endregion

		public void Dispose()
		{
			if (_disposed)
			{
				return;
			}

			_disposed = true;

			if (_userInactivityService != null)
			{
				_userInactivityService.Dispose();
				_userInactivityService = null;
			}

			var disposableBusyIndicator = _busyIndicator as IDisposable;
			if (disposableBusyIndicator != null)
			{
				disposableBusyIndicator.Dispose();
			}

			_busyIndicator = null;
		}

		#region Helpers

		/// <summary>
		/// The reply is taken for the previously visible window before the view model is updated
		/// (the same view model may be shown again), then the context is navigated to and the
		/// window shows its views.
		/// </summary>
		private ShowLabXWindowReply ShowLabXWindow<TRequest>(string scopeKey, string contextKey, TRequest request)
			where TRequest : ShowLabXWindowRequestBase
		{
			var viewModel = _navigationRoot.GetContextViewModel(scopeKey, contextKey) as ILabXWindowViewModel<TRequest>;
			if (viewModel == null)
			{
				Log.WarnFormat("No LabX window view model of type {0} for {1}/{2}", typeof(TRequest).Name, scopeKey, contextKey);
				return _windowTransitionHandler.GetReplyForVisibleWindow();
			}

			if (viewModel.InputNotifier == null)
			{
				viewModel.InputNotifier = _inputNotifier;
			}

			ShowLabXWindowReply reply = _windowTransitionHandler.SetLabXWindowVisibleAndGetReplyForPreviousWindow(viewModel);
			viewModel.Update(request);
			_navigationRoot.NavigateToContext(scopeKey, contextKey);
			viewModel.Show(new NavigationTicket());
			return reply;
		}

		private ShowLabXWindowReply ShowDaVinciWindow(string requestName, ShowLabXWindowRequestBase request)
		{
			LogIgnored(requestName);
			return request != null && !string.IsNullOrEmpty(request.WindowId)
				? _windowTransitionHandler.SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(request.WindowId)
				: _windowTransitionHandler.GetReplyForVisibleWindow();
		}

		private static void LogIgnored(string requestName)
		{
			Log.DebugFormat("LabX request {0} is not routed to a screen.", requestName);
		}

		#endregion
	}
}
