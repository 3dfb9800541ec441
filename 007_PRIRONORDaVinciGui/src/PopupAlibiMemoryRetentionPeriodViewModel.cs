/*
 * Lets the user view and change the alibi memory retention period, in days, in a popup. On
 * entering the context it reads the current period from the alibi memory service, shows it as
 * text, and enables editing only when the service reports a period and the application is idle.
 * Input is checked twice against the range 1 to the service's maximum: once by a validator
 * registered for the view's text box and again in the property setter. Apply parses the text,
 * writes it to the service only if it differs, shows a warning message box on failure, and leaves
 * the context.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class PopupAlibiMemoryRetentionPeriodViewModel : NavigatableViewModel
	{
		/// <summary>
		/// Built once per type in the static constructor; the property names mapped there are the
		/// names the view binds to.
		/// </summary>
		static readonly ITypeDescriptor<PopupAlibiMemoryRetentionPeriodViewModel> TypeDescriptor;
		string _alibiMemoryRetentionPeriod;

		static PopupAlibiMemoryRetentionPeriodViewModel()
		{
			TypeDescriptor = GetTypeDescriptor<PopupAlibiMemoryRetentionPeriodViewModel>();
			TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
			// Only this property is mapped with a setter, so it is the only value the view can
			// write back.
			TypeDescriptor.MapProperty("AlibiMemoryRetentionPeriod", vm => vm.AlibiMemoryRetentionPeriod, (vm, value) => vm.AlibiMemoryRetentionPeriod = value);
			TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
			TypeDescriptor.MapProperty("ApplyCommand", vm => vm.ApplyCommand);
		}

		public PopupAlibiMemoryRetentionPeriodViewModel(IContext context, INavigationRoot navigationRoot)
			: base(TypeDescriptor, context, navigationRoot)
		{
			CancelCommand = new RelayCommand(LeaveContext);
			ApplyCommand = new RelayCommand(HandleApplyCommand);

			// When the service reports no maximum (null), the upper bound falls back to
			// int.MaxValue, so in practice only the lower bound of 1 applies.
			RegisterValidator("AlibiMemoryRetentionPeriodTextBox", (text, intermediate) =>
				GuiValidationHelper.ValidateMandatoryIntegerValue(text, 1, ServiceLocator.Default.GetInstance<IAlibiMemoryService>().MaxRetentionPeriodInDays ?? int.MaxValue, intermediate)
			);
		}

		public override void OnCancelEdit()
		{
			// Besides the base behaviour, cancelling also hides any message shown by the
			// registered validator.
			base.OnCancelEdit();

			GuiValidationHelper.HideValidationMessageIfShown();
		}

		public ICommand ApplyCommand { get; set; }
		public ICommand CancelCommand { get; set; }

		public string AlibiMemoryRetentionPeriod
		{
			get { return _alibiMemoryRetentionPeriod; }
			set
			{
				// A rejected value leaves the field unchanged and queues a change notification, so
				// the view re-reads and shows the last accepted value; for example, with a maximum
				// of 365, entering "400" keeps the earlier value.
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, 1, ServiceLocator.Default.GetInstance<IAlibiMemoryService>().MaxRetentionPeriodInDays ?? int.MaxValue)))
				{
					Application.Current.Dispatcher.BeginInvoke(() =>
						{
							// The notification runs later on the dispatcher, so the view model may
							// have been disposed by then.
							if (!IsDisposed)
								OnPropertyChanged("AlibiMemoryRetentionPeriod");
						});
				}
				else
				{
					_alibiMemoryRetentionPeriod = value;
				}
			}
		}

		public bool IsEnabled { get; set; }

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			IAlibiMemoryService alibiMemoryService = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();
			ushort? retentionPeriodInDays = alibiMemoryService.RetentionPeriodInDays;
			AlibiMemoryRetentionPeriod = retentionPeriodInDays != null ? NumberHelper.ToString(retentionPeriodInDays) : "---";
			// IsEnabled raises no change notification, so it must be set before ShowView for the
			// view to pick it up.
			IsEnabled = retentionPeriodInDays != null && ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState == OperationState.Idle;
			ShowView(ViewKeys.PopupAlibiMemoryRetentionPeriod, navigationTicket);
		}

		public override void OnLeaveContext(NavigationTicket navigationTicket)
		{ }

		public void HandleApplyCommand()
		{
			ushort alibiMemoryRetentionPeriod = ushort.Parse(AlibiMemoryRetentionPeriod);

			IAlibiMemoryService alibiMemoryService = ServiceLocator.Default.GetInstance<IAlibiMemoryService>();

			// The service value is nullable; if it is null, the comparison is true and the write
			// is attempted. If the text equals the current period, for example "30" against 30,
			// nothing is written.
			if (alibiMemoryRetentionPeriod != alibiMemoryService.RetentionPeriodInDays)
			{
				try
				{
					alibiMemoryService.RetentionPeriodInDays = ushort.Parse(AlibiMemoryRetentionPeriod);
					// If the write throws, this call is skipped, but the call after the if block
					// still runs after the message box is shown.
					LeaveContext();
				}
				catch (SpectraOperationFailedException)
				{
					string title = LocalizationHelper.Translate("{PopupAlibiMemorySetRetentionPeriodFailedTitle}");
					string message = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiFailed}");
					ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, MessageBoxIcon.Warning, null, new[] { Workaction.Close }, message);
				}
				catch (OperationRefusedException)
				{
					// Both failure paths share the same title and differ only in the message key.
					string title = LocalizationHelper.Translate("{PopupAlibiMemorySetRetentionPeriodFailedTitle}");
					string message = LocalizationHelper.Translate("{GlobalMessageBoxMessageAlibiOperationRefused}");
					ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(title, MessageBoxIcon.Warning, null, new[] { Workaction.Close }, message);
				}
			}
			LeaveContext();
		}
	}
}
