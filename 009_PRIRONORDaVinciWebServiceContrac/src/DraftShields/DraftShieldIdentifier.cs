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
		PrimaryMassSpec = LeftOuter,

		[MultilineDescription("The secondary mass-spec door.")]
		SecondaryMassSpec = RightOuter,

		[MultilineDescription("The weighing door.")]
		Weighing = LeftInner,

		[MultilineDescription("The weighing reference door.")]
		WeighingRef = RightInner,

		[MultilineDescription("The light reference A door.")]
		LightRefA = Top,

		[MultilineDescription("The light reference B door.")]
		LightRefB = Flap,

		[MultilineDescription("The mid-range door.")]
		MidRange = Radial,

		[MultilineDescription("The second radial door.")]
		Radial2 = Radial,
	}
}
