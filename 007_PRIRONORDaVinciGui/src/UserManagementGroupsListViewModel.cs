/*
 * Backs a user-management screen that lists groups and edits one selected group at a time. The
 * group list mirrors the authentication service's groups, wrapping each in a child view model
 * whose property changes this class listens to. Checking a group in the list opens its detail
 * views. Back, confirm and delete then resolve the pending edits against the service and return to
 * the list. Adding creates the group in the service at once, so discarding or deleting a new group
 * has to remove it from the service again.
 */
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
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class UserManagementGroupsListViewModel : UserManagementContextViewModelBase
    {
        // MUST be initialized first because used in static initialization
        private static readonly ITypeDescriptor<UserManagementGroupsListViewModel> TypeDescriptor;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static UserManagementGroupsListViewModel()
        {
            // The descriptor maps each bound property name to its getter, so that the base class
            // and the views can resolve these names; any new bindable property needs its own entry
            // here.
            TypeDescriptor = GetTypeDescriptor<UserManagementGroupsListViewModel>();
            MapSettingsProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsNewGroup", vm => vm.IsNewGroup);
            TypeDescriptor.MapProperty("Groups", vm => vm.Groups);
            TypeDescriptor.MapProperty("SelectedGroup", vm => vm.SelectedGroup);
            TypeDescriptor.MapProperty("IsDosingAvailable", vm => vm.IsDosingAvailable);
            TypeDescriptor.MapProperty("AddCommand", vm => vm.AddCommand);
            TypeDescriptor.MapProperty("GroupBackCommand", vm => vm.GroupBackCommand);
            TypeDescriptor.MapProperty("GroupConfirmCommand", vm => vm.GroupConfirmCommand);
            TypeDescriptor.MapProperty("DeleteGroupCommand", vm => vm.DeleteGroupCommand);
            TypeDescriptor.MapProperty("GroupNameKeyboardOnShowCommand", vm => vm.GroupNameKeyboardOnShowCommand);
            TypeDescriptor.MapProperty("GroupNameKeyboardHiddenCommand", vm => vm.GroupNameKeyboardHiddenCommand);
        }

        private readonly IAuthenticationService _authenticationService;
        private readonly IKeyboardService _keyboardService;
        private SettingsGroupViewModel _selectedGroup;
        private bool _isNewGroup;

        public UserManagementGroupsListViewModel(IContext context, INavigationRoot navigationRoot,
            ILockTransactionScopeFactory transactionService, IKeyboardService keyboardService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            // The keyboard service is injected and checked, while the authentication service is
            // taken from the service locator.
            _keyboardService = keyboardService.ThrowIfNull("keyboardService");
            _authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            Groups = new ObservableCollection<SettingsGroupViewModel>();
            GroupBackCommand = new RelayCommand(HandleGroupBackCommand);
            GroupConfirmCommand = new RelayCommand(HandleGroupConfirmCommand);
            AddCommand = new RelayCommand(HandleAddCommand);
            DeleteGroupCommand = new RelayCommand(HandleDeleteGroupCommand);
            GroupNameKeyboardOnShowCommand = new RelayCommand(HandleUGroupNameKeyboardOnShowCommand);
            GroupNameKeyboardHiddenCommand = new RelayCommand(HandleGroupNameKeyboardHiddenCommand);
            // The validator reads SelectedGroup only when it runs, so group-name validation works
            // only while a group is selected.
            RegisterValidator("GroupNameTextBox", (text, intermediate) => 
                GuiValidationHelper.ValidateGroupName(SelectedGroup.Group.PersistentGroup, text, intermediate));
        }

        public ICommand GroupBackCommand { get; private set; }

        public ICommand GroupConfirmCommand { get; private set; }

        public ICommand DeleteGroupCommand { get; private set; }

        public ICommand AddCommand { get; private set; }

        public ICommand GroupNameKeyboardOnShowCommand { get; private set; }

        public ICommand GroupNameKeyboardHiddenCommand { get; private set; }

        public ObservableCollection<SettingsGroupViewModel> Groups { get; private set; }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public string AddText { get { return LocalizationHelper.Translate("{UserManagementGeneralViewNewGroupWorkAction}"); } }

        public bool IsNewGroup
        {
            get { return _isNewGroup; }
            private set
            {
                if (_isNewGroup == value)
                    return;
                _isNewGroup = value;
                OnPropertyChanged("IsNewGroup");
            }
        }   
        
        public SettingsGroupViewModel SelectedGroup
        {
            get { return _selectedGroup; }
            // Clearing the selection also unchecks the group that was selected. When both the old
            // and the new value are null, the equality check returns first, so the old group is
            // never dereferenced.
            private set
            {
                if (_selectedGroup == value)
                    return;
                if (value == null)
                {
                    _selectedGroup.IsChecked = false;
                }
                
                _selectedGroup = value;
                OnPropertyChanged("SelectedGroup");
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public bool IsDosingAvailable { get { return FeatureFlags.IsDosingAvailable; } }

        private void HandleGroupBackCommand()
        {
            // Leaving with unsaved work continues only when the dialog returns DestructiveAccept;
            // any other answer keeps the user on the group details.
            Action<Workaction> continueNavigateBack = workaction =>
            {
                if (workaction != Workaction.DestructiveAccept)
                    return;
                DiscardGroupChanges();
                GroupNavigateBack();
            };

            // This assumes a group is selected. A new group always goes through the dialog, even
            // without edits, because it already exists in the service.
            if (SelectedGroup.HasChanges || IsNewGroup)
            {
                GlobalDialogs.AskDiscardChanges(continueNavigateBack);
            }
            else
            {
                GroupNavigateBack();
            }
        }

        private void DiscardGroupChanges()
        {
            if (SelectedGroup == null)
                return;

            // A new group already exists in the service, so discarding it unsubscribes and
            // detaches its view model and then deletes the group. An existing group only reloads
            // its persisted state.
            if (IsNewGroup)
            {
                OnGroupDelete(SelectedGroup);
                _authenticationService.DeleteGroup(SelectedGroup.Group);
            }
            else
            {
                SelectedGroup.OnReload();
            }
        }

        private void GroupNavigateBack()
        {
            // HasChanges is reset before the selection is cleared. Clearing the selection unchecks
            // that group, and the list and boundary views are shown again.
            HasChanges = false;

            SelectedGroup = null;
            ShowView(ViewKeys.UserManagementGroupsListContent, new NavigationTicket());
            ShowView(ViewKeys.UserManagementGroupsListBoundary, new NavigationTicket());
        }

        private void HandleGroupConfirmCommand()
        {
            if (SelectedGroup.HasChanges || IsNewGroup)
            {
                var busyIndication = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
                // Saving and navigating run inside the busy indicator's action. If
                // ApplyGroupChanges throws, GroupNavigateBack here is skipped and the exception
                // leaves the action.
                busyIndication.ShowDuringActionWithInitialDelay(() =>
                {
                    ApplyGroupChanges();
                    GroupNavigateBack();
                });
            }
            else
            {
                GroupNavigateBack();
            }
        }

        private void ApplyGroupChanges()
        {
            // save to database
            try
            {
                SelectedGroup.OnApplyChanges();
            }
            catch (Exception)
            {
                // On a failed save, the edits are rolled back first: a new group is deleted from
                // the service and an existing one is reloaded. For a new group the details view is
                // closed as well, since its group is gone. The exception is then rethrown to the
                // caller.
                DiscardChanges();
                if (IsNewGroup)
                {
                    GroupNavigateBack();
                }

                throw;
            }

            if (IsNewGroup)
            {
                // Only a newly created group changes the set of groups, so only that case re-reads
                // the list from the service.
                SynchronizeGroups();
            }
        }

        private void HandleAddCommand()
        {
            // HasChanges is raised before the group exists, because the group is created in the
            // service immediately and is not just staged.
            HasChanges = true;
            var newGroup = CreateGroup();
            ShowGroupDetails(OnGroupCreate(newGroup));
        }

        private static IGroup CreateGroup()
        {
            // Numbering starts at 1 and goes up until the formatted name matches no existing
            // group. For example, if the names built from 1 and 2 are taken, the group gets the
            // name built from 3.
            const int defaultNumber = 1;
            int newGroupNumber = defaultNumber;
            var culture = ServiceLocator.Default.GetInstance<ILocalization>().Culture;
            var groupName = string.Format(culture, LocalizationHelper.Translate("{UserManagementNewGroupName}"), newGroupNumber);
            // The comparison uses string.Equals, which is ordinal and case-sensitive, so a name
            // that differs only in case counts as free.
            while (ServiceLocator.Default.GetInstance<IAuthenticationService>().Groups.FirstOrDefault(u => u.Name.Equals(groupName)) != null)
            {
                newGroupNumber++;
                groupName = string.Format(culture, LocalizationHelper.Translate("{UserManagementNewGroupName}"),
                    newGroupNumber);
            }

            return ServiceLocator.Default.GetInstance<IAuthenticationService>().CreateGroup(groupName);
        }

        private void HandleDeleteGroupCommand()
        {
            // The validation returns null or empty when the group may be deleted. Otherwise it
            // returns the message that is shown in the failure box.
            var validation = UserManagementValidation.ValidateDeleteGroup(SelectedGroup.Group);

            if (string.IsNullOrEmpty(validation))
            {
                this.ShowSmallMessageBoxStandalone(
                    LocalizationHelper.Translate("{UserManagementGroupDeleteGroupMessageBoxTitle}"),
                    "delete_titlebar_re",
                    Workaction.Accept, Workaction.Cancel,
                    new List<TextArea>() { new TextArea(new TextElement(
                            LocalizationHelper.Translate("{UserManagementGroupDeleteGroupMessageBoxMessage}")
                        )), new TextArea(new TextElement(
                        string.Format(CultureInfo.InvariantCulture, LocalizationHelper.Translate("{UserManagementGroupDeleteGroupMessageBoxMessageGroup}"), SelectedGroup.GroupName)
                    ))
                    }, workaction =>
                    {
                        if (workaction != Workaction.Accept)
                            return;

                        // Pending edits are dropped once the delete is accepted, so a delete never
                        // runs alongside unsaved changes to the same group. A new group is removed
                        // entirely by discarding it.
                        if (IsNewGroup)
                        {
                            DiscardChanges();
                            GroupNavigateBack();
                            return;
                        }

                        DiscardChanges();

                        try
                        {
                            // The list is re-read only when the service reports that the delete
                            // succeeded. If the delete throws, the group reloads its persisted
                            // state before the exception is rethrown, and the navigation back is
                            // skipped.
                            if (_authenticationService.DeleteGroup(SelectedGroup.Group))
                            {
                                SynchronizeGroups();
                            }
                        }
                        catch (Exception)
                        {
                            SelectedGroup.OnReload();
                            throw;
                        }

                        GroupNavigateBack();
                    });
            }
            else
            {
                this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{UserManagementDeleteGroupFailureMessageBoxTitle}"),
                    MessageBoxIcon.Critical, null, new[] { Workaction.Close }, validation);
            }
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);
            // The title joins the translated host title and the translated groups caption with " -
            // ".
            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{UserManagementHostViewTitle}"),
                LocalizationHelper.Translate("{UserManagementHostViewContentNavigationGroups}"));

            // The list is rebuilt from the service on each entry, before the list views are shown.
            // The content view uses the incoming ticket and the boundary view a fresh one.
            SynchronizeGroups();
            ShowView(ViewKeys.UserManagementGroupsListContent, navigationTicket);
            ShowView(ViewKeys.UserManagementGroupsListBoundary, new NavigationTicket());
        }

        protected override void ApplyChanges()
        {
            // since all changes are done on save, there is nothing to do here
        }

        protected override void DiscardChanges()
        {
            // Both the base discard path and the delete flow end here, so the new-versus-existing
            // rule in DiscardGroupChanges applies to each of them.
            DiscardGroupChanges();
        }

        protected override void ReleaseResources()
        {
            // The selection is cleared first so that the selected group is unchecked while it is
            // still subscribed.
            SelectedGroup = null;

            // The loop runs over a copy because Groups is modified inside it. Each view model is
            // unsubscribed, detached, removed from the list and disposed.
            foreach (var group in Groups.ToList())
            {
                OnGroupDelete(group);
                Groups.Remove(group);
                group.Dispose();
            }
        }

        private void SynchronizeGroups()
        {
            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            var groups = authenticationService.Groups;
            // The order follows the translated group names, so it depends on the current culture.
            groups = groups.OrderBy(group => LocalizationHelper.Translate(group.Name));

            // Groups are matched to view models by reference equality of the IGroup. The create
            // and delete callbacks let added entries get subscribed and attached, and removed ones
            // unsubscribed and detached.
            Groups.SynchronizeFrom(groups, (g, vm) => g == vm.Group, OnGroupCreate, OnGroupDelete);
        }

        private SettingsGroupViewModel OnGroupCreate(IGroup group)
        {
            var result = new SettingsGroupViewModel(group, NavigationRoot);
            // Every wrapper created here must go through OnGroupDelete later, or this handler
            // stays attached and the child stays registered.
            result.PropertyChanged += OnSettingsGroupViewModelPropertyChanged;
            AddChildViewModel(result);
            return result;
        }

        private void OnGroupDelete(SettingsGroupViewModel groupViewModel)
        {
            groupViewModel.PropertyChanged -= OnSettingsGroupViewModelPropertyChanged;
            RemoveChildViewModel(groupViewModel);
        }

        private void ShowGroupDetails(SettingsGroupViewModel groupViewModel)
        {
            SelectedGroup = groupViewModel;
            // IsNewGroup is taken from the group itself, so opening a group that has not been
            // saved yet keeps the discard-on-back behaviour.
            IsNewGroup = groupViewModel.Group.IsNew;
            ShowView(ViewKeys.UserManagementGroupContent,
                new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Sequential));
            ShowView(ViewKeys.UserManagementGroupBoundary, new NavigationTicket());
        }

        private void OnSettingsGroupViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change of a group is re-raised under the same name on this view
            // model.
            OnPropertyChanged(e.PropertyName);
            // A null or empty property name means that all properties changed, so it is also
            // treated as a possible IsChecked change.
            if (e.PropertyName == "IsChecked" || string.IsNullOrEmpty(e.PropertyName))
            {
                // Selection logic runs only on the UI thread. Calls from other threads queue the
                // same handler on the dispatcher and return.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    var groupViewModel = sender as SettingsGroupViewModel;
                    // Unchecking the group that is currently selected clears the selection and
                    // opens nothing.
                    if (groupViewModel != null && groupViewModel == SelectedGroup && !groupViewModel.IsChecked)
                    {
                        SelectedGroup = null;
                        return;
                    }

                    // Checking any group, including the one already selected, opens its details
                    // again and sets IsNewGroup from that group.
                    if (groupViewModel != null && groupViewModel.IsChecked)
                    {
                        ShowGroupDetails(groupViewModel);
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        OnSettingsGroupViewModelPropertyChanged(sender, e));
                }
            }
        }

        private void HandleUGroupNameKeyboardOnShowCommand()
        {
            // Group names are typed on the English layout, whatever layout is configured for the
            // system.
            _keyboardService.SetActiveKeyboardToEnglish();
        }

        private void HandleGroupNameKeyboardHiddenCommand()
        {
            // When the keyboard hides, the layout configured in the balance system settings is
            // restored.
            _keyboardService.SetActiveKeyboardLanguage(SystemSettings.Balance.KeyboardLayout);
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            // After the base cancel, all messages are hidden on the status bar service registered
            // under the "StatusBarServiceStandalone" key.
            ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").HideAll();
        }

        public override void OnApplyChanges()
        {
            base.OnApplyChanges();
            // The list is re-read after the base apply, so that it reflects the state in the
            // service.
            SynchronizeGroups();
        }
    }
}
