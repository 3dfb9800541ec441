using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;


namespace PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile
{
  /// <summary>
  /// The tolerance profile service.
  /// </summary>
  [ServiceContract (Namespace = Constants.XML_NAMESPACE)]
  [XmlSerializerFormat (SupportFaults = true)]
  [MultilineDescription ("The tolerance profile service.")]
  public interface IToleranceProfileService
  {
    /// <summary>
    /// Gets a list of the configured tolerance profiles.
    /// </summary>
    /// <param name="getListOfProfilesRequest">The GetListOfProfiles request.</param>
    /// <returns>The GetListOfProfiles response.</returns>
    [OperationContract (Action = "GetListOfProfiles", ReplyAction = "")]
    [MultilineDescription ("Gets a list of the configured tolerance profiles.")]
    GetListOfProfilesResponse GetListOfProfiles (GetListOfProfilesRequest getListOfProfilesRequest);

    /// <summary>
    /// Gets the tolerance profile of the currently active task and its method.
    /// </summary>
    /// <param name="getActiveProfileRequest">The GetActiveProfile request message.</param>
    /// <returns>The GetActiveProfile response message.</returns>
    [OperationContract (Action = "GetActiveProfile", ReplyAction = "")]
    [MultilineDescription ("Gets the tolerance profile of the currently active task and its method.")]
    GetActiveProfileResponse GetActiveProfile (GetActiveProfileRequest getActiveProfileRequest);

    /// <summary>
    /// Sets the tolerance profile for the currently active task and its method.
    /// </summary>
    /// <param name="setActiveProfileRequest">The SetActiveProfile request message.</param>
    /// <returns>The SetActiveProfile response message.</returns>
    [OperationContract (Action = "SetActiveProfile", ReplyAction = "")]
    [MultilineDescription ("Sets the tolerance profile for the currently active task and its method.")]
    SetActiveProfileResponse SetActiveProfile (SetActiveProfileRequest setActiveProfileRequest);

    /// <summary>
    /// Gets the settings of the specified tolerance profile.
    /// </summary>
    /// <param name="getSettingsRequest">The Get Settings request.</param>
    /// <returns>The Get Settings response.</returns>
    [OperationContract (Action = "GetSettings", ReplyAction = "")]
    [MultilineDescription ("Gets the settings of the specified tolerance profile.")]
    GetSettingsResponse GetSettings (GetSettingsRequest getSettingsRequest);
  }
}
