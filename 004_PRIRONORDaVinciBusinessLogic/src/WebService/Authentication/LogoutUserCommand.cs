/*
 * Handles a web service logout request. It first checks that user management is enabled, that a
 * GUI user exists and that command execution is allowed, returning the first failure message it
 * gets. It then asks the operation controller to cancel the current operation and blocks on a wait
 * handle. The cancel callback either clears the GUI user on the GUI worker thread and then
 * releases the wait, or records a refusal message and releases it. An empty message becomes a
 * Success outcome and any other message becomes Error.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Authentication;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Authentication
{
    internal class LogoutUserCommand : SyncCommand<LogoutUserRequest, LogoutUserResponse>, IDisposable
    {
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IOperationController _operationController;
        private readonly ISyncWorker _guiWorker;
        private readonly IAuthenticationCommandsPreconditionChecker _authenticationCommandsPreconditionChecker;
        /// <summary>
        /// Set by the cancel callback or by RequestCancel, and waited on by PerformLogout; being
        /// auto-reset, each Set releases a single wait.
        /// </summary>
        private readonly AutoResetEvent _waitHandle = new AutoResetEvent(false);
        private bool _disposed;

        public LogoutUserCommand(IDaVinciApplication daVinciApplication, 
                                 IOperationController operationController, 
                                 ISyncWorker guiWorker, 
                                 IAuthenticationCommandsPreconditionChecker authenticationCommandsPreconditionChecker)
        {
            _daVinciApplication = daVinciApplication;
            _operationController = operationController;
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _authenticationCommandsPreconditionChecker = authenticationCommandsPreconditionChecker;

            // Cancels are forced by default; setting ForceCancel before Execute changes this,
            // because the value is read when Cancel is called.
            ForceCancel = true;
        }

        public bool ForceCancel { get; set; }

        public override LogoutUserResponse Execute(LogoutUserRequest logoutUserRequest)
        {
            var resultMessage = PerformLogout();
            // An empty message gives Success with an empty ErrorMessage, while a refusal message
            // gives Error carrying that text.
            return new LogoutUserResponse { Outcome = string.IsNullOrEmpty(resultMessage) ? Outcome.Success : Outcome.Error, ErrorMessage = resultMessage };
        }

        public override void RequestCancel()
        {
            _waitHandle.Set();
        }

        private string PerformLogout()
        {
            var message = _authenticationCommandsPreconditionChecker.UserManagementEnabled();
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }

            if (_daVinciApplication.GuiUser == null)
            {
                //this shouldnt ever happen (e.g - user cannot have opened login screen if user is already logged in)
                //but if it does, assume user is already logged out
                return WebServiceValidationResources.UserHasAlreadyLoggedOut;
            }

            message = _authenticationCommandsPreconditionChecker.CommandExecutionAllowed();
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }
            
            var resultMessage = string.Empty;
            // The callback may run on another thread; it writes resultMessage through the lambda's
            // capture, so the value is only read after the wait below returns.
            _operationController.Cancel(result =>
                    {
                        if (result == RequestState.Executed)
                        {
                            // The wait is released only after GuiUser is cleared on the GUI
                            // worker, so Execute returns after the logout has taken effect.
                            _guiWorker.DoTask(() => { _daVinciApplication.GuiUser = null; _waitHandle.Set(); });
                        }
                        else if (IsCancelRefused(result))
                        {
                            resultMessage = WebServiceValidationResources.OperationCancelationRefusedDuringLogout;
                            _waitHandle.Set();
                        }
                    }, ForceCancel);

            // Blocks until the callback or RequestCancel signals; an Unresolved result matches
            // neither branch above, so it does not release the wait.
            if (!_waitHandle.WaitOne()) //should never time out hence infinite timeout
            {
                return WebServiceValidationResources.OperationCancelationTimeoutOccurredDuringLogout;
            }

            return resultMessage;
        }

        private static bool IsCancelRefused(RequestState state)
        {
            // Every state other than Unresolved and Executed counts as a refusal.
            return state != RequestState.Unresolved && state != RequestState.Executed;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_waitHandle")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;
                    DisposeHelper.Dispose(_waitHandle);
                }
            }
        }
    }
}
