/*
 * Hosts the user management screen and keeps three mutually exclusive tab flags (General, Users,
 * Groups) in step with the area shown in the navigation scope. Selecting a tab in the view sets a
 * flag, whose setter asks IUserManagementGuiService to show that area. The service's
 * AreaSelectionChanged event comes back through OnAreaSelectionChanged into UpdateSelectedArea,
 * which rewrites the flags, records the area and navigates the content scope. OnEnterContext must
 * run before anything touches the service, because it fetches and subscribes to it; OnLeaveContext
 * and Dispose unsubscribe and drop it.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Base.Ioc;

using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    public class UserManagementHostViewModel : NavigatableViewModel
    {
        #region Fields

        /// <summary>
        /// Shared by all instances; the static constructor fills it with the bindable properties,
        /// and each instance hands it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<UserManagementHostViewModel> TypeDescriptor;
        private volatile bool _disposed;
        private bool _isGeneralSelected;
        private bool _isUsersSelected;
        private bool _isGroupsSelected;
        /// <summary>
        /// Starts at the enum's default value and is reset to None on leave; compared against
        /// requested areas to skip redundant requests and navigation.
        /// </summary>
        private UserManagementArea _selectedArea;
        /// <summary>
        /// Null until OnEnterContext and again after ReleaseResources.
        /// </summary>
        private IUserManagementGuiService _settingsGuiService;
        private bool _hasModifyUserManagementPermission;
        
        #endregion

        #region Constructor

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static UserManagementHostViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<UserManagementHostViewModel>();

            // The string keys must match the property names exactly, since they are what raise and
            // resolve change notifications; the commands get getters only because they are set
            // once in the instance constructor.
            TypeDescriptor.MapProperty<bool>("IsGeneralSelected", vm => vm.IsGeneralSelected, (vm, value) => vm.IsGeneralSelected = value);
            TypeDescriptor.MapProperty<bool>("IsUsersSelected", vm => vm.IsUsersSelected, (vm, value) => vm.IsUsersSelected = value);
            TypeDescriptor.MapProperty<bool>("IsGroupsSelected", vm => vm.IsGroupsSelected, (vm, value) => vm.IsGroupsSelected = value);

            TypeDescriptor.MapProperty<RelayCommand>("ExitCommand", vm => vm.ExitCommand);
            TypeDescriptor.MapProperty<RelayCommand>("FinishedCommand", vm => vm.FinishedCommand);
        }

        #endregion

        #region Exposed properties

        public bool IsGeneralSelected
        {
            get { return _isGeneralSelected; }
            // The equality guard stops repeat notifications and repeat area requests; clearing the
            // flag only notifies, while setting it asks for the General area.
            set
            {
                if (_isGeneralSelected == value)
                {
                    return;
                }
                _isGeneralSelected = value;
                OnPropertyChanged("IsGeneralSelected");

                if (_isGeneralSelected)
                {
                    RequestAreaSelectionChange(UserManagementArea.General);
                }
            }
        }

        public bool HasModifyUserManagementPermission
        {
            get { return _hasModifyUserManagementPermission; }
            set
            {
                if (_hasModifyUserManagementPermission == value)
                {
                    return;
                }
                _hasModifyUserManagementPermission = value;
                OnPropertyChanged("HasModifyUserManagementPermission");
            }
        }

        public bool IsUsersSelected
        {
            get { return _isUsersSelected; }
            set
            {
                if (_isUsersSelected == value)
                {
                    return;
                }
                _isUsersSelected = value;
                OnPropertyChanged("IsUsersSelected");

                if (_isUsersSelected)
                {
                    RequestAreaSelectionChange(UserManagementArea.Users);
                }
            }
        }

        public bool IsGroupsSelected
        {
            get { return _isGroupsSelected; }
            set
            {
                if (_isGroupsSelected == value)
                {
                    return;
                }
                _isGroupsSelected = value;
                OnPropertyChanged("IsGroupsSelected");

                if (_isGroupsSelected)
                {
                    RequestAreaSelectionChange(UserManagementArea.Groups);
                }
            }
        }

        public RelayCommand ExitCommand { get; private set; }
        public RelayCommand FinishedCommand { get; private set; }
        
        #endregion


        #region Constructors/Destructors

        public UserManagementHostViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            ExitCommand = new RelayCommand(HandleExitCommand);
            FinishedCommand = new RelayCommand(HandleFinishedCommand);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only a request: nothing changes locally here, and the flags and navigation follow once
        /// UpdateSelectedArea runs.
        /// </summary>
        private void RequestAreaSelectionChange(UserManagementArea areaToSelect)
        {
            if (_selectedArea == areaToSelect)
            {
                return;
            }

            _settingsGuiService.RequestShowArea(areaToSelect);
        }

        /// <summary>
        /// Applies an area change: it checks permission, sets the three flags and navigates the
        /// content scope when the area differs from the recorded one.
        /// </summary>
        private void UpdateSelectedArea(UserManagementArea areaToSelect)
        {
            var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
           // Without modify permission the Users list is forced whatever area was asked for, and
           // navigation always runs, even when Users was already shown.
           if (!permissionService.IsPermitted(Operation.SystemsettingsModifyUsermanagement))
               {
                   HasModifyUserManagementPermission = false;
                   IsGeneralSelected = false;
                   IsUsersSelected = true;
                   IsGroupsSelected = false;
                   _selectedArea = UserManagementArea.Users;
           }
            else
            {
            
            var isGeneralSelected = false;
            var isUsersSelected = false;
            var isGroupsSelected = false;

            // An area outside these three cases, such as None, leaves all flags false;
            // NavigateContent then falls back to the General context.
            switch (areaToSelect)
            {
                case (UserManagementArea.General):
                    isGeneralSelected = true;
                    break;
                case (UserManagementArea.Users):
                    isUsersSelected = true;
                    break;
                case (UserManagementArea.Groups):
                    isGroupsSelected = true;
                    break;
            }

            IsGeneralSelected = isGeneralSelected;
            IsUsersSelected = isUsersSelected;
            IsGroupsSelected = isGroupsSelected;

            // Example: with General recorded and General requested, the flags are unchanged, so
            // their setters return early and no navigation happens; with Groups requested, the
            // Groups flag turns on, _selectedArea becomes Groups and the groups list is shown.
            if (_selectedArea == areaToSelect)
            {
                return;
            }

            _selectedArea = areaToSelect;
            }

            NavigateContent();
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Order matters: the service is fetched and subscribed before any flag is set, because
        /// flag setters and command handlers dereference it.
        /// </summary>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _settingsGuiService = ServiceLocator.Default.GetInstance<IUserManagementGuiService>();
            _settingsGuiService.AreaSelectionChanged += OnAreaSelectionChanged;

            ShowView(ViewKeys.UserManagementHost, navigationTicket);
            
            var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
           // Users is the starting area without permission and General with it; the permission
           // flag is set after the area is applied.
           if (!permissionService.IsPermitted(Operation.SystemsettingsModifyUsermanagement))
           {
               UpdateSelectedArea(UserManagementArea.Users);

               HasModifyUserManagementPermission = false;
           }
           else
           {
            UpdateSelectedArea(UserManagementArea.General);
            
               HasModifyUserManagementPermission = true;
           }
        }

        /// <summary>
        /// The flags are cleared and the area reset to None so the next entry starts from scratch;
        /// because _selectedArea is reset, the next area request always goes to the service.
        /// </summary>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            HideView(ViewKeys.UserManagementHost, navigationTicket);

            IsGeneralSelected = false;
            IsUsersSelected = false;
            IsGroupsSelected = false;
            _selectedArea = UserManagementArea.None;

            ReleaseResources();
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed guard makes the scope leave and release run once, even if Dispose is
            // called again.
            if (disposing && !_disposed)
            {
                NavigationRoot.LeaveContext(ScopeKeys.UserManagement, new NavigationTicket());

                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The null check means a call after OnLeaveContext has already released the service does
        /// nothing, so Dispose can follow a leave.
        /// </summary>
        private void ReleaseResources()
        {
            if (_settingsGuiService != null)
            {
                _settingsGuiService.AreaSelectionChanged -= OnAreaSelectionChanged;
                _settingsGuiService = null;
            }
        }

        /// <summary>
        /// The current child context is left first, so only one area context is active in the
        /// scope; the flags are read after UpdateSelectedArea has set them, and General is the
        /// default when neither Users nor Groups is set.
        /// </summary>
        private void NavigateContent()
        {
            NavigationRoot.LeaveContext(ScopeKeys.UserManagement);
            
            if (IsUsersSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.UserManagement, ContextKeys.UserManagementUsersList);
                return;
            }
            
            if (IsGroupsSelected)
            {
                NavigationRoot.NavigateToContext(ScopeKeys.UserManagement, ContextKeys.UserManagementGroupsList);
                return;
            }

            NavigationRoot.NavigateToContext(ScopeKeys.UserManagement, ContextKeys.UserManagementGeneral);
        }

        #endregion

        #region Command handlers

        /// <summary>
        /// Both handlers need the service from OnEnterContext and throw a NullReferenceException if
        /// a command fires before entry or after leave.
        /// </summary>
        private void HandleExitCommand()
        {
            _settingsGuiService.RequestCancelShowSettingsOperation(false);
        }

        private void HandleFinishedCommand()
        {
            _settingsGuiService.FinishShowSettingsOperation();
        }

        #endregion

        #region Event handlers

        private void OnAreaSelectionChanged(object sender, UserManagementAreaSelectionChangedEventArgs e)
        {
            UpdateSelectedArea(e.SelectedArea);
        }

        #endregion

    }
}
