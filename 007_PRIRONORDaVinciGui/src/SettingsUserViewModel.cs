using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;

using PRIRONOR.Spectra.BaseFramework.Transactions;

using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;

using PRIRONOR.Spectra.GuiFramework.Navigation;


namespace PRIRONOR.DaVinci.Gui
{
  ///<summary>
  ///Definition of the SettingsUserViewModel-class
  ///</summary>
  public class SettingsUserViewModel : NestedSettingsViewModelBase
  {
    /// <summary>
    /// Defines the maximum number of characters per name
    /// </summary>
    private const int MaxTextLength = 22;

    /// <summary>
    /// Defines the type descriptor for this class
    /// </summary>
    private static readonly ITypeDescriptor<SettingsUserViewModel> TypeDescriptor;

    /// <summary>
    /// Identifies the dispatcher for this instance
    /// </summary>
    private readonly Dispatcher _dispatcher;

    /// <summary>
    /// Defines whether the style is in a pressed-state
    /// </summary>
    private bool _isPressed;

    /// <summary>
    /// Defines whether the style is checked
    /// </summary>
    private bool _isChecked;

    /// <summary>
    /// User Id of the User
    /// </summary>
    private string _userId;

    /// <summary>
    /// First name of the User
    /// </summary>
    private string _firstName;

    /// <summary>
    /// Last name of the user
    /// </summary>
    private string _lastName;

    /// <summary>
    /// Language setting for the User, short 3-character code
    /// </summary>
    private string _language;

    /// <summary>
    /// Determines if the user is active
    /// </summary>
    private bool _isActive;

    /// <summary>
    /// Determines whether the resources of this instance have been released
    /// </summary>
    private volatile bool _disposed;

    /// <summary>
    /// The password of the user. If null, the password is unchanged
    /// </summary>
    private string _password;

    /// <summary>
    /// Initializes the class
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static SettingsUserViewModel()
    {
      // Each mapping binds a property name to its getter and setter on the shared descriptor.
      // GroupAssignments gets no setter, so it is read-only through the descriptor.
      TypeDescriptor = GetTypeDescriptor<SettingsUserViewModel>();
      TypeDescriptor.MapProperty("GroupAssignments", vm => vm.GroupAssignments);
      TypeDescriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
      TypeDescriptor.MapProperty("IsChecked", vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
      TypeDescriptor.MapProperty("UserId", vm => vm.UserId, (vm, value) => vm.UserId = value);
      TypeDescriptor.MapProperty("FirstName", vm => vm.FirstName, (vm, value) => vm.FirstName = value);
      TypeDescriptor.MapProperty("LastName", vm => vm.LastName, (vm, value) => vm.LastName = value);
      TypeDescriptor.MapProperty("Language", vm => vm.Language, (vm, value) => vm.Language = value);
      TypeDescriptor.MapProperty("IsActive", vm => vm.IsActive, (vm, value) => vm.IsActive = value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SettingsUserViewModel" /> class.
    /// </summary>
    /// <param name="user">The User.</param>
    /// <param name="navigationRoot">The navigation root.</param>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public SettingsUserViewModel(IUser user, INavigationRoot navigationRoot)
      : base(TypeDescriptor, navigationRoot)
    {
      _dispatcher = Application.Current.Dispatcher;
      User = user;
      GroupAssignments = new ObservableCollection<SettingsGroupAssignmentViewModel>();
      ReloadAll();
      // ReloadAll only writes fields and raises PropertyChanged, not OnSettingChanged. HasChanges
      // is therefore set explicitly, so a new user starts out dirty and can be saved without
      // edits.
      HasChanges = User.IsNew;
    }

    /// <summary>
    /// Gets the User
    /// </summary>
    public IUser User { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether the style is in a pressed-state.
    /// </summary>
    /// <value><c>true</c> if this instance is pressed; otherwise, <c>false</c>.</value>
    public bool IsPressed
    {
      get
      {
        return _isPressed;
      }

      set
      {
        if (_isPressed == value)
        {
          return;
        }

        _isPressed = value;
        OnPropertyChanged("IsPressed");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the style is checked.
    /// </summary>
    /// <value><c>true</c> if this style is checked; otherwise, <c>false</c>.</value>
    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }

      set
      {
        if (_isChecked == value)
        {
          return;
        }

        _isChecked = value;
        OnPropertyChanged("IsChecked");
      }
    }

    /// <summary>
    /// Gets or sets the user ID
    /// </summary>
    /// <value>
    /// The user ID of the user. The value may be <c>null</c>.
    /// </value>
    public String UserId
    {
      get
      {
        return _userId;
      }

      set
      {
        if (_userId == value)
        {
          return;
        }

        // Rejected values are never stored. The dispatcher callback re-raises the change after the
        // current binding update finishes, so the view reads back the old value instead of the
        // text the user typed.
        string errorMessage = UserManagementValidation.ValidateUserName(User, value);

        if (!string.IsNullOrEmpty(errorMessage))
        {
          Application.Current.Dispatcher.BeginInvoke(() =>
          {
            // The callback may run after disposal, so it raises nothing once the instance is
            // disposed.
            if (IsDisposed == false)
            {
              OnPropertyChanged("UserId");
            }
          });

          return;
        }

        _userId = value;
        OnSettingChanged("UserId");
      }
    }

    /// <summary>
    /// Gets or sets the last name of the user
    /// </summary>
    /// <value>
    /// The last name of the user. The value may be <c>null</c>.
    /// </value>
    public String LastName
    {
      get
      {
        return _lastName;
      }

      set
      {
        // This length check runs before the equality check. A null or unchanged value therefore
        // still goes through validation first.
        string errorMessage = ValidationHelper.ValidateTextLength(value, MaxTextLength);

        if (!string.IsNullOrEmpty(errorMessage))
        {
          Application.Current.Dispatcher.BeginInvoke(() =>
          {
            if (IsDisposed == false)
            {
              OnPropertyChanged("LastName");
            }
          });

          return;
        }

        if (_lastName == value)
        {
          return;
        }

        _lastName = value;
        OnSettingChanged("LastName");
      }
    }

    /// <summary>
    /// Gets or sets the first name of the user
    /// </summary>
    /// <value>
    /// The first name of the user. The value may be <c>null</c>.
    /// </value>
    public string FirstName
    {
      get
      {
        return _firstName;
      }

      set
      {
        string errorMessage = ValidationHelper.ValidateTextLength(value, MaxTextLength);

        if (!string.IsNullOrEmpty(errorMessage))
        {
          Application.Current.Dispatcher.BeginInvoke(() =>
          {
            if (IsDisposed == false)
            {
              OnPropertyChanged("FirstName");
            }
          });

          return;
        }

        if (_firstName == value)
        {
          return;
        }

        _firstName = value;
        OnSettingChanged("FirstName");
      }
    }

    /// <summary>
    /// Gets or sets the user default language
    /// </summary>
    /// <value>
    /// The default language id.
    /// </value>
    public string Language
    {
      get
      {
        return _language;
      }

      set
      {
        if (_language == value)
        {
          return;
        }

        _language = value;
        OnSettingChanged("Language");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is active.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is active; otherwise, <c>false</c>.
    /// </value>
    public bool IsActive
    {
      get
      {
        return _isActive;
      }

      set
      {
        if (_isActive == value)
        {
          return;
        }

        // Deactivation can be refused for this user. The message box explains why, and the posted
        // notification resets the check box to the unchanged _isActive.
        string message = UserManagementValidation.ValidateActive(User, value);

        if (string.IsNullOrEmpty(message))
        {
          _isActive = value;
          OnSettingChanged("IsActive");
        }
        else
        {
          ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
            LocalizationHelper.Translate("{UserManagementDeactivateUserMessageBoxTitle}"),
            MessageBoxIcon.Critical,
            null,
            new[] { Workaction.Close },
            message,
            null);

          _dispatcher.BeginInvoke(() => OnPropertyChanged("IsActive"));
        }
      }
    }

    /// <summary>
    /// Gets an observable collection of available group assignments
    /// </summary>
    public ObservableCollection<SettingsGroupAssignmentViewModel> GroupAssignments { get; private set; }

    /// <summary>
    /// Synchronizes the group assignments with the given user
    /// </summary>
    public void SynchronizeGroupAssignments(bool hasModifyUserManagementPermission)
    {
      IAuthenticationService authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
      // Without the modify permission, only the groups the user already belongs to are listed. The
      // list is sorted by translated name, so the order follows the current UI language.
      IEnumerable<IGroup> groups = hasModifyUserManagementPermission ? authenticationService.Groups : authenticationService.Groups.Where(g => User.Groups.Contains(g));
      groups = groups.OrderBy(group => LocalizationHelper.Translate(group.Name));

      // Existing view models are kept when their Group is the same reference. New groups get a
      // child view model, and groups no longer present are removed from the children.
      GroupAssignments.SynchronizeFrom(
        groups,
        (group, vm) => group == vm.Group,
        g => OnGroupAssignmentCreate(g, User),
        OnGroupAssignmentDelete);
    }

    /// <summary>
    /// Called when a new group assignment was created
    /// </summary>
    /// <param name="group">The group.</param>
    /// <param name="user">The user</param>
    /// <returns>The created instance</returns>
    private SettingsGroupAssignmentViewModel OnGroupAssignmentCreate(IGroup group, IUser user)
    {
      var groupAssignmentViewModel = new SettingsGroupAssignmentViewModel(group, user, ChildViewModels, NavigationRoot);

      AddChildViewModel(groupAssignmentViewModel);
      return groupAssignmentViewModel;
    }

    /// <summary>
    /// Called when a group assignment is to be deleted
    /// </summary>
    /// <param name="groupAssignmentViewModel">The group assignment view model.</param>
    private void OnGroupAssignmentDelete(SettingsGroupAssignmentViewModel groupAssignmentViewModel)
    {
      RemoveChildViewModel(groupAssignmentViewModel);
    }

    /// <summary>
    /// Reloads all fields from the User
    /// </summary>
    private void ReloadAll()
    {
      // ReloadAll always runs on the dispatcher thread. When it is called from another thread it
      // posts itself to the dispatcher and returns, so in that case the fields are not loaded yet
      // when the call returns.
      if (_dispatcher.CheckAccess())
      {
        if (User == null)
        {
          return;
        }

        _firstName = User.FirstName;
        _lastName = User.LastName;
        // The displayed ID is the translated form of User.Name. A new user gets its Name back from
        // UserId in ApplyChanges.
        _userId = LocalizationHelper.Translate(User.Name);
        _isActive = User.IsActive;
        _password = null;

        // When the user has no Settings, _language keeps its previous value, which is null on
        // first load.
        if (User.Settings != null)
        {
          _language = ValueTranslator.TranslateLanguage(User.Settings.Language);
        }

        // Passing null raises change notification for every property at once. This refreshes all
        // bindings after the backing fields were written directly, bypassing validation and the
        // setters.
        OnPropertyChanged(null);
        return;
      }

      // This is the off-thread path. The reload runs later on the dispatcher and re-checks User
      // there, which may be null by then after a dispose.
      _dispatcher.BeginInvoke(ReloadAll);
    }

    /// <summary>
    /// Applies the changes that were made to this instance
    /// </summary>
    protected override void ApplyChanges()
    {
      // The login name is written only for new users. Renaming an existing user through UserId is
      // not persisted.
      if (User.IsNew)
      {
        User.Name = UserId;
      }

      User.LastName = LastName;
      User.FirstName = FirstName;
      User.IsActive = IsActive;

      Language userSettingsLanguageId;
      bool userSettingsLanguageHasChanged = false;
      // If Language is not a key in the available languages, TryGetValue leaves the default
      // Language value, and that default is what gets stored. A null Language would make
      // TryGetValue throw.
      if (User.Settings != null && Language != null)
      {
        SystemSettingsRegionHelper.GetAvailableLanguages().TryGetValue(Language, out userSettingsLanguageId);
        // The change is computed before Settings.Language is overwritten on the next line. It only
        // matters when the edited user is the current GUI user.
        userSettingsLanguageHasChanged = User == ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser && userSettingsLanguageId != User.Settings.Language;
        User.Settings.Language = userSettingsLanguageId;
      }
      
      // Take all selected group assignments from current user selection
      foreach (SettingsGroupAssignmentViewModel groupAssignmentViewModel in GroupAssignments.Where(vm => vm.IsSelected))
      {
        // Groups are added before the first save, while removals wait until after it.
        User.AddGroup(groupAssignmentViewModel.Group);
      }

      HandlePossiblePasswordChanges();

      var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();

      //save new User to be able to link Groups afterwards
      authenticationService.AddOrUpdateUser(User);

      //Remove all deselected Groups now; can't be done directly while iterating
      foreach (SettingsGroupAssignmentViewModel groupAssignmentViewModel in GroupAssignments.Where(vm => vm.IsSelected == false))
      {
        User.RemoveGroup(groupAssignmentViewModel.Group);
      }

      // Save user
      authenticationService.AddOrUpdateUser(User);


      // Cached views are rebuilt only after both saves, so they are created with the user's new
      // language.
      if (userSettingsLanguageHasChanged)
      {
        Application.Current.RecreateAllCachedViews(User, true);
      }
    }

    /// <summary>
    /// Set the password of the user
    /// </summary>
    /// <param name="password">The password or null if the password is unchanged</param>
    public void SetPassword(string password)
    {
      // A null password means unchanged, yet HasChanges is still set to true.
      _password = password;
      HasChanges = true;
    }

    /// <summary>
    /// If a password has been changed, assign it to the user wrapper
    /// </summary>
    private void HandlePossiblePasswordChanges()
    {
      if (_password != null)
      {
        
        // The audit entry and the password change share one lock transaction scope. If SetPassword
        // throws, Complete is not reached, so neither is committed.
        using (ITransactionScope transactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
        {
          // The audit entry records only the user's name, never the password.
          AuditTrailEntry passwordChangedEntry = new AuditTrailEntry("{UserAuditTrailActionPasswordChanged}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Update, "{UserAuditTrailObjectName}", User.Name);
          ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(passwordChangedEntry);
          
          ServiceLocator.Default.GetInstance<IAuthenticationService>().SetPassword(User, _password);
          
          transactionScope.Complete();
        }
      }
    }

    /// <summary>
    /// Reloads all fields from the User
    /// </summary>
    protected override void Reload()
    {
      ReloadAll();
    }

    /// <summary>
    /// Called when this instance is dispoed
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> Release managed and unmanaged ressources, else just release unmanaged ressources</param>
    protected override void Dispose(bool disposing)
    {
      // Managed cleanup runs at most once. The volatile flag lets dispatcher callbacks queued
      // earlier see the disposed state.
      if (disposing && !_disposed)
      {
        ReleaseResources();
        _disposed = true;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Releases the resources.
    /// </summary>
    private void ReleaseResources()
    {
      // The loop iterates over a copy because it removes items from GroupAssignments while
      // looping.
      foreach (SettingsGroupAssignmentViewModel groupAssignmentViewModel in GroupAssignments.ToList())
      {
        OnGroupAssignmentDelete(groupAssignmentViewModel);
        GroupAssignments.Remove(groupAssignmentViewModel);
        groupAssignmentViewModel.Dispose();
      }

      // User is cleared last. A ReloadAll still queued on the dispatcher then sees null and
      // returns without loading anything.
      User = null;
    }
  }
}
