using PRIRONOR.Spectra.WebService;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  /// <summary>
  /// The session service.
  /// </summary>
  [ServiceContract (Namespace = Constants.XML_NAMESPACE)]
  [XmlSerializerFormat (SupportFaults = true)]  
  [MultilineDescription ("The session service.")]
  public interface ISessionService
  {
    /// <summary>
    /// Opens a new session.
    /// </summary>
    /// <param name="openSessionRequest">The open session request.</param>
    /// <returns>The open session response.</returns>
    [OperationContract (Action = "OpenSession", ReplyAction = "")]
    [MultilineDescription ("Opens a new session.")]
    OpenSessionResponse OpenSession (OpenSessionRequest openSessionRequest);

    /// <summary>
    /// Closes the specified session.
    /// </summary>
    /// <param name="closeSessionRequest">The close session request.</param>
    /// <returns>The close session response.</returns>
    [OperationContract (Action = "CloseSession", ReplyAction = "")]
    [MultilineDescription ("Closes the specified session.")]
    [FaultContract (typeof (SessionIdFault))]
    CloseSessionResponse CloseSession (CloseSessionRequest closeSessionRequest);

    /// <summary>
    /// Cancels pending requests.
    /// </summary>
    /// <param name="cancelRequest">The cancel request.</param>
    /// <returns>The cancel response.</returns>
    [OperationContract (Action = "Cancel", ReplyAction = "")]
    [MultilineDescription ("Cancels pending requests.")]
    [FaultContract (typeof (SessionIdFault))]
    CancelResponse Cancel (CancelRequest cancelRequest); 
  }
}
