using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
	/// <summary>The draft shield service.</summary>
	[MultilineDescription("The draft shield service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IDraftShieldsService
	{
		/// <summary>Gets the position(s) of the draft shield(s).</summary>
		/// <param name="getPositionRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "GetPosition", ReplyAction = "")]
		[MultilineDescription("Gets the position(s) of the draft shield(s).")]
		GetPositionResponse GetPosition(GetPositionRequest getPositionRequest);

		/// <summary>Sets the position(s) of the draft shield(s).</summary>
		/// <param name="setPositionRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "SetPosition", ReplyAction = "")]
		[MultilineDescription("Sets the position(s) of the draft shield(s).")]
		SetPositionResponse SetPosition(SetPositionRequest setPositionRequest);
	}
}
