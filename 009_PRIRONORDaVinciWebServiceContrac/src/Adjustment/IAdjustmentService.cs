namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    using PRIRONOR.DaVinci.Tools.MultilineDescription;
    using PRIRONOR.Spectra.WebService;

    /// <summary>
    ///     The adjustment service.
    /// </summary>
    [ServiceContract(
        Namespace = ServiceContractConstants.Namespace)]
    [XmlSerializerFormat(
        SupportFaults = true)]
    [MultilineDescription(
        Lines = new[] { "The adjustment service." })]
    public interface IAdjustmentService
    {
        /// <summary>
        ///     Gets the current adjustment strategy.
        /// </summary>
        /// <param name="getAdjustmentStrategyRequest">
        ///     The request.
        ///     <remarks>This parameter is used for authentication.</remarks>
        /// </param>
        /// <returns>
        ///     The response with the adjustment strategy.
        /// </returns>
        [OperationContract(
            Action = "GetAdjustmentStrategy",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Gets the adjustment strategy, including settings." })]
        GetAdjustmentStrategyResponse GetAdjustmentStrategy(GetAdjustmentStrategyRequest getAdjustmentStrategyRequest);

        /// <summary>
        ///     Sets the adjustment strategy.
        /// </summary>
        /// <param name="setAdjustmentStrategyRequest">
        ///     The request (adjustment strategy).
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        [OperationContract(
            Action = "SetAdjustmentStrategy",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Sets the adjustment strategy, including settings." })]
        SetAdjustmentStrategyResponse
            SetAdjustmentStrategy(SetAdjustmentStrategyRequest setAdjustmentStrategyRequest);

        /// <summary>
        ///     Starts the internal / external adjustment asynchronously using the immediate start settings.
        /// </summary>
        /// <param name="startAdjustmentAsyncRequest">
        ///     The adjustment type (data).
        /// </param>
        /// <returns>
        ///     The response.
        /// </returns>
        /// <remarks>
        ///     If an adjustment is already running, an exception is thrown.
        /// </remarks>
        [OperationContract(
            Action = "StartAdjustmentAsync",
            ReplyAction = "*")]
        [MultilineDescription(
            Lines = new[] { "Starts the internal / external adjustment asynchronously." })]
        StartAdjustmentAsyncResponse StartAdjustmentAsync(StartAdjustmentAsyncRequest startAdjustmentAsyncRequest);
    }
}
