using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing head types.</summary>
	[MultilineDescription("The dosing head types.")]
	[XmlType(TypeName = "DosingHeadType", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingHeadType
	{
		/// <summary>The powder head type.</summary>
		[MultilineDescription("The powder head type.")]
		Powder,

		/// <summary>The liquid head type.</summary>
		[MultilineDescription("The liquid head type.")]
		Liquid
	}
}
