/*
 * Backs the user management screen that lists users and shows one user's details for editing. With
 * the ModifyUserManagement permission, the full user list is built from the authentication
 * service. Checking a user in the list opens that user's detail views. Without the permission,
 * only the logged-in user's details are shown. The Confirm, Back and Delete commands end by
 * clearing the selection and returning to the list, or, without the permission, by cancelling the
 * settings operation. _selectedUser, _isNewUser and the cached permission flag are the state that
 * all the handlers share.
 */
namespace PRIRONOR.DaVinci.Gui
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;

	using PRIRONOR.DaVinci.Base;
	using PRIRONOR.DaVinci.Base.Collections;
	using PRIRONOR.DaVinci.Base.Ioc;
	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.DaVinci.BusinessLogic.Application;
	using PRIRONOR.DaVinci.BusinessLogic.Helpers;
	using PRIRONOR.DaVinci.BusinessLogic.Printing;
	using PRIRONOR.DaVinci.BusinessLogic.Settings;
	using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
	using PRIRONOR.DaVinci.BusinessLogic.Utilities;
	using PRIRONOR.DaVinci.Gui.Navigation;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
	using PRIRONOR.Spectra.GuiFramework.Navigation;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
	using PRIRONOR.Spectra.XamlBridge.Framework.Input;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
	using PRIRONOR.Spectra.XamlBridge.Framework.View;

	using ObservableCollection = PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<SettingsUserViewModel>;

	public class UserManagementUsersListViewModel : UserManagementContextViewModelBase
	{
		#region Fields

		/// <summary>
		/// Built once in the static constructor and handed to the base class by every instance, so
		/// the bindable properties are registered only once per type.
		/// </summary>
		private static readonly ITypeDescriptor<UserManagementUsersListViewModel> TypeDescriptor;

		private readonly IKeyboardService _keyboardService;

		/// <summary>
		/// Copied from User.IsNew in ShowUserDetails; it decides whether discarding edits detaches
		/// the user or reloads it.
		/// </summary>
		private bool _isNewUser;
		private SettingsUserViewModel _selectedUser;
		/// <summary>
		/// Cached from the permission service when the context is entered and again on every
		/// navigation back to the list.
		/// </summary>
		private bool _hasModifyUserManagementPermission;

		#endregion

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static UserManagementUsersListViewModel()
		{
			// Bindable properties
			TypeDescriptor = GetTypeDescriptor<UserManagementUsersListViewModel>();
			MapSettingsProperties(TypeDescriptor);
			// IsPasswordEmpty is not registered here.
			TypeDescriptor.MapProperty(x => x.IsNewUser);
			TypeDescriptor.MapProperty(x => x.Users);
			TypeDescriptor.MapProperty(x => x.SelectedUser);
			TypeDescriptor.MapProperty(x => x.HasModifyUserManagementPermission);
			TypeDescriptor.MapProperty(x => x.AddText);
			TypeDescriptor.MapProperty(x => x.IsNewUserOrHasNoPermission);
			TypeDescriptor.MapProperty(x => x.IsAnyGroupAssigned);

			// Commands
			TypeDescriptor.MapProperty(x => x.AddCommand);
			TypeDescriptor.MapProperty(x => x.DeleteCommand);
			TypeDescriptor.MapProperty(x => x.UserConfirmCommand);
			TypeDescriptor.MapProperty(x => x.UserBackCommand);
			TypeDescriptor.MapProperty(x => x.UserLanguageCommand);
			TypeDescriptor.MapProperty(x => x.GroupAssignmentsCommand);
			TypeDescriptor.MapProperty(x => x.ChangePasswordCommand);
			TypeDescriptor.MapProperty(x => x.GroupAssignmentsBackCommand);
			TypeDescriptor.MapProperty(x => x.GroupAssignmentsConfirmCommand);
			TypeDescriptor.MapProperty(x => x.UserIdKeyboardOnShowCommand);
			TypeDescriptor.MapProperty(x => x.UserIdKeyboardHiddenCommand);
		}

		#region Constructor & Destructor

		public UserManagementUsersListViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, IKeyboardService keyboardService)
			: base(TypeDescriptor, context, navigationRoot, transactionService)
		{
			_keyboardService = keyboardService;
			// Created before the commands so that the list exists before any handler runs.
			Users = new ObservableCollection();

			AddCommand = new RelayCommand(HandleAddCommand);
			DeleteCommand = new RelayCommand(HandleDeleteCommand);
			UserBackCommand = new RelayCommand(HandleUserBackCommand);
			UserConfirmCommand = new RelayCommand(HandleUserConfirmCommand);
			UserLanguageCommand = new RelayCommand(HandleUserLanguageCommand);
			GroupAssignmentsCommand = new RelayCommand(HandleGroupAssignmentsCommand);
			ChangePasswordCommand = new RelayCommand(HandleChangePasswordCommand);
#pragma warning disable A119
			GroupAssignmentsBackCommand = new RelayCommand(HandleGroupAssignmentsBackCommand);
			GroupAssignmentsConfirmCommand = new RelayCommand(HandleGroupAssignmentsConfirmCommand);
#pragma warning restore A119
			UserIdKeyboardOnShowCommand = new RelayCommand(HandleUserIdKeyboardOnShowCommand);
			UserIdKeyboardHiddenCommand = new RelayCommand(HandleUserIdKeyboardHiddenCommand);

			// Reads SelectedUser.User when it validates, so it only works while a user is
			// selected. The two name fields below allow at most 22 characters.
			RegisterValidator("UserIdTextBox", (text, intermediate) => GuiValidationHelper.ValidateUserName(SelectedUser.User, text, intermediate));
			RegisterValidator("LastNameTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, 22, intermediate));
			RegisterValidator("FirstNameTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, 22, intermediate));
		}

		#endregion

		#region Commands

		public ICommand AddCommand { get; private set; }

		public ICommand DeleteCommand { get; private set; }

		public ICommand UserBackCommand { get; private set; }

		public ICommand UserConfirmCommand { get; private set; }

		public ICommand UserLanguageCommand { get; private set; }

		public ICommand GroupAssignmentsCommand { get; private set; }

		public ICommand ChangePasswordCommand { get; private set; }

		public ICommand GroupAssignmentsBackCommand { get; private set; }

		public ICommand UserIdKeyboardOnShowCommand { get; private set; }

		public ICommand UserIdKeyboardHiddenCommand { get; private set; }

		public ICommand GroupAssignmentsConfirmCommand { get; private set; }

		#endregion

		#region Bindable properties

		public ObservableCollection Users { get; private set; }

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
		public string AddText
		{
			get { return LocalizationHelper.Translate("{UserManagementGeneralViewNewUserWorkAction}"); }
		}

		public bool IsNewUser
		{
			get
			{
				return _isNewUser;
			}

			set
			{
				if (_isNewUser != value)
				{
					_isNewUser = value;
					OnPropertyChanged("IsNewUser");
					// The combined property depends on this value, so both setters raise its
					// change notification as well.
					OnPropertyChanged("IsNewUserOrHasNoPermission"); 
				}
			}
		}

		public bool IsPasswordEmpty
		{
			get
			{
				// Asks the service each time it is read whether an empty string is accepted as the
				// selected user's password. It needs a non-null SelectedUser.
				var authService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
				return authService.ValidatePassword(SelectedUser.User, string.Empty);
			}
		}

		public bool HasModifyUserManagementPermission
		{
			get
			{
				return _hasModifyUserManagementPermission;
			}

			set
			{
				if (_hasModifyUserManagementPermission != value)
				{
					_hasModifyUserManagementPermission = value;
					OnPropertyChanged("HasModifyUserManagementPermission"); 
					OnPropertyChanged("IsNewUserOrHasNoPermission"); 
				}
			}
		}

		public bool IsNewUserOrHasNoPermission
		{
			// For example, an existing user viewed by someone with the permission gives false. A
			// new user, or a viewer without the permission, gives true.
			get { return IsNewUser || !HasModifyUserManagementPermission; }
		}

		/// <summary>
		/// Gets or sets the selected user.
		/// </summary>
		public SettingsUserViewModel SelectedUser
		{
			get
			{
				return _selectedUser;
			}

			set
			{
				// Setting null when nothing is selected returns here, so the dereference below
				// only happens when a user is already selected.
				if (_selectedUser == value)
				{
					return;
				}

				// Clearing the selection unchecks the previously selected user while _selectedUser
				// still refers to it, so the IsChecked handler sees that user as the current
				// selection.
				if (value == null)
				{
					// This triggers a synchronization of IsChecked value of SettingsUserViewModel
					_selectedUser.IsChecked = false;
				}

				_selectedUser = value;
				OnPropertyChanged("SelectedUser");
			}
		}

		public bool IsAnyGroupAssigned
		{
			get
			{
				// Has no setter notification of its own; ShowUserDetails raises its change
				// explicitly.
				return SelectedUser != null && SelectedUser.GroupAssignments.Count > 0;
			}
		}

		private bool HasGroupAssignmentsChanges
		{
			get
			{
				return SelectedUser != null && SelectedUser.GroupAssignments.Any(ga => ga.HasChanges);
			}
		}

		private bool HasUserChanges
		{
			get
			{
				// True when either the user's own fields or any of its group assignments carry
				// unsaved changes.
				return SelectedUser != null && (SelectedUser.HasChanges || HasGroupAssignmentsChanges);
			}
		}

		#endregion

		#region Lifecycle handling

		public override void OnEnterContext(NavigationTicket navigationTicket)
		{
			base.OnEnterContext(navigationTicket);

			ReloadProperties();

			// Must be read before SynchronizeUsers, which does nothing while this flag is false.
			HasModifyUserManagementPermission = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ModifyUserManagement);

			SynchronizeUsers();

			if (HasModifyUserManagementPermission)
			{
				ShowView(ViewKeys.UserManagementUsersListContent, navigationTicket);
				ShowView(ViewKeys.UserManagementUsersListBoundary, new NavigationTicket());
			}
			else
			{
				// Only logged in user is shown
				ShowUserDetails(OnUserCreate(ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser));
			}
		}
		
		/// <summary>
		/// Reloads individually modifiable properties e.g. after change of language having altered display texts
		/// </summary>
		private void ReloadProperties()
		{
			// Joins the two translated texts as "{host title} - {users section}". It is re-run
			// after a language change so the title follows the new language.
			Title = StringHelper.Format(
				"{0} - {1}",
				LocalizationHelper.Translate("{UserManagementHostViewTitle}"),
				LocalizationHelper.Translate("{UserManagementHostViewContentNavigationUsers}"));
		}

		#endregion

		#region Command action handling

		private void HandleAddCommand()
		{
			// Set before the new user is shown, so the screen counts as modified even before any
			// field is edited.
			HasChanges = true;

			ShowUserDetails(OnUserCreate(CreateUser()));
		}

		/// <summary>
		/// Creates a new IUser instance which is added to the list of users and to the server
		/// </summary>
		private static IUser CreateUser()
		{
			// Starts numbering at 1 and increments until no existing user has the formatted name,
			// ignoring case. For example, if the names for 1 and 2 already exist, the user is
			// created with the name for 3. Each pass re-reads the service's user list.
			var count = 1;
			var ci = ServiceLocator.Default.GetInstance<ILocalization>().Culture;
			var userName = string.Format(ci, LocalizationHelper.Translate("{UserManagementNewUserId}"), count);

			// modify 'userName' if another user exists with the same name as 'userName'
			while (ServiceLocator.Default.GetInstance<IAuthenticationService>().Users.FirstOrDefault(u => u.Name.Equals(userName, StringComparison.OrdinalIgnoreCase)) != null)
			{
				count++;
				userName = string.Format(ci, LocalizationHelper.Translate("{UserManagementNewUserId}"), count);
			}

			return ServiceLocator.Default.GetInstance<IAuthenticationService>().CreateUser(userName);
		}

		private void HandleDeleteCommand()
		{
			// An empty result means deletion is allowed; any other text is shown as the failure
			// message.
			var validationResult = UserManagementValidation.ValidateDeleteUser(SelectedUser.User);

			if (string.IsNullOrEmpty(validationResult))
			{
				// Pending edits are reverted before the confirmation dialog appears, so they are
				// dropped even if the user cancels. A new user is also detached through
				// OnUserDelete.
				DiscardChanges();
				this.ShowSmallMessageBoxStandalone(
					LocalizationHelper.Translate("{UserManagementUserDeleteUserMessageBoxTitle}"),
					"delete_titlebar_re",
					Workaction.Accept,
					Workaction.Cancel,
					new List<TextArea>
					{
						new TextArea(new TextElement(LocalizationHelper.Translate("{UserManagementUserDeleteUserMessageBoxMessage}"))),
						new TextArea(new TextElement(string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{UserManagementUserDeleteUserMessageBoxMessageUser}"), SelectedUser.UserId)))
					},
					workaction =>
					{
						// Cancelling leaves the user's details on screen.
						if (workaction != Workaction.Accept)
						{
							return;
						}

						try
						{
							var deletionSucceeded = ServiceLocator.Default.GetInstance<IAuthenticationService>().DeleteUser(SelectedUser.User);

							// The list is rebuilt only when the service reports success.
							// Navigation back happens in either case.
							if (deletionSucceeded)
							{
								SynchronizeUsers();
							}
						}
						catch (Exception)
						{
							// Revert changes
							SelectedUser.OnReload();

							// After reloading the user's original values, the exception
							// propagates, and the navigation back below is skipped.
							throw;
						}

						UserNavigateBack();
					});
			}
			else
			{
				this.ShowExtraSmallMessageBoxStandalone(
					LocalizationHelper.Translate("{UserManagementDeleteUserFailureMessageBoxTitle}"),
					MessageBoxIcon.Critical,
					null,
					new[] { Workaction.Close },
					validationResult,
					null);
			}
		}

		private void HandleUserBackCommand()
		{
			if (HasUserChanges)
			{
				GlobalDialogs.AskDiscardChanges(workaction =>
				{
					// Only the destructive choice discards; any other answer keeps the user open
					// with its edits.
					if (workaction != Workaction.DestructiveAccept)
					{
						return;
					}

					DiscardUserChanges();
					UserNavigateBack();
				});
			}
			else
			{
				UserNavigateBack();
			}
		}

		private void DiscardUserChanges()
		{
			if (SelectedUser == null)
			{
				return;
			}

			// A new user is detached from this view model instead of reloaded.
			if (IsNewUser)
			{
				OnUserDelete(SelectedUser);
			}
			else
			{
				SelectedUser.OnReload();
			}
		}

		private void UserNavigateBack()
		{
			// Re-read on every return, because the shown user may be the logged-in one whose
			// rights were just edited.
			HasModifyUserManagementPermission = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ModifyUserManagement);

			if (!HasModifyUserManagementPermission)
			{
				// If the logged in user has no change permission, there are no other users to choose from
				ServiceLocator.Default.GetInstance<IUserManagementGuiService>().RequestCancelShowSettingsOperation(false);
				return;
			}

			HasChanges = false;
			// Clearing the selection also unchecks the user in the list; see the SelectedUser
			// setter.
			SelectedUser = null;
			ShowView(ViewKeys.UserManagementUsersListContent, new NavigationTicket());
			ShowView(ViewKeys.UserManagementUsersListBoundary, new NavigationTicket());
		}

		private void HandleGroupAssignmentsBackCommand()
		{
			AssignedGroupsNavigateBack();
		}

		private void AssignedGroupsNavigateBack()
		{
			ShowView(ViewKeys.UserManagementUserContent, new NavigationTicket());
			ShowView(ViewKeys.UserManagementUserBoundary, new NavigationTicket());
		}

		private void HandleUserConfirmCommand()
		{
			if (HasUserChanges)
			{
				var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
				// ApplyUserChanges runs under the busy indicator, which appears only after an
				// initial delay.
				busyIndicatorService.ShowDuringActionWithInitialDelay(ApplyUserChanges);
			}
			else
			{
				UserNavigateBack();
			}
		}

		private void ApplyUserChanges()
		{
			var loggedInUser = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;

			// Captured before applying, because afterwards the stored setting may already match.
			// True only when the logged-in user's own language differs from the stored one.
			var valueHasChanged = SelectedUser.User == loggedInUser &&
			                      !SelectedUser.Language.Equals(
				                      ValueTranslator.TranslationKeyLanguage(loggedInUser.Settings.Language));

			try
			{
				SelectedUser.OnApplyChanges();
			}
			catch (Exception)
			{
				// A failed apply reverts the edits. A new user is also taken off the detail view,
				// and then the exception propagates.
				DiscardUserChanges();

				if (IsNewUser)
				{
					UserNavigateBack();
				}

				throw;
			}

			// A new user must appear in the list, and a language change of the logged-in user
			// changes the translated title and the translated user names used for sorting.
			if (IsNewUser || valueHasChanged)
			{
				ReloadProperties();
				SynchronizeUsers();
			}

			UserNavigateBack();
		}

		private void HandleUserLanguageCommand()
		{
			var availableLanguages = new List<string>(SystemSettingsRegionHelper.GetAvailableLanguages().Keys);
			// With a Japanese or Chinese keyboard layout configured, that language is removed from
			// the choices.
			if (string.Equals(SystemSettings.Balance.KeyboardLayout, _keyboardService.GetJapaneseKeyboardIdentifier()))
			{
				availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Japanese));
			}
			else if (string.Equals(SystemSettings.Balance.KeyboardLayout, _keyboardService.GetChineseKeyboardIdentifier()))
			{
				availableLanguages.Remove(ValueTranslator.TranslateLanguage(Language.Chinese));
			}

			this.ShowSelection(
				LocalizationHelper.Translate("{UserManagementUserLanguage}"),
				availableLanguages,
				SelectedUser.Language,
				(s, isInputAccepted) =>
				{
					// An empty or unchanged choice leaves the user untouched, so no change is
					// recorded.
					if (string.IsNullOrEmpty(s) || SelectedUser.Language == s)
					{
						return;
					}

					SelectedUser.Language = s;
				});
		}

		private void HandleGroupAssignmentsConfirmCommand()
		{
			AssignedGroupsNavigateBack();
		}

		private void HandleGroupAssignmentsCommand()
		{
			// Refreshes the assignments before the groups view opens; the permission flag is
			// passed on to it.
			SelectedUser.SynchronizeGroupAssignments(HasModifyUserManagementPermission);
			ShowView(ViewKeys.UserManagementUserAssignedGroupsContent, new NavigationTicket(animationName: "SlideInRight", trigger: NavigationTriggerStrategy.Sequential));
			ShowView(ViewKeys.UserManagementUserAssignedGroupsBoundary, new NavigationTicket());
		}

		private void HandleChangePasswordCommand()
		{
			var title = CreateTitle();
			var verifyOldPassword = CreateOldPasswordVerificationCallback();
			var workAction = CreateWorkAction();

			this.ShowPasswordChange(title, verifyOldPassword, workAction);
		}

		private string CreateTitle()
		{
			// The dialog is titled "set password" when no old password is asked for, otherwise
			// "change password".
			if(OldPasswordVerificationIsNotNecessary())
			{
				return LocalizationHelper.Translate("{UserManagementUserSetPasswordTitle}");
			}

			return LocalizationHelper.Translate("{UserManagementUserChangePasswordTitle}");
		}

		private PasswordVerification CreateOldPasswordVerificationCallback()
		{
			// Stays null when the old password need not be verified; ShowPasswordChange receives
			// the null in that case.
			PasswordVerification verifyOldPassword = null;

			if(!OldPasswordVerificationIsNotNecessary())
			{
				var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
				verifyOldPassword = pwd =>
				{
					// Reads SelectedUser when the dialog calls the callback, not when the callback
					// is created.
					return new PasswordVerificationResult(authenticationService.ValidatePassword(SelectedUser.User, pwd));
				};
			}
			return verifyOldPassword;
		}

		private Action<Workaction, string> CreateWorkAction()
		{
			return (action, pwd) =>
			{
				// Any work action other than Accept leaves the password unchanged.
				if(action == Workaction.Accept)
				{
					SelectedUser.SetPassword(pwd);
				}
			};
		}

		private bool OldPasswordVerificationIsNotNecessary()
		{
			var loggedInUser = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
			// No check is needed for a new user or an empty password. It is also skipped when a
			// logged-in user who may modify user management edits someone else.
			return IsNewUser || IsPasswordEmpty || (loggedInUser.IsOperationAllowed(Operation.ModifyUserManagement) && loggedInUser != SelectedUser.User);
		}

		private void HandleUserIdKeyboardOnShowCommand()
		{
			// The English keyboard is active while the user id is typed; hiding the keyboard
			// restores the configured layout.
			_keyboardService.SetActiveKeyboardToEnglish();
		}

		private void HandleUserIdKeyboardHiddenCommand()
		{
			_keyboardService.SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
		}

		#endregion

		#region Creation and Disposal of users.

		private void SynchronizeUsers()
		{
			if (!HasModifyUserManagementPermission)
			{
				return;
			}

			var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
			var users = authenticationService.Users;
			// OrderBy is deferred, so the sort by translated name runs when SynchronizeFrom
			// enumerates the users.
			users = users.OrderBy(user => LocalizationHelper.Translate(user.Name));

			// Iterates over a copy because the collection is cleared below. The selected user is
			// detached but not disposed, since its details may still be on screen.
			foreach (var user in Users.ToList())
			{
				OnUserDelete(user);
				if (user != SelectedUser)
				{
					user.Dispose();
				}
			}

			Users.Clear();

			// With the list emptied first, items are matched to users by User reference, and
			// OnUserCreate and OnUserDelete are passed for adding and removing items.
			Users.SynchronizeFrom(users, (u, vm) => u == vm.User, OnUserCreate, OnUserDelete);
		}

		private SettingsUserViewModel OnUserCreate(IUser user)
		{
			// Subscribes to the child's changes and registers it as a child view model;
			// OnUserDelete undoes both steps but does not dispose.
			var userViewModel = new SettingsUserViewModel(user, NavigationRoot);
			userViewModel.PropertyChanged += OnSettingsUserViewModelPropertyChanged;
			AddChildViewModel(userViewModel);

			return userViewModel;
		}

		private void OnUserDelete(SettingsUserViewModel userViewModel)
		{
			userViewModel.PropertyChanged -= OnSettingsUserViewModelPropertyChanged;
			RemoveChildViewModel(userViewModel);
		}

		public override void OnCancelEdit()
		{
			base.OnCancelEdit();

			// Hides the messages of the status bar service registered under the standalone name.
			ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").HideAll();
		}

		/// <summary>
		/// Edits are applied per user in ApplyUserChanges, so nothing is done here.
		/// </summary>
		protected override void ApplyChanges()
		{
		}

		protected override void DiscardChanges()
		{
			DiscardUserChanges();
		}

		protected override void ReleaseResources()
		{
			// The selection is cleared first, so the selected user is unchecked before it is
			// detached and disposed.
			SelectedUser = null;

			foreach (var user in Users.ToList())
			{
				OnUserDelete(user);
				Users.Remove(user);
				user.Dispose();
			}
		}

		private void ShowUserDetails(SettingsUserViewModel userViewModel)
		{
			SelectedUser = userViewModel;
			IsNewUser = userViewModel.User.IsNew;
			OnPropertyChanged("IsAnyGroupAssigned");

			// The slide-in animation is used only when a list exists to slide from; without the
			// permission, the details appear directly.
			var auxField = HasModifyUserManagementPermission ? "SlideInRight" : null;
			ShowView(ViewKeys.UserManagementUserContent, new NavigationTicket(animationName: auxField, trigger: NavigationTriggerStrategy.Sequential));
			ShowView(ViewKeys.UserManagementUserBoundary, new NavigationTicket());
		}

		private void OnSettingsUserViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every property change of a child is re-raised under the same name on this view
			// model, which is how IsAnyGroupAssigned and others refresh.
			OnPropertyChanged(e.PropertyName);

			// Only IsChecked, or an empty name signalling that all properties changed, goes on to
			// affect the selection.
			if (e.PropertyName != "IsChecked" && !string.IsNullOrEmpty(e.PropertyName))
			{
				return;
			}

			// When called from another thread, the same handling is queued on the dispatcher and
			// this call returns.
			if (!Application.Current.Dispatcher.CheckAccess())
			{
				Dispatcher dispatcher = Application.Current.Dispatcher;
				dispatcher.BeginInvoke(new Action(() => OnSettingsUserViewModelPropertyChanged(sender, e)));
				return;
			}

			var userViewModel = sender as SettingsUserViewModel;
			if (userViewModel == null)
			{
				return;
			}

			// Unchecking the current selection clears it; checking any user opens that user's
			// details and makes it the selection.
			if (userViewModel == SelectedUser && !userViewModel.IsChecked)
			{
				SelectedUser = null;
			}
			else if (userViewModel.IsChecked)
			{
				ShowUserDetails(userViewModel);
			}
		}

		#endregion
	}
}
