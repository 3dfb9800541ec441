/*
 * Drives the home screen shown when a LabX request asks for it. Services come from the service
 * locator in the constructor, but the three child view models (workaction area, weighing,
 * tolerance indicator) are only built when the screen enters its navigation context. On entry they
 * are activated, the right fly-in is hidden, and the screen subscribes to the integration
 * service's unit-change event. Update then records the request's window id, which is echoed in
 * CreateReply and attached to input notifications. Leaving the context restores the fly-in and
 * releases the children, so each entry starts with fresh instances.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXHomeViewModel : NavigatableViewModel, ILabXWindowViewModel<ShowHomeScreenRequest>, IWorkactionAreaProvider
	{
		private static readonly ITypeDescriptor<LabXHomeViewModel> TypeDescriptor =
				GetTypeDescriptor<LabXHomeViewModel>();

		private bool _disposed;
		private string _windowId;
		private IWorker _guiWorker;
		private IScreenInfoService _screenInfoService;
		private IGuiWeightStream _guiWeightStream;
		private ILoadcellSettings _loadcellSettings;
		private IQualityStateService _qualityStateService;
		private ILoadcell _loadcell;
		private IDaVinciWeighingService _weighingService;
		private IFlyInGuiService _flyInGuiService;
		private IApplicationGuiStateProvider _applicationGuiStateProvider;
		private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		private ILabXIntegrationService _labXIntegrationService;
		private WeighingViewModel _weighingViewModel;
		private LabXWorkactionAreaViewModel _workactionAreaViewModel;
		private ToleranceProfileIndicatorViewModel _toleranceProfileIndicatorViewModel;

		/// <summary>
		/// Registers each bindable property by name with the type descriptor; the names must match
		/// the strings passed to OnPropertyChanged so the view picks up changes.
		/// </summary>
		static LabXHomeViewModel()
		{
			TypeDescriptor.MapProperty<LabXWorkactionAreaViewModel>("WorkactionAreaViewModel", model => model.WorkactionAreaViewModel);
			TypeDescriptor.MapProperty<WeighingViewModel>("WeighingViewModel", model => model.WeighingViewModel);
			TypeDescriptor.MapProperty<ToleranceProfileIndicatorViewModel>("ToleranceProfileIndicatorViewModel", model => model.ToleranceProfileIndicatorViewModel);
			TypeDescriptor.MapProperty<ICommand>("DisplayWeightCommand", vm => vm.DisplayWeightCommand);
		}

		/// <summary>
		/// Only the integration service is null-checked (throwing through ParameterHelper); every
		/// other service is resolved from the locator, and no child view model exists until
		/// OnEnterContext runs.
		/// </summary>
		public LabXHomeViewModel(IContext context, INavigationRoot navigationRoot, ILabXIntegrationService labXIntegrationService)
				: base(TypeDescriptor, context, navigationRoot)
		{
			_loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
			_screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
			_guiWeightStream = ServiceLocator.Default.GetInstance<IGuiWeightStream>();
			_guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
			_qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
			_loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
			_weighingService = ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
			_flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
			_applicationGuiStateProvider = ServiceLocator.Default.GetInstance<IApplicationGuiStateProvider>();
			_weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
			_labXIntegrationService = ParameterHelper.ThrowIfNull(labXIntegrationService, "labXIntegrationService");

			DisplayWeightCommand = new RelayCommand(HandleDisplayWeightCommand);
		}

		/// <summary>
		/// Assigned from outside; HandleInputData dereferences it without a check, so it must be
		/// set before the workaction area forwards any input.
		/// </summary>
		public ILabXInputNotifier InputNotifier
		{
			get;
			set;
		}

		public LabXWorkactionAreaViewModel WorkactionAreaViewModel
		{
			get
			{
				return _workactionAreaViewModel;
			}
			private set
			{
				// Raises the change only when the reference actually differs, so assigning the
				// same instance is silent.
				if (!ReferenceEquals(_workactionAreaViewModel, value))
				{
					_workactionAreaViewModel = value;
					OnPropertyChanged("WorkactionAreaViewModel");
				}
			}
		}

		public WeighingViewModel WeighingViewModel
		{
			get
			{
				return _weighingViewModel;
			}
			private set
			{
				if (!ReferenceEquals(_weighingViewModel, value))
				{
					_weighingViewModel = value;
					OnPropertyChanged("WeighingViewModel");
				}
			}
		}

		public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel
		{
			get
			{
				return _toleranceProfileIndicatorViewModel;
			}
			private set
			{
				if (!ReferenceEquals(_toleranceProfileIndicatorViewModel, value))
				{
					_toleranceProfileIndicatorViewModel = value;
					OnPropertyChanged("ToleranceProfileIndicatorViewModel");
				}
			}
		}

		public ICommand DisplayWeightCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// Needs OnEnterContext to have run first, because WorkactionAreaViewModel is dereferenced
		/// directly and is null before entry and after leaving.
		/// </summary>
		public void Update(ShowHomeScreenRequest message)
		{
			_windowId = message.WindowId;

			WorkactionAreaViewModel.Update(message.Context.BottomButtons);
			// Raised explicitly because the instance itself did not change, so the setter would
			// not notify and bound views would not refresh the new buttons.
			OnPropertyChanged("WorkactionAreaViewModel");

			// Navigates to the shortcut pages context only when the request carries center
			// buttons; a null list leaves navigation as it is.
			if (message.CenterButtons != null)
			{
				NavigationRoot.NavigateToContext(ScopeKeys.LabXShortcutPages, ContextKeys.LabXShortcutPages);
			}
		}
		
		public void Show(NavigationTicket navigationTicket)
		{
			ShowView(ViewKeys.LabXHome, navigationTicket);
		}
		
		/// <summary>
		/// PreviousWindowId is the id stored by the last Update, or null if Update has not run.
		/// </summary>
		public ShowLabXWindowReply CreateReply()
		{
			return new ShowLabXWindowReply
			{
				PreviousWindowId = _windowId
			};
		}

		public void Clear()
		{
		}

		/// <summary>
		/// Creates only the children that are missing, then activates them; each Activate is paired
		/// with a Deactivate in ReleaseResources, which also removes the event handler added here.
		/// </summary>
		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			if (WorkactionAreaViewModel == null)
			{
				WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(_screenInfoService, ScreenKind.FullScreen, HandleInputData);
			}

			if (WeighingViewModel == null)
			{
				// The status icon is passed as a factory, so the weighing view model builds its
				// own GwpIconStatus instances from the quality state service and the loadcell.
				WeighingViewModel = new WeighingViewModel(
						_guiWeightStream,
						_loadcellSettings,
						_weighingService,
						_weighingTaskApplicationFacade,
						() => new GwpIconStatus(_qualityStateService, _loadcell),
						_guiWorker);
			}

			if (ToleranceProfileIndicatorViewModel == null)
			{
				ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(
						_weighingService,
						_guiWorker);
			}

			WeighingViewModel.Activate();
			ToleranceProfileIndicatorViewModel.Activate();

			_flyInGuiService.HideFlyIn(FlyInPosition.Right);

			_labXIntegrationService.DisplayAndInfoUnitSet += OnDisplayAndInfoUnitSet;
		}

		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			// Chooses the LabX fly-in when a LabX view is navigated and the standalone one
			// otherwise, then leaves the shortcut pages scope before the children are released.
			_flyInGuiService.ShowFlyIn(FlyInPosition.Right, _applicationGuiStateProvider.IsLabXViewNavigated ? FlyInType.LabX : FlyInType.Standalone);
			NavigationRoot.LeaveContext(ScopeKeys.LabXShortcutPages);

			ReleaseResources();
		}

		private bool HandleInputData(LabXElementInputData inputData)
		{
			// The notification is built with the window id from the last Update, and the
			// notifier's boolean result is returned unchanged to the workaction area.
			return InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
		}
	
		private void HandleDisplayWeightCommand()
		{
			// Toggling only happens on an XSR terminal with an info unit available and a live
			// weighing view model; otherwise the command does nothing. Each accepted call flips
			// UseInfoWeightForNetWeight.
			var isXsr = TypeDataSettings.IsXsrTerminal;
			var infoUnitAvailable = _labXIntegrationService.IsInfoUnitAvailable;
			if (!isXsr || !infoUnitAvailable || WeighingViewModel == null)
			{
				return;
			}

			WeighingViewModel.UseInfoWeightForNetWeight = !WeighingViewModel.UseInfoWeightForNetWeight;
		}

		/// <summary>
		/// The event can arrive on any thread, so the reset is marshalled to the GUI worker and
		/// skipped if the weighing view model is already released.
		/// </summary>
		private void OnDisplayAndInfoUnitSet(object sender, EventArgs args)
		{
			ExecuteOnUiThread(() =>
			{
				if (WeighingViewModel == null)
				{
					return;
				}

				// When toggling the DaVinci connect, we _must_ reset the state.
				WeighingViewModel.UseInfoWeightForNetWeight = false;
			});
		}

		/// <summary>
		/// Off the GUI thread, the method queues itself again on the worker, so the disposed check
		/// is repeated when it actually runs; after disposal nothing is invoked.
		/// </summary>
		private void ExecuteOnUiThread(Action invoke)
		{
			if (_disposed)
			{
				return;
			}

			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => ExecuteOnUiThread(invoke));
				return;
			}

			invoke();
		}

		/// <summary>
		/// Works only on the first disposing call: children are released and the handler removed
		/// before the services are dropped. After _disposed is set, entering or leaving the context
		/// throws and queued UI actions are skipped.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				ReleaseResources();

				_guiWorker = null;
				_loadcellSettings = null;
				_screenInfoService = null;
				_guiWeightStream = null;
				_qualityStateService = null;
				_loadcell = null;
				_weighingService = null;
				_flyInGuiService = null;
				_applicationGuiStateProvider = null;
				_weighingTaskApplicationFacade = null;
				_labXIntegrationService = null;

				_disposed = true;
			}

			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Each child is first taken out of its property, which raises a change so the view
		/// unbinds, and only then disposed. The weighing and tolerance children are deactivated
		/// before that.
		/// </summary>
		private void ReleaseResources()
		{
			Clear();

			if (WorkactionAreaViewModel != null)
			{
				var workactionAreaViewModel = WorkactionAreaViewModel;
				WorkactionAreaViewModel = null;
				workactionAreaViewModel.Dispose();
			}

			if (WeighingViewModel != null)
			{
				WeighingViewModel.Deactivate();

				// Dispose after the ViewModel was deactivated.
				var weighingViewModel = WeighingViewModel;
				WeighingViewModel = null;
				weighingViewModel.Dispose();
			}

			if (ToleranceProfileIndicatorViewModel != null)
			{
				ToleranceProfileIndicatorViewModel.Deactivate();

				// Dispose after the ViewModel was deactivated.
				var toleranceIndicatorViewModel = ToleranceProfileIndicatorViewModel;
				ToleranceProfileIndicatorViewModel = null;
				toleranceIndicatorViewModel.Dispose();
			}

			if (_labXIntegrationService != null)
			{
				_labXIntegrationService.DisplayAndInfoUnitSet -= OnDisplayAndInfoUnitSet;
			}
		}
	}
}
