/*
 * Handles a web-service login: it decrypts the password sent with the request, runs a fixed series
 * of precondition checks, authenticates the named user and, on success, makes that user the
 * application's GUI user. Execute handles decryption and builds the response. PerformLogin returns
 * an error string, and an empty string means success. The user assignment is posted to the GUI
 * worker and the request thread waits for it, so a Success response is returned only after the GUI
 * user has been set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Authentication;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using IAuthenticationService = PRIRONOR.DaVinci.BusinessLogic.UserManagement.IAuthenticationService;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class LoginUserCommand : SyncCommand<LoginUserRequest, LoginUserResponse>
    {
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISessionEncryptionService _sessionEncryptionService;
        private readonly ISyncWorker _guiWorker;
        private readonly IAuthenticationCommandsPreconditionChecker _authenticationCommandsPreconditionChecker;

        public LoginUserCommand(IDaVinciApplication daVinciApplication, IAuthenticationService authenticationService, ISessionEncryptionService sessionEncryptionService, ISyncWorker guiWorker, IAuthenticationCommandsPreconditionChecker authenticationCommandsPreconditionChecker)
        {
            _daVinciApplication = daVinciApplication;
            _authenticationService = authenticationService;
            _sessionEncryptionService = sessionEncryptionService;
            // Of the five dependencies, only guiWorker is passed through ThrowIfNull here; the
            // others are stored as given.
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _authenticationCommandsPreconditionChecker = authenticationCommandsPreconditionChecker;
        }

        public override LoginUserResponse Execute(LoginUserRequest loginUserRequest)
        {
            string password;

            try
            {
                // The key for the client's password is itself got by decrypting the stored
                // web-service password. The session id's ASCII bytes are the IV, so the client
                // must encrypt with the same session id it sends in the request.
                string webServicePassword = _sessionEncryptionService.DecryptWebServicePassword();
                byte[] ivForDecryption = Encoding.ASCII.GetBytes(loginUserRequest.SessionId);
                password = _sessionEncryptionService.DecodeFromBase64AndDecrypt(loginUserRequest.LoginCredentials.EncryptedPassword, webServicePassword, ivForDecryption);
            }
            catch (SpectraInvalidOperationException)
            {
                return CreateLoginUserResponse(Outcome.Error, WebServiceValidationResources.PasswordNotValid);
            }
            catch (ArgumentException)
            {
                return CreateLoginUserResponse(Outcome.Error, WebServiceValidationResources.PasswordNotValid);
            }

            string errorMessage = PerformLogin(loginUserRequest.LoginCredentials.UserName, password);

            // PerformLogin signals success with an empty string. Any non-empty text becomes the
            // Error outcome, with that text as the message.
            return new LoginUserResponse {Outcome = string.IsNullOrEmpty(errorMessage) ? Outcome.Success : Outcome.Error, ErrorMessage = errorMessage};
        }

        private static LoginUserResponse CreateLoginUserResponse(Outcome outcome, string errorMessage)
        {
            return new LoginUserResponse {Outcome = outcome, ErrorMessage = errorMessage};
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: user management enabled,
        /// no GUI user logged in yet, command execution allowed, then credentials. Only after all
        /// pass and the user is assigned does it return string.Empty.
        /// </summary>
        private string PerformLogin(string userName, string password)
        {
            string userManagementEnabledErrorMessage = _authenticationCommandsPreconditionChecker.UserManagementEnabled();

            if (!string.IsNullOrEmpty(userManagementEnabledErrorMessage))
            {
                return userManagementEnabledErrorMessage;
            }

            if (_daVinciApplication.GuiUser != null)
            {
                return WebServiceValidationResources.UserHasAlreadyLoggedIn;
            }

            string commandExecutionAllowedErrorMessage = _authenticationCommandsPreconditionChecker.CommandExecutionAllowed();

            if (!string.IsNullOrEmpty(commandExecutionAllowedErrorMessage))
            {
                return commandExecutionAllowedErrorMessage;
            }

            // Matching uses each user's translated name with ordinal, case-insensitive comparison,
            // so "Admin" matches "ADMIN". The first match is taken.
            IUser user = _authenticationService.Users.FirstOrDefault(u => string.Equals(u.Name.Translate(), userName, StringComparison.OrdinalIgnoreCase));

            // An unknown name and a wrong password give the same message. For an unknown name,
            // AuthenticateUser is never called.
            if (user == null || !_authenticationService.AuthenticateUser(user, password))
            {
                string tryAgain;
                // The scope makes the translation run under English culture, so this message is
                // English whatever the current culture is.
                using (new EnglishCultureScope())
                {
                    tryAgain = "{LoginViewLoginErrorMessageBoxMessage}".Translate();
                }
                return tryAgain;
            }

            // The assignment runs on the GUI worker. Waiting on the event keeps this thread from
            // returning until GuiUser holds the user, and WaitOne has no timeout.
            using (AutoResetEvent waitHandle = new AutoResetEvent(false))
            {
                _guiWorker.DoTask(
                    () =>
                        {
                            _daVinciApplication.GuiUser = user;
                            waitHandle.Set();
                        });
                waitHandle.WaitOne();
            }

            return string.Empty;
        }
    }
}
