/*
 * Drives the door-automation system settings page. It picks a configuration source from the
 * standalone mode, works out from the configuration's available door setting types which doors and
 * sub-pages exist, and prepares all page titles in advance. When linear doors exist, a doors list
 * is shown and each door button drills into that door's settings; otherwise the page goes straight
 * to the single Default settings. For the chosen door type it builds a defaults child view model
 * and, when user settings are available, a user child view model, then routes back and confirm
 * actions between the user page, the defaults page, the doors list and the top-level page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureDoorOpening;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// The flags below are filled in OnEnterContext and then decide the view keys, the child view
	/// model kind (linear or radial), the titles and which door type each command opens, so they
	/// must be set before any command runs.
	/// </summary>
	public class SystemSettingsDoorAutomationViewModel : SystemSettingsContextWithDefaultsViewModelBase
	{
		/// <summary>
		/// When true, the left and right buttons open InnerDoor and OuterDoor with plural titles;
		/// otherwise they open LeftDoor and RightDoor with singular titles.
		/// </summary>
		private bool _areInnerDoorsAvailable;
		private bool _isTopDoorAvailable;
		/// <summary>
		/// Decides whether a user settings page comes before the defaults page, and whether
		/// defaults titles get the system-defaults suffix.
		/// </summary>
		private bool _areUserSettingsAvailable;
		/// <summary>
		/// True when any available type is neither Default nor LinearShelve; for example {Default,
		/// LinearShelve} gives false, so the radial single-page layout is used.
		/// </summary>
		private bool _areLinearDoorsAvailable;
		private string _hostViewTitle;
		private string _systemDefaultsSuffix;
		private string _settingsLeftTitle;
		private string _settingsRightTitle;
		private string _subPageTitle;
		/// <summary>
		/// Per-door titles computed once in PrepareLinearDoorTitles and copied into SubPageTitle
		/// and SystemDefaultsTitle by the matching show command.
		/// </summary>
		private string _subPageTitleLeft;
		private string _subPageTitleRight;
		private string _subPageTitleTop;
		private string _systemDefaultsTitleLeft;
		private string _systemDefaultsTitleRight;
		private string _systemDefaultsTitleTop;
		/// <summary>
		/// Only assigned in OnEnterContext and cleared in ReleaseResources, so ApplyChanges,
		/// DiscardChanges and every navigation helper depend on the context having been entered.
		/// </summary>
		private IModifiableDoorAutomationConfiguration _doorAutomationConfiguration;
		private ISelectionService _selectionService;
		private ICaptureDoorApertureGuiService _captureDoorApertureGuiService;
		private AutomaticDoorSettingsViewModelBase _userSettingsViewModel;
		private AutomaticDoorSettingsViewModelBase _defaultSettingsViewModel;

		/// <summary>
		/// One descriptor shared by all instances; the static constructor registers bindable
		/// properties on it by name, so each string must match its property name exactly.
		/// </summary>
		private static readonly ITypeDescriptor<SystemSettingsDoorAutomationViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsDoorAutomationViewModel>();

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static SystemSettingsDoorAutomationViewModel()
		{
			// Registers the base class's properties before this class adds its own titles, child
			// view models and commands.
			MapSystemSettingsWithDefaultsProperties(TypeDescriptor);
			TypeDescriptor.MapProperty("SettingsLeftTitle", (SystemSettingsDoorAutomationViewModel vm) => vm.SettingsLeftTitle);
			TypeDescriptor.MapProperty("SettingsRightTitle", (SystemSettingsDoorAutomationViewModel vm) => vm.SettingsRightTitle);
			TypeDescriptor.MapProperty("IsTopDoorAvailable", (SystemSettingsDoorAutomationViewModel vm) => vm.IsTopDoorAvailable);
			TypeDescriptor.MapProperty("SubPageTitle", (SystemSettingsDoorAutomationViewModel vm) => vm.SubPageTitle);
			TypeDescriptor.MapProperty("UserSettingsViewModel", (SystemSettingsDoorAutomationViewModel vm) => vm.UserSettingsViewModel);
			TypeDescriptor.MapProperty("DefaultSettingsViewModel", (SystemSettingsDoorAutomationViewModel vm) => vm.DefaultSettingsViewModel);
			TypeDescriptor.MapProperty("ShowSettingsLeftCommand", (SystemSettingsDoorAutomationViewModel vm) => vm.ShowSettingsLeftCommand);
			TypeDescriptor.MapProperty("ShowSettingsRightCommand", (SystemSettingsDoorAutomationViewModel vm) => vm.ShowSettingsRightCommand);
			TypeDescriptor.MapProperty("ShowSettingsTopCommand", (SystemSettingsDoorAutomationViewModel vm) => vm.ShowSettingsTopCommand);
			TypeDescriptor.MapProperty("SubPageBackCommand", (SystemSettingsDoorAutomationViewModel vm) => vm.SubPageBackCommand);
			TypeDescriptor.MapProperty("SubPageConfirmCommand", (SystemSettingsDoorAutomationViewModel vm) => vm.SubPageConfirmCommand);
		}

		/// <summary>
		/// The commands are created here, but their handlers read fields that are only filled in
		/// OnEnterContext.
		/// </summary>
		public SystemSettingsDoorAutomationViewModel(IContext context, INavigationRoot navigationRoot,
			Base.ILockTransactionScopeFactory transactionService)
			: base(TypeDescriptor, context, navigationRoot, transactionService)
		{
			ShowSettingsLeftCommand = new RelayCommand(HandleShowSettingsLeftCommand);
			ShowSettingsRightCommand = new RelayCommand(HandleShowSettingsRightCommand);
			ShowSettingsTopCommand = new RelayCommand(HandleShowSettingsTopCommand);
			SubPageBackCommand = new RelayCommand(HandleSubPageBackCommand);
			SubPageConfirmCommand = new RelayCommand(HandleSubPageConfirmCommand);
		}

		/// <summary>
		/// Setters like this one return early on an equal value, so a change notification is raised
		/// only when the value really changes.
		/// </summary>
		public bool IsTopDoorAvailable
		{
			get { return _isTopDoorAvailable; }
			private set
			{
				if (_isTopDoorAvailable == value)
				{
					return;
				}

				_isTopDoorAvailable = value;
				OnPropertyChanged("IsTopDoorAvailable");
			}
		}

		public string SettingsLeftTitle
		{
			get { return _settingsLeftTitle; }
			private set
			{
				if (_settingsLeftTitle == value)
				{
					return;
				}

				_settingsLeftTitle = value;
				OnPropertyChanged("SettingsLeftTitle");
			}
		}

		public string SettingsRightTitle
		{
			get { return _settingsRightTitle; }
			private set
			{
				if (_settingsRightTitle == value)
				{
					return;
				}

				_settingsRightTitle = value;
				OnPropertyChanged("SettingsRightTitle");
			}
		}

		public string SubPageTitle
		{
			get { return _subPageTitle; }
			private set
			{
				if (_subPageTitle == value)
				{
					return;
				}

				_subPageTitle = value;
				OnPropertyChanged("SubPageTitle");
			}
		}

		public AutomaticDoorSettingsViewModelBase UserSettingsViewModel
		{
			get { return _userSettingsViewModel; }
			private set
			{
				// ReferenceEquals skips reassigning the same instance, which would otherwise
				// detach and re-attach the same child.
				if (ReferenceEquals(_userSettingsViewModel, value))
				{
					return;
				}

				// The previous child is detached before being replaced; assigning null only
				// detaches it, which ReleaseResources relies on.
				if (_userSettingsViewModel != null)
				{
					RemoveChildViewModel(_userSettingsViewModel);
				}

				_userSettingsViewModel = value;
				OnPropertyChanged("UserSettingsViewModel");

				if (_userSettingsViewModel != null)
				{
					AddChildViewModel(_userSettingsViewModel);
				}
			}
		}

		public AutomaticDoorSettingsViewModelBase DefaultSettingsViewModel
		{
			get { return _defaultSettingsViewModel; }
			private set
			{
				if (ReferenceEquals(_defaultSettingsViewModel, value))
				{
					return;
				}

				if (_defaultSettingsViewModel != null)
				{
					RemoveChildViewModel(_defaultSettingsViewModel);
				}

				_defaultSettingsViewModel = value;
				OnPropertyChanged("DefaultSettingsViewModel");

				if (_defaultSettingsViewModel != null)
				{
					AddChildViewModel(_defaultSettingsViewModel);
				}
			}
		}

		public ICommand ShowSettingsLeftCommand { get; private set; }
		public ICommand ShowSettingsRightCommand { get; private set; }
		public ICommand ShowSettingsTopCommand { get; private set; }
		public ICommand SubPageBackCommand { get; private set; }
		public ICommand SubPageConfirmCommand { get; private set; }

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			// The base runs first, so IsStandaloneMode and the navigation state are ready before
			// they are read here.
			base.OnEnterContext(navigationTicket);

			if (IsStandaloneMode)
			{
				_doorAutomationConfiguration = ServiceLocator.Default.GetInstance<IModifiableDoorAutomationConfiguration>();
			}
			else
			{
				// The LabX configuration goes into the same IModifiableDoorAutomationConfiguration
				// field, so the rest of the class treats both sources alike.
				_doorAutomationConfiguration = ServiceLocator.Default.GetInstance<ILabXDoorAutomationConfiguration>();
			}

			_selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
			_captureDoorApertureGuiService = ServiceLocator.Default.GetInstance<ICaptureDoorApertureGuiService>();

			_areUserSettingsAvailable = _doorAutomationConfiguration.AreUserSettingsAvailable;
			_areLinearDoorsAvailable = _doorAutomationConfiguration.AvailableDoorSettingsTypes.Any(type =>
				type != AutomaticDoorSettingsType.Default && type != AutomaticDoorSettingsType.LinearShelve);
			_areInnerDoorsAvailable =
				_doorAutomationConfiguration.AvailableDoorSettingsTypes.Contains(AutomaticDoorSettingsType.InnerDoor);
			IsTopDoorAvailable =
				_doorAutomationConfiguration.AvailableDoorSettingsTypes.Contains(AutomaticDoorSettingsType.TopDoor);

			// Titles read the flags just computed, so this call must stay after them.
			PrepareTitles();

			// The linear layout opens the doors list using the incoming ticket; the radial layout
			// skips the list and opens the Default settings directly.
			if (_areLinearDoorsAvailable)
			{
				DrillDownToDoorsList(navigationTicket);
			}
			else
			{
				DrillDownToSettings(AutomaticDoorSettingsType.Default);
			}
		}

		private void PrepareTitles()
		{
			_hostViewTitle = LocalizationHelper.Translate("{SystemSettingsHostViewTitle}");
			// Both translations are kept in fields because the per-door and radial title builders
			// reuse them.
			_systemDefaultsSuffix = LocalizationHelper.Translate("{SystemSettingsBalanceViewContentSystemDefaults}");

			if (_areLinearDoorsAvailable)
			{
				PrepareLinearDoorTitles();
			}
			else
			{
				PrepareRadialDoorTitles();
			}
		}

		private void PrepareLinearDoorTitles()
		{
			// Each door gets "H - D" as its sub-page title, where H is the host title and D is the
			// door label; with user settings its defaults title becomes "H - D (S)", where S is
			// the system-defaults suffix, and otherwise the two titles are the same.
			Title = StringHelper.Format("{0} - {1}", _hostViewTitle,
				LocalizationHelper.Translate("{SystemSettingsBalanceViewContentDoorAutomation}"));
			SettingsLeftTitle = _areInnerDoorsAvailable
				? LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorsLeft}")
				: LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorLeft}");
			_subPageTitleLeft = StringHelper.Format("{0} - {1}", _hostViewTitle, SettingsLeftTitle);
			SettingsRightTitle = _areInnerDoorsAvailable
				? LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorsRight}")
				: LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorRight}");
			_subPageTitleRight = StringHelper.Format("{0} - {1}", _hostViewTitle, SettingsRightTitle);
			// The top title is prepared even when no top door exists; only the top command reads
			// it.
			var settingsTopTitle = LocalizationHelper.Translate("{SystemSettingsDoorAutomationDoorTop}");
			_subPageTitleTop = StringHelper.Format("{0} - {1}", _hostViewTitle, settingsTopTitle);

			if (_areUserSettingsAvailable)
			{
				_systemDefaultsTitleLeft = StringHelper.Format("{0} ({1})", _subPageTitleLeft, _systemDefaultsSuffix);
				_systemDefaultsTitleRight = StringHelper.Format("{0} ({1})", _subPageTitleRight, _systemDefaultsSuffix);
				_systemDefaultsTitleTop = StringHelper.Format("{0} ({1})", _subPageTitleTop, _systemDefaultsSuffix);
			}
			else
			{
				_systemDefaultsTitleLeft = _subPageTitleLeft;
				_systemDefaultsTitleRight = _subPageTitleRight;
				_systemDefaultsTitleTop = _subPageTitleTop;
			}
		}

		private void PrepareRadialDoorTitles()
		{
			// With no per-door choice, SubPageTitle and SystemDefaultsTitle are set once here
			// instead of by a show command.
			SubPageTitle = StringHelper.Format("{0} - {1}", _hostViewTitle,
				LocalizationHelper.Translate("{SystemSettingsBalanceViewContentDoorAutomation}"));

			if (_areUserSettingsAvailable)
			{
				SystemDefaultsTitle = StringHelper.Format("{0} ({1})", SubPageTitle, _systemDefaultsSuffix);
			}
			else
			{
				SystemDefaultsTitle = SubPageTitle;
			}
		}

		protected override void ApplyChanges()
		{
			// Saving and discarding act on every changed setting held by the configuration in one
			// call, not on the current door only.
			_doorAutomationConfiguration.SaveAllChangedSettings();
		}

		protected override void DiscardChanges()
		{
			_doorAutomationConfiguration.DiscardAllChangedSettings();
		}

		private void CreateNewUserSettingsViewModelInstance(AutomaticDoorSettingsType settingsType)
		{
			// Fetches the user settings for the given type and wraps them in a linear or radial
			// child, matching the page layout; DrillDownToDefaultSettings is handed to the factory
			// as a callback.
			var userSettings = _doorAutomationConfiguration.GetUserSettings(settingsType);

			if (_areLinearDoorsAvailable)
			{
				UserSettingsViewModel = AutomaticDoorSettingsLinearViewModel.CreateUserInstance(
					_doorAutomationConfiguration,
					userSettings,
					DrillDownToDefaultSettings, _selectionService, NavigationRoot);
			}
			else
			{
				UserSettingsViewModel = AutomaticDoorSettingsRadialViewModel.CreateUserInstance(
					_doorAutomationConfiguration,
					userSettings,
					DrillDownToDefaultSettings, _selectionService, NavigationRoot);
			}
		}

		private void CreateNewDefaultSettingsViewModelInstance(AutomaticDoorSettingsType settingsType)
		{
			// Builds the defaults child the same way as the user child, but without a drill-down
			// callback.
			var defaultSettings = _doorAutomationConfiguration.GetDefaultSettings(settingsType);

			if (_areLinearDoorsAvailable)
			{
				DefaultSettingsViewModel = AutomaticDoorSettingsLinearViewModel.CreateDefaultsInstance(
					_doorAutomationConfiguration,
					defaultSettings,
					_selectionService, NavigationRoot);
			}
			else
			{
				DefaultSettingsViewModel = AutomaticDoorSettingsRadialViewModel.CreateDefaultsInstance(
					_doorAutomationConfiguration,
					defaultSettings,
					_selectionService, NavigationRoot);
			}
		}

		private void DrillDownToDoorsList(NavigationTicket navigationTicket)
		{
			ShowView(ViewKeys.SystemSettingsDoorAutomationDoorsContent, navigationTicket);
			// The boundary view gets a fresh ticket, while the content view uses the caller's
			// ticket.
			ShowView(ViewKeys.SystemSettingsDoorAutomationDoorsBoundary, new NavigationTicket());
		}

		private void DrillDownToSettings(AutomaticDoorSettingsType settingsType)
		{
			// Default is never registered with the capture service; only real door types are, and
			// NavigateBackFromSettings removes them again in the linear layout.
			if (settingsType != AutomaticDoorSettingsType.Default)
			{
				_captureDoorApertureGuiService.SetCurrentDoorSettingsType(settingsType);
			}

			// The defaults child is rebuilt every time a door is opened; the user child is rebuilt
			// only when user settings exist, and the user page is shown first in that case.
			CreateNewDefaultSettingsViewModelInstance(settingsType);

			if (_areUserSettingsAvailable)
			{
				CreateNewUserSettingsViewModelInstance(settingsType);
				DrillDownToUserSettings();
			}
			else
			{
				DrillDownToDefaultSettings();
			}
		}

		private void DrillDownToUserSettings()
		{
			var viewKey = _areLinearDoorsAvailable
				? ViewKeys.SystemSettingsDoorAutomationUserSettingsLinearContent
				: ViewKeys.SystemSettingsDoorAutomationUserSettingsRadialContent;

			// Drill-downs slide the content in from the right, while the Switch helpers show views
			// with a plain ticket.
			ShowView(viewKey, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Sequential));
			ShowView(ViewKeys.SystemSettingsDoorAutomationUserSettingsBoundary, new NavigationTicket());
		}

		private void DrillDownToDefaultSettings()
		{
			var viewKey = _areLinearDoorsAvailable
				? ViewKeys.SystemSettingsDoorAutomationDefaultSettingsLinearContent
				: ViewKeys.SystemSettingsDoorAutomationDefaultSettingsRadialContent;

			ShowView(viewKey, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Sequential));
			ShowView(ViewKeys.SystemSettingsDoorAutomationDefaultSettingsBoundary, new NavigationTicket());
		}

		private void SwitchToDoorsList()
		{
			ShowView(ViewKeys.SystemSettingsDoorAutomationDoorsContent, new NavigationTicket());
			ShowView(ViewKeys.SystemSettingsDoorAutomationDoorsBoundary, new NavigationTicket());
		}

		private void SwitchToUserSettings()
		{
			var viewKey = _areLinearDoorsAvailable
				? ViewKeys.SystemSettingsDoorAutomationUserSettingsLinearContent
				: ViewKeys.SystemSettingsDoorAutomationUserSettingsRadialContent;

			ShowView(viewKey, new NavigationTicket());
			ShowView(ViewKeys.SystemSettingsDoorAutomationUserSettingsBoundary, new NavigationTicket());
		}

		private void NavigateBackFromDefaultSettings(bool confirm)
		{
			// With user settings, leaving the defaults page goes back to the user page and stays
			// inside the door's settings; without them it leaves the settings entirely.
			if (_areUserSettingsAvailable)
			{
				SwitchToUserSettings();
			}
			else
			{
				NavigateBackFromSettings(confirm);
			}
		}

		private void NavigateBackFromUserSettings(bool confirm)
		{
			NavigateBackFromSettings(confirm);
		}

		private void NavigateBackFromSettings(bool confirm)
		{
			// Any unsaved change in the configuration is raised to HasChanges on this page, so the
			// top-level apply or discard sees it after the sub-page closes.
			if (_doorAutomationConfiguration.AreAnySettingsChanged)
			{
				HasChanges = true;
			}

			// The linear layout returns to the doors list after clearing the current door type;
			// the radial layout has no list, so it leaves through the top-level back or confirm.
			if (_areLinearDoorsAvailable)
			{
				_captureDoorApertureGuiService.RemoveCurrentDoorSettingsType();
				SwitchToDoorsList();
			}
			else
			{
				TriggerTopLevelBackNavigation(confirm);
			}
		}

		private void TriggerTopLevelBackNavigation(bool confirm)
		{
			// confirm selects the base ConfirmCommand; otherwise the base BackCommand runs.
			if (confirm)
			{
				ConfirmCommand.Execute(null);
			}
			else
			{
				BackCommand.Execute(null);
			}
		}

		protected override void HandleShowSystemDefaultsCommand()
		{
		}

		private void HandleShowSettingsLeftCommand()
		{
			// Titles are set before drilling down so the new views bind to the chosen door's
			// titles; for example, with inner doors this opens InnerDoor, otherwise LeftDoor.
			SubPageTitle = _subPageTitleLeft;
			SystemDefaultsTitle = _systemDefaultsTitleLeft;

			var settingsType = _areInnerDoorsAvailable ? AutomaticDoorSettingsType.InnerDoor : AutomaticDoorSettingsType.LeftDoor;
			DrillDownToSettings(settingsType);
		}

		private void HandleShowSettingsRightCommand()
		{
			SubPageTitle = _subPageTitleRight;
			SystemDefaultsTitle = _systemDefaultsTitleRight;

			// With inner doors, the right button opens OuterDoor; otherwise it opens RightDoor.
			var settingsType = _areInnerDoorsAvailable ? AutomaticDoorSettingsType.OuterDoor : AutomaticDoorSettingsType.RightDoor;
			DrillDownToSettings(settingsType);
		}

		private void HandleShowSettingsTopCommand()
		{
			SubPageTitle = _subPageTitleTop;
			SystemDefaultsTitle = _systemDefaultsTitleTop;

			var settingsType = AutomaticDoorSettingsType.TopDoor;
			DrillDownToSettings(settingsType);
		}

		private void HandleSubPageBackCommand()
		{
			// If either child has changes, the page only navigates after the dialog returns
			// DestructiveAccept; both children are reloaded first. Any other answer keeps the user
			// on the page.
			if (UserSettingsViewModel.HasChanges || DefaultSettingsViewModel.HasChanges)
			{
				// ask for discarding changes
				GlobalDialogs.AskDiscardChanges(workaction =>
				{
					if (workaction == Workaction.DestructiveAccept)
					{
						UserSettingsViewModel.OnReload();
						DefaultSettingsViewModel.OnReload();
						NavigateBackFromUserSettings(false);
					}
				});
			}
			else
			{
				NavigateBackFromUserSettings(false);
			}
		}

		private void HandleSubPageConfirmCommand()
		{
			// Both children apply their changes before navigating back with confirm set, which in
			// the radial layout runs the top-level ConfirmCommand.
			UserSettingsViewModel.OnApplyChanges();
			DefaultSettingsViewModel.OnApplyChanges();

			NavigateBackFromUserSettings(true);
		}

		protected override void HandleSystemDefaultsBackCommand()
		{
			// With user settings, going back from defaults just returns to the user page with no
			// prompt; pending default changes are then handled by the user page's back or confirm.
			if (_areUserSettingsAvailable)
			{
				NavigateBackFromDefaultSettings(false);
			}
			else
			{
				// Without user settings, the defaults page is the last sub-page, so it asks before
				// dropping changes, like the user page back.
				if (DefaultSettingsViewModel.HasChanges)
				{
					// ask for discarding changes
					GlobalDialogs.AskDiscardChanges(workaction =>
					{
						if (workaction == Workaction.DestructiveAccept)
						{
							DefaultSettingsViewModel.OnReload();
							NavigateBackFromDefaultSettings(false);
						}
					});
				}
				else
				{
					NavigateBackFromDefaultSettings(false);
				}
			}
		}

		protected override void HandleSystemDefaultsConfirmCommand()
		{
			// With user settings, default changes are applied later by the user page's confirm;
			// otherwise they are applied here because no later step exists.
			if (_areUserSettingsAvailable)
			{
				NavigateBackFromDefaultSettings(true);
			}
			else
			{
				DefaultSettingsViewModel.OnApplyChanges();
				NavigateBackFromDefaultSettings(true);
			}
		}

		protected override void ReleaseResources()
		{
			// Setting the children to null runs their setters, which detach them from this view
			// model before the references are dropped.
			UserSettingsViewModel = null;
			DefaultSettingsViewModel = null;
			_doorAutomationConfiguration = null;
			_selectionService = null;
			_captureDoorApertureGuiService = null;
		}
	}
}
