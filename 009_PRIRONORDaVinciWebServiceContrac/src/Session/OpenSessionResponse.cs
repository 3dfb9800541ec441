namespace PRIRONOR.DaVinci.WebServiceContracts.Session
{
  using System.Linq;

  using PRIRONOR.DaVinci.Tools.MultilineDescription;
  using PRIRONOR.DaVinci.WebServiceContracts.Responses;
  using PRIRONOR.Spectra.WebService;


  /// <summary>
  /// The response to the ISessionService.OpenSession request.
  /// </summary>
  [MessageContract(WrapperNamespace = NamespaceConstants.XprXsrV03)]
  [MultilineDescription("The response to the ISessionService.OpenSession request.")]
  public class OpenSessionResponse : BaseResponse
  {
    /// <summary>
    /// The encrypted session ID as base64-encoded string. The session ID is encrypted with the following settings: 1. Encryption algorithm: Aes. 2. Algorithm mode: Ecb mode. 3. Encryption key: Generated from the web service client session password hash (PBKDF2 algorithm). 4. Encryption key length: 128 bit. 5. Block size: 128 bit.
    /// </summary>
    [MessageBodyMember(Order = 2)]
    [MultilineDescription("The encrypted session ID as base64-encoded string. The session ID is encrypted with the following settings: 1. Encryption algorithm: Aes. 2. Algorithm mode: Ecb mode. 3. Encryption key: Generated from the web service client session password hash (PBKDF2 algorithm). 4. Encryption key length: 128 bit. 5. Block size: 128 bit.")]
    public string SessionId { get; set; }

    /// <summary>
    /// The salt (32 byte) as base64-encoded string.
    /// </summary>
    [MessageBodyMember(Order = 3)]
    [MultilineDescription("The salt (32 byte) as base64-encoded string.")]
    public string Salt { get; set; }
  }
}
