using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DraftShields
{
	/// <summary>Draft shield identifiers.</summary>
	[MultilineDescription("Draft shield identifiers.")]
	[XmlType(TypeName = "DraftShieldIdentifier", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DraftShieldIdentifier
	{
		/// <summary>Left outer door.</summary>
		[MultilineDescription("Left outer door.")]
		LeftOuter,

		/// <summary>Right outer door.</summary>
		[MultilineDescription("Right outer door.")]
		RightOuter,

		/// <summary>Left inner door.</summary>
		[MultilineDescription("Left inner door.")]
		LeftInner,

		/// <summary>Right inner door.</summary>
		[MultilineDescription("Right inner door.")]
		RightInner,

		/// <summary>Top door.</summary>
		[MultilineDescription("Top door.")]
		Top,

		/// <summary>Radial door.</summary>
		[MultilineDescription("Radial door.")]
		Radial,

		/// <summary>Flap door.</summary>
		[MultilineDescription("Flap door.")]
		Flap,

		[MultilineDescription("The primary mass-spec door.")]
		PrimaryMassSpec,

		[MultilineDescription("The secondary mass-spec door.")]
		SecondaryMassSpec,

		[MultilineDescription("The weighing door.")]
		Weighing,

		[MultilineDescription("The weighing reference door.")]
		WeighingRef,

		[MultilineDescription("The light reference A door.")]
		LightRefA,

		[MultilineDescription("The light reference B door.")]
		LightRefB,

		[MultilineDescription("The mid-range door.")]
		MidRange,

		[MultilineDescription("The second radial door.")]
		Radial2,
	}
}
