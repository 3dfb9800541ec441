namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using PRIRONOR.DaVinci.WebServiceContracts.Requests;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;

    /// <summary>
    /// Synchronous command.
    /// </summary>
    /// <typeparam name="TRequest">
    /// The type that is sent to MADAME via web service as request.
    /// </typeparam>
    /// <typeparam name="TResponse">
    /// The Type that is sent from MADAME via web service as response.
    /// </typeparam>
    internal abstract class SyncCommand<TRequest, TResponse> : ISyncCommand<TRequest, TResponse>
        where TRequest : BaseRequest
        where TResponse : BaseResponse, new()
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="request">
        /// Contains input data for the request.
        /// </param>
        /// <returns>
        /// The command's response.
        /// </returns>
        public abstract TResponse Execute(TRequest request);

        /// <summary>
        /// Requests command cancellation.
        /// </summary>
        public virtual void RequestCancel()
        {
        }

        /// <summary>
        /// Create a response indicating a time out.
        /// </summary>
        /// <returns>
        /// The new timeout response.
        /// </returns>
        protected static TResponse CreateTimeoutResponse()
        {
            // The new() constraint on TResponse lets these helpers build any response type with
            // only its Outcome set.
            TResponse response = new TResponse { Outcome = Outcome.Timeout };
            return response;
        }

        /// <summary>
        /// Create a response indicating success.
        /// </summary>
        /// <returns>
        /// The new success response.
        /// </returns>
        protected static TResponse CreateSuccessResponse()
        {
            TResponse response = new TResponse { Outcome = Outcome.Success };
            return response;
        }

        /// <summary>
        /// Create a response indicating an error.
        /// </summary>
        /// <param name="errorMessage">
        /// The error message.
        /// </param>
        /// <returns>
        /// The new error response with the supplied error message.
        /// </returns>
        protected static TResponse CreateErrorResponse(string errorMessage)
        {
            // The message is stored as given; null or empty is not rejected here.
            TResponse response = new TResponse { Outcome = Outcome.Error, ErrorMessage = errorMessage };
            return response;
        }

        /// <summary>
        /// Create a response. The response will indicate an error if the supplied error message is not empty.
        /// </summary>
        /// <param name="optionalErrorMessage">
        /// The optional error message.
        /// </param>
        /// <returns>
        /// The <typeparamref name="TResponse"/> response.
        /// </returns>
        protected static TResponse CreateResponse(string optionalErrorMessage)
        {
            // A null or empty message counts as success. Any other text, even whitespace, produces
            // an Error response.
            return !string.IsNullOrEmpty(optionalErrorMessage)
                       ? CreateErrorResponse(optionalErrorMessage)
                       : new TResponse { Outcome = Outcome.Success };
        }
    }
}
