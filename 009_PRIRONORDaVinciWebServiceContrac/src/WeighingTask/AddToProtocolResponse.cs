namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Requests;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;

  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IWeighingTaskService.AddToProtocol request.
  /// </summary>
  [MessageContract]
  [MultilineDescription("The response to the IWeighingTaskService.AddToProtocol request.")]
  public class AddToProtocolResponse : BaseResponse
  {
    /// <summary>
    /// The result output.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The result output.")]
    public ResultOutput? ResultOutput { get; set; }

    /// <summary>
    /// The weighing item.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The weighing item.")]
    public WeighingItem WeighingItem { get; set; }
  }
}
