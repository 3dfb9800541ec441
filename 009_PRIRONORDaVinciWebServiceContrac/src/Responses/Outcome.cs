using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Responses
{
	/// <summary>The outcome of a request.</summary>
	[MultilineDescription("The outcome of a request.")]
	[XmlType(TypeName = "Outcome", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum Outcome
	{
		/// <summary>The request succeeded.</summary>
		[MultilineDescription("The request succeeded.")]
		Success,

		/// <summary>The request was canceled.</summary>
		[MultilineDescription("The request was canceled.")]
		Canceled,

		/// <summary>The request timed out.</summary>
		[MultilineDescription("The request timed out.")]
		Timeout,

		/// <summary>The request failed.</summary>
		[MultilineDescription("The request failed.")]
		Error
	}
}
