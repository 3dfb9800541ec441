using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
	/// <summary>The MCLink service.</summary>
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IMCLinkService
	{
		/// <summary>
		/// Retrieves the current authentication information. This information is necessary for the <see cref="Authenticate"/>
		/// method, so the calling user proves that he knows the current passphrase. This random challenge can only be used
		/// one. For the next authentication, a new request has to be made.
		/// </summary>
		/// <param name="requestAuthenticationInformationRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "RequestAuthenticationInformation", ReplyAction = "")]
		RequestAuthenticationInformationResponse RequestAuthenticationInformation(RequestAuthenticationInformationRequest requestAuthenticationInformationRequest);

		/// <summary>Authenticates the calling client.</summary>
		/// <param name="authenticateRequest">The authenticate request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "Authenticate", ReplyAction = "")]
		AuthenticationResponse Authenticate(AuthenticateRequest authenticateRequest);

		/// <summary>Controls the internal weights.</summary>
		/// <param name="controlInternalWeightsRequest">The control internal weights request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "ControlInternalWeights", ReplyAction = "")]
		ControlInternalWeightsResponse ControlInternalWeights(ControlInternalWeightsRequest controlInternalWeightsRequest);
	}
}
