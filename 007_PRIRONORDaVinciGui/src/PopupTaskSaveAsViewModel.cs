namespace PRIRONOR.DaVinci.Gui {
	using System;
	using PRIRONOR.DaVinci.Base.Ioc;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.DaVinci.Base.Threading;
	using PRIRONOR.DaVinci.BusinessLogic.Methods;
	using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
	using PRIRONOR.DaVinci.Gui.Navigation;
	using PRIRONOR.Spectra.BaseFramework.Ioc;
	using PRIRONOR.Spectra.GuiFramework.Navigation;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Input;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
	using PRIRONOR.Spectra.XamlBridge.Framework.View;
	using IWorker = PRIRONOR.Spectra.BaseFramework.Threading.IWorker;

	public class PopupTaskSaveAsViewModel : NavigatableViewModel {
		private static readonly ITypeDescriptor<PopupTaskSaveAsViewModel> TypeDescriptor;
		private string _methodName;
		/// <summary>
		/// Initializes the <see cref="PopupTaskSaveAsViewModel" /> class.
		/// </summary>
		static PopupTaskSaveAsViewModel() {
			TypeDescriptor = GetTypeDescriptor<PopupTaskSaveAsViewModel>();
			TypeDescriptor.MapProperty<string>("MethodName", (PopupTaskSaveAsViewModel model) => model.MethodName, (PopupTaskSaveAsViewModel model, string value) => model.MethodName = value);
			TypeDescriptor.MapProperty<ICommand>("ConfirmCommand", (PopupTaskSaveAsViewModel model) => model.ConfirmCommand);
			TypeDescriptor.MapProperty<ICommand>("CancelCommand", (PopupTaskSaveAsViewModel model) => model.CancelCommand);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="PopupTaskSaveAsViewModel" /> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="navigationRoot">The navigation root.</param>
		public PopupTaskSaveAsViewModel(IContext context, INavigationRoot navigationRoot) : base(TypeDescriptor, context, navigationRoot) {
			this.ConfirmCommand = new RelayCommand(HandleConfirmCommand);
			this.CancelCommand = new RelayCommand(HandleCancelCommand);
			this.RegisterValidator("MethodNameTextBox", (string name, bool intermediate) => GuiValidationHelper.ValidateMethodName(name, null, intermediate));
		}
		/// <summary>
		/// Notifies that this instance has entered a context.
		/// </summary>
		/// <param name="navigationTicket">The navigation ticket.</param>
		public override void OnEnterContext(NavigationTicket navigationTicket) {
			// Cleared on every entry so a name from an earlier use of the popup does not reappear.
			this.MethodName = null;
			this.ShowView(ViewKeys.PopupTaskSaveAs, navigationTicket);
		}
			

		/// <summary>
		/// Notifies that this instance is about to leave a context.
		/// </summary>
		/// <param name="navigationTicket">The navigation ticket.</param>
		public override void OnLeaveContext(NavigationTicket navigationTicket) { }
		/// <summary>
		/// Called when [cancel edit].
		/// </summary>
		public override void OnCancelEdit() {
			base.OnCancelEdit();
			// Hides any validation message left over from typing so it does not stay on screen
			// after the edit is cancelled.
			GuiValidationHelper.HideValidationMessageIfShown();
		}

		

		/// <summary>
		/// Gets the name of the method.
		/// </summary>
		/// <value>The name of the method.</value>
		public string MethodName {
			get {
				return this._methodName;
			}
			// A non-empty name that fails MethodsValidation is not stored; instead the binding is
			// told to re-read the property, so the text box reverts to the last accepted value.
			set {
                Action funcSetter = null;

				if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(MethodsValidation.ValidateMethodName(value, null))) {
					// Raised through the dispatcher so the notification runs after the current
					// binding update finishes; the disposed check covers a popup closed before the
					// queued call runs.
					Application.Current.Dispatcher.BeginInvoke(funcSetter ?? (funcSetter = () => { if (!this.IsDisposed) this.OnPropertyChanged("MethodName"); }));
					return;
				}


				// Null and empty values are stored, so an empty name reaches HandleConfirmCommand
				// and triggers the warning there.
				if (this._methodName != value) {
					this._methodName = value;
					this.OnPropertyChanged("MethodName");
				}
			}
		}
		/// <summary>
		/// Gets the confirm command.
		/// </summary>
		/// <value>The confirm command.</value>
		public ICommand ConfirmCommand { get; set; }
		/// <summary>
		/// Gets the cancel command.
		/// </summary>
		/// <value>The cancel command.</value>
		public ICommand CancelCommand { get; set; }
		private void HandleConfirmCommand() {
			// Empty or null names are rejected here because the setter lets them through without
			// validation.
			if (string.IsNullOrEmpty(this._methodName)) {
				this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), MessageBoxIcon.Warning, null, new Workaction[] { Workaction.Close }, LocalizationHelper.Translate("{PopupTaskSaveAsMethodNameInvalidMessage}"), null);
				return;
			}
			IBusyIndicatorService busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
			Guid busyIndicator = busyIndicatorService.Show(false);
			// The save runs on the worker thread, and the context is left right away, without
			// waiting for the save to finish.
			ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker").DoTask(delegate {
				IWeighingTaskApplicationFacade weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
				// _methodName is read when the task runs on the worker, not when the command was
				// issued.
				ServiceLock.Instance.DoSafe(() => weighingTaskApplicationFacade.SaveTaskAs(weighingTaskApplicationFacade.CurrentTask, _methodName));
				// The busy indicator is hidden through the dispatcher because this code runs on
				// the worker thread.
				Application.Current.Dispatcher.BeginInvoke(new Action(() => busyIndicatorService.Hide(busyIndicator)));
			});
			base.LeaveContext();
		}
		private void HandleCancelCommand() {
			base.LeaveContext();
		}
	}
}
