using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
	/// <summary>The opening side of the draft shield.</summary>
	[MultilineDescription("The opening side of the draft shield.")]
	[XmlType(TypeName = "OpeningSide", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum OpeningSide
	{
		/// <summary>The right draft shield is open.</summary>
		[MultilineDescription("The right draft shield is open.")]
		OpenRight,

		/// <summary>The left draft shield is open.</summary>
		[MultilineDescription("The left draft shield is open.")]
		OpenLeft
	}
}
