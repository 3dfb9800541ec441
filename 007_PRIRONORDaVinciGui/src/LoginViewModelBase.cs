using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Common base of the login screens: user name, password, the user proposal list and the
    /// message shown above the fields.
    /// </summary>
    public abstract class LoginViewModelBase : NavigatableViewModel
    {
        private string _userName;
        private string _password;
        private string _message;
        private bool _userListVisible;
        private bool? _isPasswordNeeded;

        protected LoginViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService)
            : base(typeDescriptor, context, navigationRoot)
        {
            MessageBoxGuiService = messageBoxGuiService;
            Users = new ObservableCollection<string>();
        }

        protected IMessageBoxGuiService MessageBoxGuiService { get; private set; }

        /// <summary>
        /// Maps the members of this base class; derived classes call it before mapping their own.
        /// </summary>
        protected static void MapProperties<T>(ITypeDescriptor<T> typeDescriptor)
            where T : LoginViewModelBase
        {
            typeDescriptor.MapProperty("UserName", vm => vm.UserName, (vm, value) => vm.UserName = value);
            typeDescriptor.MapProperty("Password", vm => vm.Password, (vm, value) => vm.Password = value);
            typeDescriptor.MapProperty("Message", vm => vm.Message);
            typeDescriptor.MapProperty("Users", vm => vm.Users);
            typeDescriptor.MapProperty("UserListVisible", vm => vm.UserListVisible);
            typeDescriptor.MapProperty("IsUserNameNeeded", vm => vm.IsUserNameNeeded);
            typeDescriptor.MapProperty("IsPasswordNeeded", vm => vm.IsPasswordNeeded);
        }

        public ObservableCollection<string> Users { get; private set; }

        public string UserName
        {
            get { return _userName; }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        public string Message
        {
            get { return _message; }
            protected set
            {
                if (_message != value)
                {
                    _message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public bool UserListVisible
        {
            get { return _userListVisible; }
            protected set
            {
                if (_userListVisible != value)
                {
                    _userListVisible = value;
                    OnPropertyChanged("UserListVisible");
                }
            }
        }

        /// <summary>
        /// A user name is asked for whenever the user management is switched on.
        /// </summary>
        public bool IsUserNameNeeded
        {
            get { return SystemSettings.Security.UserManagementEnabled; }
        }

        /// <summary>
        /// Until a derived class sets it, a password is needed with user management or when a
        /// block password is set.
        /// </summary>
        public bool IsPasswordNeeded
        {
            get { return _isPasswordNeeded ?? (IsUserNameNeeded || !BlockSettings.ValidateBlockPassword(string.Empty)); }
            protected set
            {
                if (_isPasswordNeeded != value)
                {
                    _isPasswordNeeded = value;
                    OnPropertyChanged("IsPasswordNeeded");
                }
            }
        }

        /// <summary>
        /// Makes the proposal list hold exactly the given names, in their order.
        /// </summary>
        protected void SynchronizeUsers(IEnumerable<string> users)
        {
            var names = users.ToList();
            if (!Users.SequenceEqual(names))
            {
                Users.Clear();
                foreach (var name in names)
                {
                    Users.Add(name);
                }
            }
        }

        /// <summary>
        /// Tells the user that the name or password was wrong and clears the password.
        /// </summary>
        protected void ShowLoginErrorMessageBox()
        {
            Password = string.Empty;
            MessageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{LoginViewLoginFailedTitle}"),
                MessageBoxIcon.Critical,
                Workaction.Accept,
                new Workaction[0],
                LocalizationHelper.Translate("{LoginViewLoginFailedMessage}"),
                workaction => { });
        }

        /// <summary>
        /// Puts the user at the given position of the proposal list into the name field; an
        /// index outside the list leaves the field as it is.
        /// </summary>
        protected void SetSelectedUser(int index)
        {
            if (index >= 0 && index < Users.Count)
            {
                UserName = Users[index];
            }
        }

        /// <summary>
        /// Tells the user that the logged in user lacks the permission for the operation.
        /// </summary>
        protected void ShowMissingPermissionMessageBox(Operation operation)
        {
            Password = string.Empty;
            MessageBoxGuiService.ShowExtraSmallMessageBox(
                LocalizationHelper.Translate("{LoginViewMissingPermissionTitle}"),
                MessageBoxIcon.Warning,
                Workaction.Accept,
                new Workaction[0],
                LocalizationHelper.Translate("{LoginViewMissingPermissionMessage}", ValueTranslator.TranslateEnum(operation)),
                workaction => { });
        }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            Password = string.Empty;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            Password = string.Empty;
        }
    }
}
