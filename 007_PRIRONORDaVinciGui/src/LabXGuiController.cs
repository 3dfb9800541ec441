using System;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.GuiService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService;
using PRIRONOR.DaVinci.Gui.GuiServices.Header;
using PRIRONOR.DaVinci.Gui.GuiServices.LabX;
using PRIRONOR.DaVinci.Gui.GuiServices.LevelingAidGuiService;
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
	/// window view model of its context (navigated to, then updated with the request), and the
	/// reply describes the window that was visible before. DaVinci screen requests go to the
	/// screen's GUI service or overlay and state changes to the header, fly-in, key and weighing
	/// display services; those without such a service are answered with the reply for the
	/// currently visible window and otherwise only recorded.
	/// </summary>
	/// <remarks>
	/// Written from its single caller (LabXGuiServiceFactory) and the ILabXGuiServiceServer
	/// contract; the test, adjustment and dosing screens, the dosing position and the PnP device
	/// wizard have no screen to route to here.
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
			LabXGuiContentService.SetTitleInfo(parameters.TitleInfo);
			return ShowDaVinciWindow("ShowTestExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowInclinometerWizard(ShowLabXWindowRequestBase parameters)
		{
			return ShowOverlay(parameters, () => ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().ShowLevelingAid());
		}

		public ShowLabXWindowReply ShowPnPDeviceWizard(ShowPnPDeviceWizardRequest parameters)
		{
			return ShowDaVinciWindow("ShowPnPDeviceWizard", parameters);
		}

		public ShowLabXWindowReply ShowBalanceInfoScreen(ShowLabXWindowRequestBase parameters)
		{
			return ShowOverlay(parameters, () => _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.BalanceInfo, new NavigationTicket(TransitionKeys.SlideInLeft, NavigationTriggerStrategy.Immediately)));
		}

		public ShowLabXWindowReply ShowSettingsScreen(ShowSettingsScreenRequest parameters)
		{
			return ShowOverlay(parameters, () => ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>().RequestStartShowSettingsOperation(parameters.UserPermissions ?? new Permission[0]));
		}

		public ShowLabXWindowReply ShowAdjustmentExecutionUI(ShowAdjustmentExecutionUIRequest parameters)
		{
			LabXGuiContentService.SetTitleInfo(parameters.TitleInfo);
			return ShowDaVinciWindow("ShowAdjustmentExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowDosingExecutionUI(ShowDosingExecutionUIRequest parameters)
		{
			LabXGuiContentService.SetTitleInfo(parameters.TitleInfo);
			return ShowDaVinciWindow("ShowDosingExecutionUI", parameters);
		}

		public ShowLabXWindowReply ShowManualOperationScreen(ShowManualOperationScreenRequest parameters)
		{
			// The operation shows its own screens; cancelling the DaVinci screen cancels it.
			_manualOperationExecutor.Execute(parameters.Id, parameters.UserPermissions);
			return _windowTransitionHandler.SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(parameters.WindowId, null, _manualOperationExecutor.Cancel);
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
			// The task shows on the top fly-in's handle and, with its icon, in the header.
			ServiceLocator.Default.GetInstance<IFlyInGuiService>().ConfigureTopFlyInHandle(parameters.Text, parameters.Icon, parameters.Animation.ToIconAnimation(), FlyInType.LabX);
			LabXGuiContentService.SetLabXHeaderIcon(new LabXHeaderIcon(parameters.Icon, parameters.Animation.ToIconAnimation()));
		}

		public ShowLabXWindowReply SetFlyInState(SetFlyInStateRequest parameters)
		{
			// A locked fly-in keeps its state, so the lock is taken off before the state is set.
			var flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
			switch (parameters.FlyInHandle)
			{
				case FlyInHandle.Top:
					flyInGuiService.IsTopFlyInLocked = false;
					flyInGuiService.TopFlyInState = parameters.FlyInState.ToFlyInState();
					flyInGuiService.IsTopFlyInLocked = parameters.IsLocked;
					break;
				case FlyInHandle.Right:
					flyInGuiService.IsRightFlyInLocked = false;
					flyInGuiService.RightFlyInState = parameters.FlyInState.ToRightFlyInState();
					flyInGuiService.IsRightFlyInLocked = parameters.IsLocked;
					break;
				default:
					flyInGuiService.IsLeftFlyInLocked = false;
					flyInGuiService.LeftFlyInState = parameters.FlyInState.ToFlyInState();
					flyInGuiService.IsLeftFlyInLocked = parameters.IsLocked;
					break;
			}

			return _windowTransitionHandler.GetReplyForVisibleWindow();
		}

		public void SetHardKey(SetHardKeyRequest parameters)
		{
			ServiceLocator.Default.GetInstance<IKeyConfigurator>("KeyConfiguratorLabX").SetKeyMode(parameters.HardKey.ToHardKeyCommand(), parameters.HardKeyFunction.ToKeyMode());
		}

		public void SetSmartTrac(SetSmartTracRequest parameters)
		{
			var weighingViewModel = (ILabXWeighingViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.LabXContent, ContextKeys.LabXWeighing);
			LabXWeighingInConfigurationAdapter.ConvertPiecesToCustom1(parameters.SmartTrac);
			weighingViewModel.Update(parameters.SmartTrac.IsEnabled
				? new LabXWeighingInConfigurationAdapter(parameters.SmartTrac, ServiceLocator.Default.GetInstance<ILoadcellSettings>().GetCustomUnit(CustomUnit.CustomUnit1))
				: null);
		}

		public void DisplaySystemState(DisplaySystemStateRequest parameters)
		{
			LabXGuiContentService.SetSystemState(new LabXSystemState(parameters.Severity.ToSystemStateSeverity(), parameters.InfoCount, parameters.IsButtonVisible));
		}

		public void SetSmartView(SetSmartViewRequest parameters)
		{
			_weighingDisplayStandbyController.LabXIsSmartViewStandbyActive = parameters.IsSwitchedOff;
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
		/// (the same view model may be shown again); the context is entered first, since the view
		/// models make their parts on entering, then updated, and the window shows its views. The
		/// busy indicator's update spans the window's update: its end hides the indicator an input
		/// showed and lets the window's input reach LabX again. The window answers through this
		/// connection's input notifier, as each connection has its own.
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

			viewModel.InputNotifier = _inputNotifier;

			ShowLabXWindowReply reply = _windowTransitionHandler.SetLabXWindowVisibleAndGetReplyForPreviousWindow(viewModel);
			LabXGuiContentService.SetIsSystemStateEnabled(!request.HideSystemStatus);
			_busyIndicator.BeginUpdate();
			_navigationRoot.NavigateToContext(scopeKey, contextKey);
			viewModel.Update(request);
			viewModel.Show(new NavigationTicket());
			_busyIndicator.EndUpdate();
			return reply;
		}

		/// <summary>
		/// A DaVinci screen shown in the overlay: the previous DaVinci screen is left before it
		/// shows, and a later LabX window or CancelDaVinciScreen leaves it.
		/// </summary>
		private ShowLabXWindowReply ShowOverlay(ShowLabXWindowRequestBase request, Action show)
		{
			ShowLabXWindowReply reply = _windowTransitionHandler.SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(
				request.WindowId, ScopeKeys.Overlay, () => _navigationRoot.LeaveContext(ScopeKeys.Overlay));
			show();
			return reply;
		}

		private static ILabXGuiContentService LabXGuiContentService
		{
			get { return ServiceLocator.Default.GetInstance<ILabXGuiContentService>(); }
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
