namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Common;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;

  /// <summary>
  /// The response to the IToleranceProfileService.GetListOfProfiles request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the IToleranceProfileService.GetListOfProfiles request.")]
  public class GetListOfProfilesResponse : BaseResponse
  {
    /// <summary>
    /// The names of the configured tolerance profiles.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The names of the configured tolerance profiles.")]
    public string[] ToleranceProfileNames { get; set; }
  }
}
