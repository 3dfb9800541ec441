namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    using System;
    using System.Reflection;
    using log4net;
    using log4net.Core;
    using PRIRONOR.DaVinci.Base.Exceptions;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Represents a command for confirmation of a dosing job action.
    /// </summary>
    internal class ConfirmDosingJobActionCommand : SyncCommand<ConfirmDosingJobActionRequest, ConfirmDosingJobActionResponse>, IDisposable
    {
        /// <summary>
        /// Provides access to logging functionality.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IDosingJobListExecutor _dosingJobListExecutor;

        private readonly IDosingJobListValidator _dosingJobListValidator;

        /// <summary>
        /// A flag which indicates if this instance is already disposed or not.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfirmDosingJobActionCommand"/> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if one of the parameters is null.
        /// </exception>
        public ConfirmDosingJobActionCommand(IDosingJobListExecutor dosingJobListExecutor, IDosingJobListValidator dosingJobListValidator)
        {
            this._dosingJobListExecutor = ParameterHelper.ThrowIfNull(dosingJobListExecutor, "dosingJobListExecutor");
            this._dosingJobListValidator = ParameterHelper.ThrowIfNull(dosingJobListValidator, "dosingJobListValidator");
        }

        /// <summary>
        /// Executes the specified request in the context of a synchronous command.
        /// </summary>
        /// <param name="request">The web service request.</param>
        /// <returns>
        /// The corresponding response on the request.
        /// </returns>
        public override ConfirmDosingJobActionResponse Execute(ConfirmDosingJobActionRequest request)
        {
            // Only SpectraOperationRefusedException is turned into an error response. Any other
            // exception leaves this method.
            try
            {
                // Validate and execute method
                switch (request.ExecutedDosingJobAction)
                {
                    // A non-empty message from the validator rejects the request before the
                    // executor is told that a vial was placed.
                    case DosingJobActionType.PlaceVial:
                        // Validate the vial.
                        var errorMessage = this._dosingJobListValidator.ValidateVialName(request.ActionItem);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            return CreateErrorResponse(errorMessage);
                        }

                        this._dosingJobListExecutor.ConfirmVialPlaced(request.ActionItem);
                        break;

                    // The remove and head actions carry no item to check and are passed straight
                    // to the executor.
                    case DosingJobActionType.RemoveVial:
                        this._dosingJobListExecutor.ConfirmVialRemoved();
                        break;

                    case DosingJobActionType.PlaceDosingHead:
                        this._dosingJobListExecutor.ConfirmDosingHeadPlaced();
                        break;

                    case DosingJobActionType.RemoveDosingHead:
                        this._dosingJobListExecutor.ConfirmDosingHeadRemoved();
                        break;
                }

                // Action values not listed above also reach this line and get a success response
                // without any executor call.
                return CreateResponse(string.Empty);
            }
            catch (SpectraOperationRefusedException ex)
            {
                // The exception details go only to the log, at warning level. The caller receives
                // a fixed generic message.
                Logger.LogSpectraException(Level.Warn, "Confirm dosing job action failed.", ex);

                return CreateErrorResponse(WebServiceValidationResources.UnexpectedCommandExecutionFailure);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // No resources are held, so disposing only records the flag.
                    this._disposed = true;
                }
            }
        }
    }
}
