/*
 * Answers two precondition questions for authentication commands. Each method returns an empty
 * string when its check passes and a validation message from WebServiceValidationResources when it
 * fails, so callers test the result for emptiness rather than a boolean. The user-management check
 * reads the global security settings, while the execution check reads the application's current
 * operation and block state.
 */
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication
{
    public class AuthenticationCommandsPreconditionChecker : IAuthenticationCommandsPreconditionChecker
    {
        private readonly IDaVinciApplication _daVinciApplication;
        private bool _isUserManagementEnabled;
        /// <summary>
        /// INITIALIZE
        /// </summary>
        public AuthenticationCommandsPreconditionChecker(IDaVinciApplication daVinciApplication)
        {
            _daVinciApplication = daVinciApplication;
        }
        /// <summary>
        /// Checks if UserManagement is enabled
        /// </summary>
        /// <returns>Message if UserManagement is not enabled</returns>
        public string UserManagementEnabled()
        {
            // The setting is read fresh on every call, so a change in SystemSettings is picked up
            // by the next check.
            _isUserManagementEnabled = SystemSettings.Security.UserManagementEnabled;
            if (!_isUserManagementEnabled)
            {
                string commandExecutionMessage = WebServiceValidationResources.UserManagementNotEnabled;
                return commandExecutionMessage;
            }
            return string.Empty;
        }
        /// <summary>
        /// Checks if command execution is allowed
        /// </summary>
        /// <returns>Returns message why command execution is not allowed</returns>
        public string CommandExecutionAllowed()
        {
            // Operation state is tested before block state, so a balance that is both outside user
            // mode and blocked reports only the user-mode message.
            if (_daVinciApplication.OperationState != OperationState.User)
            {
                string commandExecutionMessage = WebServiceValidationResources.BalanceIsNotInUserMode;
                return commandExecutionMessage;
            }
            if (_daVinciApplication.BlockState != BlockState.Unblocked)
            {
                string commandExecutionMessage = WebServiceValidationResources.BalanceIsBlocked;
                return commandExecutionMessage;
            }
            return string.Empty;
        }
    }
}
