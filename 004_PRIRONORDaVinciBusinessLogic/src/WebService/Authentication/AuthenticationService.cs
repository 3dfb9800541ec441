/*
 * Implements the web service authentication contract by turning each login or logout request into
 * a newly built command object. That command runs synchronously through the command execution
 * facade, and its response is returned unchanged. The service keeps no per-request state. It only
 * stores the dependencies handed to it at construction and passes the relevant subset into each
 * command, including the shared precondition checker and the GUI sync worker.
 */
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
using PRIRONOR.DaVinci.WebServiceContracts.Authentication;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication
{
    class AuthenticationService : PRIRONOR.DaVinci.WebServiceContracts.Authentication.IAuthenticationService
    {
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly ISessionEncryptionService _sessionEncryptionService;
        private readonly IDaVinciApplication _daVinciApplication;
        /// <summary>
        /// This field shares its interface name with the contract the class implements, but it is
        /// the user-management authentication service, and only LoginUserCommand receives it.
        /// </summary>
        private readonly PRIRONOR.DaVinci.BusinessLogic.UserManagement.IAuthenticationService _authenticationService;
        private readonly IOperationController _operationController;
        private readonly ISyncWorker _guiWorker;
        private readonly IAuthenticationCommandsPreconditionChecker _authenticationCommandsPreconditionChecker;
        /// <summary>
        /// INITIALIZE
        /// </summary>
        public AuthenticationService(ICommandExecutionFacade commandExecutionFacade, ISessionEncryptionService sessionEncryptionService, IDaVinciApplication daVinciApplication, PRIRONOR.DaVinci.BusinessLogic.UserManagement.IAuthenticationService authenticationService, IOperationController operationController, ISyncWorker guiWorker, IAuthenticationCommandsPreconditionChecker authenticationCommandsPreconditionChecker)
        {
            // Each dependency is passed through ParameterHelper.ThrowIfNull and its return value
            // stored. The null checks therefore run once while the service is being built rather
            // than on every request.
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _sessionEncryptionService = ParameterHelper.ThrowIfNull(sessionEncryptionService, "sessionEncryptionService");
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _authenticationService = ParameterHelper.ThrowIfNull(authenticationService, "authenticationService");
            _operationController = ParameterHelper.ThrowIfNull(operationController, "operationController");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _authenticationCommandsPreconditionChecker = ParameterHelper.ThrowIfNull(authenticationCommandsPreconditionChecker, "authenticationCommandsPrecondionChecker");
        }
        /// <summary>
        /// Login request from DaVinci or web user. Uses LoginUserCommand to determine if user login is possible
        /// </summary>
        /// <param name="loginUserRequest">Contains userId and password information that will be used to login user</param>
        /// <returns>Login response containing session information</returns>
        public LoginUserResponse LoginUser(LoginUserRequest loginUserRequest)
        {
            // A new command is created for each request, so no command state carries over between
            // logins. Login receives the session encryption service and the user-management
            // authentication service but not the operation controller.
            LoginUserCommand loginUserCommand = new LoginUserCommand(_daVinciApplication, _authenticationService, _sessionEncryptionService, _guiWorker, _authenticationCommandsPreconditionChecker);
            LoginUserResponse loginUserResponse = _commandExecutionFacade.ExecuteSync<LoginUserRequest, LoginUserResponse>(loginUserCommand, loginUserRequest);
            return loginUserResponse;
        }
        /// <summary>
        /// Logout request from DaVinci or web user. Uses LogoutUserCommand to log out the user
        /// </summary>
        /// <param name="logoutUserRequest">Logout request</param>
        /// <returns>LogoutUserResponse</returns>
        public LogoutUserResponse LogoutUser(LogoutUserRequest logoutUserRequest)
        {
            // Logout receives the operation controller instead of the encryption and
            // authentication services. It runs through the same synchronous facade path as login,
            // with the same precondition checker and GUI worker.
            LogoutUserCommand logoutUserCommand = new LogoutUserCommand(_daVinciApplication, _operationController, _guiWorker, _authenticationCommandsPreconditionChecker);
            LogoutUserResponse logoutUserResponse = _commandExecutionFacade.ExecuteSync<LogoutUserRequest, LogoutUserResponse>(logoutUserCommand, logoutUserRequest);
            return logoutUserResponse;
        }
    }
}
