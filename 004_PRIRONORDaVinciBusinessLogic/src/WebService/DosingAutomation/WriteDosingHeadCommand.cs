using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    /// <summary>
    /// Write dosing head command.
    /// </summary>
    internal class WriteDosingHeadCommand : SyncCommand<WriteDosingHeadRequest, WriteDosingHeadResponse>, IDisposable
    {
        /// <summary>
        /// Default write dosing head timeout in seconds.
        /// </summary>
        private const int DefaultWriteDosingHeadTimeoutInSeconds = 60;

        /// <summary>
        /// The write dosing head callback event.
        /// </summary>
        private AutoResetEvent _writeDosingHeadCallbackEvent = new AutoResetEvent(false);

        /// <summary>
        /// The dosing head configuration service
        /// </summary>
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;

        /// <summary>
        /// The dosing head data validator
        /// </summary>
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;

        /// <summary>
        /// Indicates whether object was already disposed.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Indicates whether the user requested to cancel.
        /// </summary>
        private volatile bool _isCancelRequested;

        /// <summary>
        /// The write dosing head.
        /// </summary>
        private WriteDosingHead _writeDosingHead;

        /// <summary>
        /// The lock object
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDosingHeadCommand"/> class.
        /// </summary>
        /// <param name="dosingHeadConfigurationService">The dosing head configuration service.</param>
        /// <param name="dosingHeadDataValidator">The dosing head data validator.</param>
        public WriteDosingHeadCommand(IDosingHeadConfigurationService dosingHeadConfigurationService, IDosingHeadDataValidator dosingHeadDataValidator)
        {
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, "dosingHeadDataValidator");
        }

        /// <summary>
        /// Executes current command with given request.
        /// </summary>
        /// <param name="request">Request to execute.</param>
        /// <returns>
        /// Response of the command execution.
        /// </returns>
        public override WriteDosingHeadResponse Execute(WriteDosingHeadRequest request)
        {
            // Permission is checked before anything is created, so a user without
            // ConfigureDosingHead rights never reaches the head.
            if (!BlUtilities.Authorization.IsPermitted(Operation.ConfigureDosingHead))
            {
                return CreateErrorResponse(WebServiceValidationResources.WriteDosingHeadCurrentUserDoesNotHavePermissionToConfigureDosingHead);
            }

            var response = new WriteDosingHeadResponse();

            // The callback fills the same response object that Execute returns, and it runs under
            // the lock shared with RequestCancel.
            _writeDosingHead = new WriteDosingHead(
                request,
                _dosingHeadConfigurationService,
                _dosingHeadDataValidator,
                result => DosingHeadWriteFinished(result, response));

            // Validation errors invoke the callback synchronously inside StartWriting. The
            // AutoResetEvent keeps that signal, so the wait below returns at once. The wait lasts
            // 60 × 1000 = 60000 ms.
            _writeDosingHead.StartWriting();

            // wait for result
            if (!_writeDosingHeadCallbackEvent.WaitOne(DefaultWriteDosingHeadTimeoutInSeconds * 1000, false))
            {
                // On timeout the write is not stopped. A late callback still fills the response,
                // but this call has already returned the timeout response.
                return CreateTimeoutResponse();
            }

            // After a cancel, this response is returned without an outcome from the callback.
            return response;
        }

        /// <summary>
        /// Requests cancel operation.
        /// </summary>
        public override void RequestCancel()
        {
            lock (_lockObject)
            {
                // The flag is set inside the lock before signalling. A concurrent callback
                // therefore either sees the flag and leaves the response untouched, or has already
                // finished writing it.
                _isCancelRequested = true;
                // Null when the cancel arrives before Execute creates the writer. The event set
                // below then makes the later wait return at once.
                if (_writeDosingHead != null)
                {
                    _writeDosingHead.StopWriting();
                }
                // Dispose clears the event, so a cancel after disposal only sets the flags.
                if (_writeDosingHeadCallbackEvent != null)
                {
                    _writeDosingHeadCallbackEvent.Set();
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_writeDosingHeadCallbackEvent")]
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Marking this first keeps a second Dispose from releasing the writer and the
                    // event again.
                    _disposed = true;

                    if (_writeDosingHead != null)
                    {
                        // Disposing the writer clears its callback, so an operation still running
                        // cannot signal the event after it is released.
                        _writeDosingHead.Dispose();
                        _writeDosingHead = null;
                    }

                    if (_writeDosingHeadCallbackEvent != null)
                    {
                        DisposeHelper.Dispose(_writeDosingHeadCallbackEvent);
                        _writeDosingHeadCallbackEvent = null;
                    }
                }
            }
        }

        /// <summary>
        /// Called when [dosing head write finished].
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="response">The response.</param>
        private void DosingHeadWriteFinished(string result, WriteDosingHeadResponse response)
        {
            lock (_lockObject)
            {
                // Once cancelled, the result is ignored and the response keeps whatever state the
                // cancel left it in. The event is still signalled.
                if (!_isCancelRequested)
                {
                    // A null or empty result means no error.
                    if (string.IsNullOrEmpty(result))
                    {
                        response.Outcome = Outcome.Success;
                    }
                    else
                    {
                        response.ErrorMessage = result;
                        response.Outcome = Outcome.Error;
                    }
                }

                if (_writeDosingHeadCallbackEvent != null)
                {
                    _writeDosingHeadCallbackEvent.Set();
                }
            }
        }
    }
}
