using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Login screen that asks for a user who holds the permission for one operation (for example
    /// a balance reset out of the fatal error screen). The caller sets the operation, the message
    /// and what happens on success and on cancel before navigating here.
    /// </summary>
    public class ElevatedPermissionLoginViewModel : LoginViewModelBase
    {
        private static readonly ITypeDescriptor<ElevatedPermissionLoginViewModel> TypeDescriptor;

        static ElevatedPermissionLoginViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ElevatedPermissionLoginViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("LoginCommand", vm => vm.LoginCommand);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
        }

        public ElevatedPermissionLoginViewModel(IContext context, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService)
            : base(TypeDescriptor, context, navigationRoot, messageBoxGuiService)
        {
            LoginCommand = new RelayCommand(HandleLoginCommand);
            CancelCommand = new RelayCommand(HandleCancelCommand);
        }

        /// <summary>
        /// The operation the logged in user must be permitted to execute.
        /// </summary>
        public Operation RequiredOperation { get; set; }

        /// <summary>
        /// Called with the user once name, password and permission are accepted.
        /// </summary>
        public Action<IUser> LoginAction { get; set; }

        /// <summary>
        /// Called when the user cancels the login.
        /// </summary>
        public Action CancelAction { get; set; }

        public new string Message
        {
            get { return base.Message; }
            set { base.Message = value; }
        }

        public ICommand LoginCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        private void HandleLoginCommand()
        {
            var authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            var user = authenticationService.Users.FirstOrDefault(
                u => u.IsActive && string.Equals(LocalizationHelper.Translate(u.Name), UserName, StringComparison.OrdinalIgnoreCase));

            bool isPermitted = user != null
                               && authenticationService.AuthenticateUser(user, Password)
                               && user.Groups.Any(group => group.Permissions.Contains(RequiredOperation));
            if (!isPermitted)
            {
                ShowLoginErrorMessageBox();
                return;
            }

            Password = string.Empty;
            var loginAction = LoginAction;
            if (loginAction != null)
            {
                loginAction(user);
            }
        }

        private void HandleCancelCommand()
        {
            Password = string.Empty;
            var cancelAction = CancelAction;
            if (cancelAction != null)
            {
                cancelAction();
            }
        }
    }
}
