using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing job action types.</summary>
	[MultilineDescription("The dosing job action types.")]
	[XmlType(TypeName = "DosingJobActionType", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingJobActionType
	{
		/// <summary>Place the dosing head.</summary>
		[MultilineDescription("Place the dosing head.")]
		PlaceDosingHead,

		/// <summary>Remove the dosing head.</summary>
		[MultilineDescription("Remove the dosing head.")]
		RemoveDosingHead,

		/// <summary>Place the vial.</summary>
		[MultilineDescription("Place the vial.")]
		PlaceVial,

		/// <summary>Remove the vial.</summary>
		[MultilineDescription("Remove the vial.")]
		RemoveVial,

		/// <summary>Wait for currently running adjustment to finish.</summary>
		[MultilineDescription("Wait for currently running adjustment to finish.")]
		WaitForAdjustmentToFinish
	}
}
