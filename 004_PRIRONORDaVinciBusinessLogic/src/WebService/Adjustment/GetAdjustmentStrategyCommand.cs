namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;

    /// <summary>
    /// Command for get adjustment strategy.
    /// </summary>
    internal class GetAdjustmentStrategyCommand : SyncCommand<GetAdjustmentStrategyRequest, GetAdjustmentStrategyResponse>
    {
        private readonly IGetAdjustmentStrategyResponseFactory _getAdjustmentFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetAdjustmentStrategyCommand"/> class.
        /// </summary>
        /// <param name="adjustmentStrategyResponseFactory">
        /// The adjustment strategy response factory.
        /// </param>
        public GetAdjustmentStrategyCommand(IGetAdjustmentStrategyResponseFactory adjustmentStrategyResponseFactory)
        {
            _getAdjustmentFactory = adjustmentStrategyResponseFactory;
        }

        /// <summary>
        /// Execution method for 'GetAdjustmentStrategyCommand'.
        /// </summary>
        /// <param name="request">
        /// Contains input data for the request.
        /// </param>
        /// <returns>
        /// The response for command.
        /// </returns>
        public override GetAdjustmentStrategyResponse Execute(GetAdjustmentStrategyRequest request)
        {
            // The request carries no filter, so it is ignored and the response depends only on the
            // current configuration.
            GetAdjustmentStrategyResponse response = _getAdjustmentFactory.CreateGetAdjustmentStrategyResponse();
            return response;
        }
    }
}
