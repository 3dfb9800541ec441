using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing job action errors.</summary>
	[MultilineDescription("The dosing job action errors.")]
	[XmlType(TypeName = "DosingJobListError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingJobListError
	{
		/// <summary>The placed vial is invalid.</summary>
		[MultilineDescription("The placed vial is invalid.")]
		PlacedVialInvalid,

		/// <summary>The dosing job list execution was aborted due to invalid user interaction.</summary>
		[MultilineDescription("The dosing job list execution was aborted due to invalid user interaction.")]
		AbortedDueToRefusedInteraction,

		/// <summary>The dosing head reading failed.</summary>
		[MultilineDescription("The dosing head reading failed.")]
		ErrorReadingDosingHead,

		/// <summary>The dosing lift is blocked.</summary>
		[MultilineDescription("The dosing lift is blocked.")]
		DosingLiftBlocked,

		/// <summary>The head coupling operation failed.</summary>
		[MultilineDescription("The head coupling operation failed.")]
		HeadCouplingOperationError,

		/// <summary>An adjustment failed.</summary>
		[MultilineDescription("An adjustment failed.")]
		AdjustmentFailed,

		/// <summary>A door could not be opened.</summary>
		[MultilineDescription("A door could not be opened.")]
		DoorOpeningError,

		/// <summary>A door could not be closed.</summary>
		[MultilineDescription("A door could not be closed.")]
		DoorClosingError,

		/// <summary>An go to home error occurred (details in abort reasons).</summary>
		[MultilineDescription("An go to home error occurred (details in abort reasons).")]
		GoToHomeError,

		/// <summary>An unexpected error occurred.</summary>
		[MultilineDescription("An unexpected error occurred.")]
		UnexpectedError,

		[MultilineDescription("The dosing failed.")]
		DosingError,

		[MultilineDescription("The dosing head failed.")]
		DosingHeadError,

		[MultilineDescription("The lift movement failed.")]
		LiftMovementError,
	}
}
