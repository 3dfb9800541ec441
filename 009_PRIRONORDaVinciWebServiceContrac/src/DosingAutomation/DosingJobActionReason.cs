using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing job action reasons.</summary>
	[MultilineDescription("The dosing job action reasons.")]
	[XmlType(TypeName = "DosingJobActionReason", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingJobActionReason
	{
		/// <summary>The dosing job setup.</summary>
		[MultilineDescription("The dosing job setup.")]
		DosingJobSetup,

		/// <summary>The dosing head is invalid.</summary>
		[MultilineDescription("The dosing head is invalid.")]
		DosingHeadInvalid,

		/// <summary>The no vial detect error.</summary>
		[MultilineDescription("The no vial detect error.")]
		NoVialDetectedError,

		/// <summary>An adjustment is pending and needs to be performed.</summary>
		[MultilineDescription("An adjustment is pending and needs to be performed.")]
		AdjustmentPending,

		[MultilineDescription("No action needed.")]
		None,

		[MultilineDescription("The vial position is empty.")]
		EmptyVialPosition,

		[MultilineDescription("The dosing job has validation errors.")]
		ValidationErrors,
	}
}
