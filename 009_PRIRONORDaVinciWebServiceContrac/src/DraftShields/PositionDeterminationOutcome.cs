using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
	/// <summary>The outcome of the determination of the draft shield position.</summary>
	[MultilineDescription("The outcome of the determination of the draft shield position.")]
	[XmlType(TypeName = "PositionDeterminationOutcome", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum PositionDeterminationOutcome
	{
		/// <summary>The draft shield was successfully determined.</summary>
		[MultilineDescription("The draft shield was successfully determined.")]
		Success,

		/// <summary>The draft shield is in a moving state. Note: This state occurs only for radial draft shields.</summary>
		[MultilineDescription("The draft shield is in a moving state. Note: This state occurs only for radial draft shields.")]
		Intermediate,

		/// <summary>The draft shield is blocked or in error state.</summary>
		[MultilineDescription("The draft shield is blocked or in error state.")]
		Error,

		[MultilineDescription("The position could not be determined.")]
		NotDetermined,
	}
}
