namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Interface for a sync command. 
    /// </summary>
    /// <typeparam name="TRequest"></typeparam>
    /// <typeparam name="TResponse"></typeparam>
    interface ISyncCommand<TRequest, TResponse> : ICommand
    {
        /// <summary>
        /// Executes the command and returns the response.
        /// </summary>
        /// <param name="request">The request.</param>
        TResponse Execute(TRequest request);
    }
}
