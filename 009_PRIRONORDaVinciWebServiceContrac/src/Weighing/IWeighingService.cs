using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
  /// <summary>
  /// The weighing service.
  /// </summary>
  [ServiceContract (Namespace = Constants.XML_NAMESPACE)]
  [XmlSerializerFormat (SupportFaults = true)]
  [MultilineDescription ("The weighing service.")]
  public interface IWeighingService
  {
    /// <summary>
    /// Retrieves weight values until the GetWeight request is canceled. The values can be 
    /// retrieved with INotificationService.GetNotifications.
    /// </summary>
    /// <param name="getWeightRepeatedAsyncRequest">The GetWeightRepeatedAsync request.</param>
    /// <returns>The GetWeightRepeatedAsync response.</returns>
    [OperationContract (Action = "GetWeightRepeatedAsync", ReplyAction = "")]
    [MultilineDescription ("Retrieves weight values until the GetWeight request is canceled. The values can be " +
                           "retrieved with INotificationService.GetNotifications.")]
    GetWeightRepeatedAsyncResponse GetWeightRepeatedAsync (GetWeightRepeatedAsyncRequest getWeightRepeatedAsyncRequest);


    /// <summary>
    /// Retrieves one weight value. The value can be retrieved with INotificationService.GetNotifications.
    /// </summary>
    /// <param name="getWeightAsyncRequest">The GetWeightAsync request.</param>
    /// <returns>The GetWeightAsync response.</returns>
    [OperationContract (Action = "GetWeightAsync", ReplyAction = "")]
    [MultilineDescription ("Retrieves one weight value. The value can be retrieved with INotificationService.GetNotifications.")]
    GetWeightAsyncResponse GetWeightAsync (GetWeightAsyncRequest getWeightAsyncRequest);

    /// <summary>
    /// Retrieves one weight value. The weight is returned within the response.
    /// </summary>
    /// <param name="getWeightRequest">The GetWeight request.</param>
    /// <returns>The GetWeight response.</returns>
    [OperationContract (Action = "GetWeight", ReplyAction = "")]
    [MultilineDescription ("Retrieves one weight value. The weight is returned within the response.")]
    GetWeightResponse GetWeight (GetWeightRequest getWeightRequest);

    /// <summary>
    /// Zeroes the weighing device.
    /// </summary>
    /// <param name="zeroRequest">The zero request.</param>
    /// <returns>The zero response.</returns>
    [OperationContract (Action = "Zero", ReplyAction = "")]
    [MultilineDescription ("Zeroes the weighing device.")]
    ZeroResponse Zero (ZeroRequest zeroRequest);

    /// <summary>
    /// Tares the weighing device.
    /// </summary>
    /// <param name="tareRequest">The tare request.</param>
    /// <returns>The tare response.</returns>
    [OperationContract (Action = "Tare", ReplyAction = "")]
    [MultilineDescription ("Tares the weighing device.")]
    TareResponse Tare (TareRequest tareRequest);

    /// <summary>
    /// Sets the pretare value.
    /// </summary>
    /// <param name="setPretareValueRequest">The SetPretareValue request.</param>
    /// <returns>The SetPretareValue response.</returns>
    [OperationContract (Action = "SetPretareValue", ReplyAction = "")]
    [MultilineDescription ("Sets the pretare value.")]
    SetPretareValueResponse SetPretareValue (SetPretareValueRequest setPretareValueRequest);

    /// <summary>
    /// Clears the pretare value.
    /// </summary>
    /// <param name="clearPretareValueRequest">The ClearPretareValue request.</param>
    /// <returns>The ClearPretareValue response.</returns>
    [OperationContract (Action = "ClearPretareValue", ReplyAction = "")]
    [MultilineDescription ("Clears the pretare value.")]
    ClearPretareValueResponse ClearPretareValue (ClearPretareValueRequest clearPretareValueRequest);

  }
}
