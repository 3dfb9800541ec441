/*
 * Drives navigation while a print label is being edited. Starting an edit shows the label settings
 * view and begins the settings edit on the label view model; from there, field and barcode
 * sub-views can be opened. Back and confirm commands in a sub-view end that sub-edit and return to
 * label settings. The same commands in label settings end the whole edit, return to the main
 * settings view and clear the view model. ShownView holds the current view key and raises
 * ShownViewChanged when it changes, and StartPrintLabelEdit must run before any other command,
 * which otherwise throws InvalidOperationException.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	public class PrintLabelEditNavigationHandler<TLabelFieldId> where TLabelFieldId : struct, IConvertible
	{
		private readonly NavigatableViewModel _mainViewModel;
		private readonly string _viewKeyMainSettings;
		private readonly string _viewKeyLabelSettings;
		private readonly string _viewKeyFieldsSettings;
		private readonly string _viewKeyBarcodeSettings;
		/// <summary>
		/// Optional: when null or empty, the actions boundary view is neither shown nor hidden.
		/// </summary>
		private readonly string _viewKeyActionsBoundary;
		/// <summary>
		/// Set by StartPrintLabelEdit and cleared when label settings is left, so IsEditInProgress
		/// reads straight from it.
		/// </summary>
		private PrintLabelViewModel<TLabelFieldId> _printLabelViewModel;
		private string _shownView;

		public event EventHandler ShownViewChanged;

		public PrintLabelEditNavigationHandler(NavigatableViewModel mainViewModel, string viewKeyMainSettings, string viewKeyLabelSettings, string viewKeyFieldsSettings, string viewKeyBarcodeSettings,
			string viewKeyActionsBoundary)
		{
			_mainViewModel = ParameterHelper.ThrowIfNull(mainViewModel, "mainViewModel");
			_viewKeyMainSettings = ParameterHelper.ThrowIfNullOrEmpty(viewKeyMainSettings, "viewKeyMainSettings");
			_viewKeyLabelSettings = ParameterHelper.ThrowIfNullOrEmpty(viewKeyLabelSettings, "viewKeyLabelSettings");
			_viewKeyFieldsSettings = ParameterHelper.ThrowIfNullOrEmpty(viewKeyFieldsSettings, "viewKeyFieldsSettings");
			_viewKeyBarcodeSettings = ParameterHelper.ThrowIfNullOrEmpty(viewKeyBarcodeSettings, "viewKeyBarcodeSettings");
			_viewKeyActionsBoundary = viewKeyActionsBoundary;
		}

		public string ShownView
		{
			get
			{
				return _shownView;
			}
			// Events fire only on a real change; setting the same key again does nothing.
			private set
			{
				if (value == _shownView)
				{
					return;
				}

				_shownView = value;
				OnShownViewChanged();
			}
		}

		public bool IsEditInProgress
		{
			get
			{
				return null != _printLabelViewModel;
			}
		}

		public bool IsTopLevelViewShown
		{
			get
			{
				return ShownView == _viewKeyLabelSettings;
			}
		}

		/// <summary>
		/// Order: label settings slides in first, then the optional actions boundary is shown, then
		/// the settings edit begins on the view model.
		/// </summary>
		public void StartPrintLabelEdit(PrintLabelViewModel<TLabelFieldId> printLabelViewModel)
		{
			_printLabelViewModel = ParameterHelper.ThrowIfNull(printLabelViewModel, "printLabelViewModel");

			ShowSubView(_viewKeyLabelSettings);

			if (!string.IsNullOrEmpty(_viewKeyActionsBoundary))
			{
				_mainViewModel.ShowView(_viewKeyActionsBoundary, new NavigationTicket());
			}

			_printLabelViewModel.BeginEditSettings();
		}

		public void StartFieldsSettingsEdit()
		{
			EnsureEditIsInProgress();

			_printLabelViewModel.BeginEditFields();
			ShowSubView(_viewKeyFieldsSettings);
		}

		public void StartBarcodeSettingsEdit()
		{
			EnsureEditIsInProgress();

			_printLabelViewModel.BeginEditBarcode();
			ShowSubView(_viewKeyBarcodeSettings);
		}

		/// <summary>
		/// If the current view's change flag is set, the user is asked to discard, and only
		/// DestructiveAccept proceeds. discardDataAction runs only when changed label settings are
		/// discarded, not on an unchanged exit or a sub-view discard.
		/// </summary>
		public void HandleBackCommand(Action discardDataAction)
		{
			ParameterHelper.ThrowIfNull(discardDataAction, "discardDataAction");
			EnsureEditIsInProgress();

			if (ShownView == _viewKeyLabelSettings)
			{
				bool hasChanged = _printLabelViewModel.HasChanged;
				if (hasChanged)
				{
					Action<Workaction> workAction = workaction =>
					{
						if (workaction != Workaction.DestructiveAccept)
						{
							return;
						}

						_printLabelViewModel.EndEditSettings();
						ShowMainSettingsView();
						// Clearing ends the edit, so later commands throw until
						// StartPrintLabelEdit is called again.
						_printLabelViewModel = null;
						discardDataAction();
					};
					GlobalDialogs.AskDiscardChanges(workAction);
					return;
				}

				_printLabelViewModel.EndEditSettings();
				ShowMainSettingsView();
				_printLabelViewModel = null;
			}
			else if (ShownView == _viewKeyFieldsSettings)
			{
				bool hasFieldsChanged = _printLabelViewModel.HasFieldsChanged;
				if (hasFieldsChanged)
				{
					Action<Workaction> workAction = workaction =>
					{
						if (workaction != Workaction.DestructiveAccept)
						{
							return;
						}

						_printLabelViewModel.EndEditFields(false);
						ShowLabelSettingsView();
					};
					GlobalDialogs.AskDiscardChanges(workAction);
					return;
				}

				// hasFieldsChanged is always false here, so unchanged fields end without
				// committing.
				_printLabelViewModel.EndEditFields(hasFieldsChanged);
				ShowLabelSettingsView();
			}
			else if (ShownView == _viewKeyBarcodeSettings)
			{
				bool hasBarcodeChanged = _printLabelViewModel.HasBarcodeChanged;
				if (hasBarcodeChanged)
				{
					Action<Workaction> workAction = workaction =>
					{
						if (workaction != Workaction.DestructiveAccept)
						{
							return;
						}

						_printLabelViewModel.EndEditBarcode(false);
						ShowLabelSettingsView();
					};
					GlobalDialogs.AskDiscardChanges(workAction);
					return;
				}

				_printLabelViewModel.EndEditBarcode(hasBarcodeChanged);
				ShowLabelSettingsView();
			}
		}

		/// <summary>
		/// Returns true only when label settings was confirmed and the whole edit ended. Sub-view
		/// confirms commit their changes with true and return false.
		/// </summary>
		public bool HandleConfirmCommand()
		{
			EnsureEditIsInProgress();
			if (ShownView == _viewKeyLabelSettings)
			{
				_printLabelViewModel.EndEditSettings();
				ShowMainSettingsView();
				_printLabelViewModel = null;
				return true;
			}

			if (ShownView == _viewKeyFieldsSettings)
			{
				_printLabelViewModel.EndEditFields(true);
				ShowLabelSettingsView();
				return false;
			}

			if (ShownView == _viewKeyBarcodeSettings)
			{
				_printLabelViewModel.EndEditBarcode(true);
				ShowLabelSettingsView();
				return false;
			}

			// Reached when ShownView matches none of the three edit view keys.
			return false;
		}

		private void EnsureEditIsInProgress()
		{
			if (!IsEditInProgress)
			{
				throw new InvalidOperationException("Edit is not in progress. Call StartPrintLabelEdit() first.");
			}
		}

		private void ShowLabelSettingsView()
		{
			ShowView(_viewKeyLabelSettings, "SlideOutRight");
		}

		private void ShowSubView(string viewToShow)
		{
			ShowView(viewToShow, "SlideInRight");
		}

		/// <summary>
		/// Label settings is hidden first only if it is currently shown; the check must come before
		/// ShowView, which overwrites ShownView. The actions boundary is hidden last.
		/// </summary>
		private void ShowMainSettingsView()
		{
			if (ShownView == _viewKeyLabelSettings)
			{
				_mainViewModel.HideView(_viewKeyLabelSettings, new NavigationTicket(null, NavigationTriggerStrategy.Sequential));
			}

			ShowView(_viewKeyMainSettings, "SlideOutRight");

			if (!string.IsNullOrEmpty(_viewKeyActionsBoundary))
			{
				_mainViewModel.HideView(_viewKeyActionsBoundary);
			}
		}

		private void ShowView(string viewToShow, string animationName)
		{
			// ShownView is updated before the main view model navigates, so ShownViewChanged
			// handlers already see the new key.
			ShownView = viewToShow;
			_mainViewModel.ShowView(viewToShow, new NavigationTicket(animationName, NavigationTriggerStrategy.Sequential));
		}

		protected virtual void OnShownViewChanged()
		{
			// Copying the delegate keeps the null check and the call on the same handler list even
			// if a subscriber leaves in between.
			EventHandler propertyChangedDelegateCopy = ShownViewChanged;
			if (null != propertyChangedDelegateCopy)
			{
				propertyChangedDelegateCopy(this, EventArgs.Empty);
			}
		}
	}
}
