/*
 * Keeps track of the user shown in the GUI and decides whether an operation is allowed for that
 * user or for any given user. Activate subscribes to the provider's GUI-user change event and
 * applies the current GUI user. UpdateCurrentUser moves the PropertyChanged subscriptions from the
 * old user's data and groups to the new one, then raises CurrentPermissionsChanged. A change to
 * the user's Groups, a change to a group's Permissions, or blocking or unblocking settings also
 * raises that event. The current user, its data and the subscribed groups are shared state guarded
 * by one lock.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
  public class PermissionService : IPermissionService, IAuthorization, IActivatableService, IDisposable
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(PermissionService));
    private readonly object _lock = new object();
    private readonly IAuthenticationService _authenticationService;
    private readonly IAuthenticatedUserProvider _authenticatedUserProvider;
    private readonly ISecuritySettings _securitySettings;
    /// <summary>
    /// The user last applied by UpdateCurrentUser, compared with each incoming user so that a
    /// repeated update does nothing.
    /// </summary>
    private User _currentUser;
    /// <summary>
    /// The entry for the current user in the authentication service's list, or null for no user,
    /// the no-user-management user or a LabX user; its PropertyChanged is subscribed whenever it is
    /// non-null.
    /// </summary>
    private IUser _currentUserData;
    /// <summary>
    /// The exact group instances that were subscribed, kept so they can still be unsubscribed after
    /// the user's Groups collection has changed.
    /// </summary>
    private IGroup[] _registeredGroups;
    private bool _disposed;

    public PermissionService(IAuthenticatedUserProvider authenticatedUserProvider, IAuthenticationService authenticationService, ISecuritySettings securitySettings)
    {
      _authenticationService = ParameterHelper.ThrowIfNull(authenticationService, "authenticationService");
      _authenticatedUserProvider = ParameterHelper.ThrowIfNull(authenticatedUserProvider, "authenticatedUserProvider");
      _securitySettings = ParameterHelper.ThrowIfNull(securitySettings, "securitySettings");
    }

    public void Activate()
    {
      Log.Debug("Activating permission service");

      if (IsDisposed())
      {
        return;
      }

      lock (_lock)
      {
        // The handler takes the same lock, so a change raised on another thread waits until the
        // initial user has been applied.
        _authenticatedUserProvider.GuiUserChanged += AuthenticatedUserProviderOnGuiUserChanged;
        UpdateCurrentUser(_authenticatedUserProvider.GuiUser);
      }
    }

    public void Deactivate()
    {
      Log.Debug("Deactivating permission service");

      if (IsDisposed())
      {
        return;
      }

      ReleaseResources();
    }

    public event EventHandler CurrentPermissionsChanged;

    private void AuthenticatedUserProviderOnGuiUserChanged(object sender, UserChangedEventArgs args)
    {
      UpdateCurrentUser(args.CurrentUser);
    }

    private IUser GetUserData(User user)
    {
      if (user == null || user.IsNoUserManagementUser() || user.IsLabXUser())
      {
        return null;
      }
      // First throws InvalidOperationException when no entry with the same UserId exists.
      return _authenticationService.Users.First(internalUser => internalUser.UserId == user.UserId);
    }

    private void UpdateCurrentUser(User currentUser)
    {
      if (IsDisposed())
      {
        return;
      }

      IUser currentUserData;
      lock (_lock)
      {
        // The static Equals also handles null, so clearing an already cleared user returns here
        // without raising the event.
        if (Equals(currentUser, _currentUser))
        {
          return;
        }

        currentUserData = GetUserData(currentUser);

        if (_currentUserData != null)
        {
          _currentUserData.PropertyChanged -= OnGuiUserPropertyChanged;
          UnregisterPropertyChangedOnRegisteredGroups();
        }

        _currentUser = currentUser;
        _currentUserData = currentUserData;

        if (_currentUserData != null)
        {
          _currentUserData.PropertyChanged += OnGuiUserPropertyChanged;
          // A snapshot array is stored, so later unsubscription does not depend on the live
          // collection.
          RegisterPropertyChangedOnGroups(_currentUserData.Groups.ToArray());
        }
      }

      FireCurrentPermissionsChanged();
    }

    private void FireCurrentPermissionsChanged()
    {
      if (IsDisposed())
      {
        return;
      }

      EventHandler eventHandler;
      lock (_lock)
      {
        // The delegate is copied under the lock and the copy is invoked, so a handler removed
        // between the null check and the call cannot cause a null invocation.
        eventHandler = CurrentPermissionsChanged;
      }

      if (eventHandler != null)
      {
        eventHandler(this, EventArgs.Empty);
      }
    }

    private void OnGuiUserPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.IsPropertyNotified("Groups"))
      {
        var eventFired = false;
        lock (_lock)
        {
          // The user may have been cleared before this handler obtained the lock, and then nothing
          // is resubscribed or raised.
          if (_currentUserData != null)
          {
            UnregisterPropertyChangedOnRegisteredGroups();
            RegisterPropertyChangedOnGroups(_currentUserData.Groups.ToArray());
            eventFired = true;
          }
        }

        if (eventFired)
        {
          FireCurrentPermissionsChanged();
        }
      }
    }

    private void RegisterPropertyChangedOnGroups(IGroup[] groups)
    {
      if (IsDisposed())
      {
        return;
      }

      // This replaces any earlier array, so callers unregister the old groups first, as both call
      // sites do.
      _registeredGroups = groups;
      foreach (var group in _registeredGroups)
      {
        group.PropertyChanged += OnGroupOfCurrentUserPropertyChanged;
      }
    }

    private void UnregisterPropertyChangedOnRegisteredGroups()
    {
      if (IsDisposed() || _registeredGroups == null)
      {
        return;
      }

      foreach (var group in _registeredGroups)
      {
        group.PropertyChanged -= OnGroupOfCurrentUserPropertyChanged;
      }

      // Null marks that no groups are subscribed, so a second call returns at once.
      _registeredGroups = null;
    }

    private void OnGroupOfCurrentUserPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
      if (propertyChangedEventArgs.IsPropertyNotified("Permissions"))
      {
        FireCurrentPermissionsChanged();
      }
    }

    public bool IsPermitted(User user, Operation operation)
    {
      // The lookup throws if the user is managed but unknown to the authentication service.
      return IsPermitted(user, GetUserData(user), operation);
    }
    /// <summary>
    /// On an XSR terminal the user is ignored: the four listed operations are always allowed, and
    /// any other operation is allowed only while settings are Unblocked or Disabled. For example,
    /// ConfigureMethods is allowed while Blocked, but other operations are not. Otherwise a LabX
    /// user is allowed everything. With authentication enabled, the user needs data that allows the
    /// operation. With authentication disabled, everything is allowed, even for a null user.
    /// </summary>
    private bool IsPermitted(User user, IUser userData, Operation operation)
    {
      if (IsDisposed())
      {
        return false;
      }

      if (TypeDataSettings.IsXsrTerminal)
      {
        var permit = operation == Operation.ExecuteRoutineTests ||
                     operation == Operation.ExecuteExternalAdjustments ||
                     operation == Operation.ConfigureMethods ||
                     operation == Operation.BlockUnblockBalance;
        return permit || _securitySettings.BlockSettingsState == BlockSettingsState.Unblocked || _securitySettings.BlockSettingsState == BlockSettingsState.Disabled;
      }

      if (user != null && user.IsLabXUser())
      {
        return true;
      }

      if (_authenticatedUserProvider.IsAuthenticationEnabled)
      {
        if (userData == null || !userData.IsOperationAllowed(operation))
        {
          return false;
        }
      }

      return true;
    }

    public bool IsPermitted(Operation operation)
    {
      bool isPermitted;
      lock (_lock)
      {
        // The cached state switches to the provider's CurrentUser rather than its GuiUser, so
        // listeners are notified if that user differs.
        UpdateCurrentUser(_authenticatedUserProvider.CurrentUser);
        isPermitted = IsPermitted(_currentUser, _currentUserData, operation);
      }
      return isPermitted;
    }

    public bool IsLocallyLoggedIn
    {
      get
      {
        // This check comes before the disposal check, so the property returns true even after
        // disposal when user management is off.
        if (!_securitySettings.UserManagementEnabled)
        {
          return true;
        }
        if (IsDisposed())
        {
          return false;
        }
        User guiUser;
        lock (_lock)
        {
          guiUser = _authenticatedUserProvider.GuiUser;
        }
        return guiUser != null && !guiUser.IsNoUserManagementUser() && !guiUser.IsLabXUser();
      }
    }

    public void BlockSettings()
    {
      // The event makes listeners re-evaluate permissions, and the XSR branch of IsPermitted reads
      // this state.
      _securitySettings.BlockSettingsState = BlockSettingsState.Blocked;
      FireCurrentPermissionsChanged();
    }

    public void UnblockSettings()
    {
      _securitySettings.BlockSettingsState = BlockSettingsState.Unblocked;
      FireCurrentPermissionsChanged();
    }

    public bool IsPermittedToChangeMethodLocking
    {
      get
      {
        // Both Unblocked and Disabled allow the change.
        return _securitySettings.BlockSettingsState != BlockSettingsState.Blocked;
      }
    }

    private void ReleaseResources()
    {
      lock (_lock)
      {
        // Passing null removes the old user's subscriptions and raises the event if a user was
        // set.
        UpdateCurrentUser(null);
        _authenticatedUserProvider.GuiUserChanged -= AuthenticatedUserProviderOnGuiUserChanged;
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // Only the first call to Dispose continues past this check.
      if (!(disposing && !_disposed))
      {
        return;
      }

      // Because this flag is set first, the UpdateCurrentUser(null) call inside ReleaseResources
      // returns at once, so here only the GuiUserChanged subscription is removed.
      _disposed = true;
      ReleaseResources();
    }

    /// <summary>
    ///   Checks whether the service is already disposed and logs a debug message.
    /// </summary>
    /// <returns>The disposal state after the check.</returns>
    private bool IsDisposed()
    {
      if (_disposed)
      {
        Log.Debug("Service is disposed.");
      }
      return _disposed;
    }

    #endregion
  }
}
