using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing job errors.</summary>
	[MultilineDescription("The dosing job errors.")]
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is a false positive. The enum values are not powers of two.")]
	[XmlType(TypeName = "DosingError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingError
	{
		/// <summary>Dosing lift is blocked.</summary>
		[MultilineDescription("Dosing lift is blocked.")]
		DosingLiftBlocked,

		/// <summary>Dosing lift led to a loadcell overload.</summary>
		[MultilineDescription("Dosing lift led to a loadcell overload.")]
		DosingLiftOverload,

		/// <summary>No vial detected.</summary>
		[MultilineDescription("No vial detected.")]
		NoVialDetected,

		/// <summary>The dosing position is not reachable.</summary>
		[MultilineDescription("The dosing position is not reachable.")]
		DosingPositionNotReachable,

		/// <summary>The static detection failed.</summary>
		[MultilineDescription("The static detection failed.")]
		StaticDetectionFailed,

		/// <summary>The tare aborted due to a negative gross weight.</summary>
		[MultilineDescription("The tare aborted due to a negative gross weight.")]
		TareNegativeGrossWeight,

		/// <summary>Tare aborted with under load.</summary>
		[MultilineDescription("Tare aborted with under load.")]
		TareUnderload,

		/// <summary>Tare aborted with overload.</summary>
		[MultilineDescription("Tare aborted with overload.")]
		TareOverload,

		/// <summary>Tare aborted with an unknown error.</summary>
		[MultilineDescription("Tare aborted with an unknown error.")]
		TareAborted,

		/// <summary>Current target weight + tare weight is &gt;= max balance capacity.</summary>
		[MultilineDescription("Current target weight + tare weight is >= max balance capacity.")]
		TargetWeightPlusTareWeightExceedBalanceCapacity,

		/// <summary>Error accessing the RFID tag.</summary>
		[MultilineDescription("Error accessing the RFID tag.")]
		RfidTagError,

		/// <summary>Error occurred on dosing head coupling operation (de-/coupling).</summary>
		[MultilineDescription("Error occurred on dosing head coupling operation (de-/coupling).")]
		HeadCouplingOperationError,

		/// <summary>Dosing aborted with powder too hard.</summary>
		[MultilineDescription("Dosing aborted with powder too hard.")]
		PowderTooHard,

		/// <summary>Dosing aborted with substance flow too low.</summary>
		[MultilineDescription("Dosing aborted with substance flow too low.")]
		SubstanceFlowTooLow,

		/// <summary>Dosing aborted because an underload was detected.</summary>
		[MultilineDescription("Dosing aborted because an underload was detected.")]
		DosingUnderload,

		/// <summary>Dosing aborted because an overload was detected.</summary>
		[MultilineDescription("Dosing aborted because an overload was detected.")]
		DosingOverload,

		/// <summary>Dosing failed with an error.</summary>
		[MultilineDescription("Dosing failed with an error.")]
		DosingError,

		/// <summary>Capture weight was not stable.</summary>
		[MultilineDescription("Capture weight was not stable.")]
		CaptureWeightNotStable,

		/// <summary>Capture weight aborted with overload.</summary>
		[MultilineDescription("Capture weight aborted with overload.")]
		CaptureWeightOverload,

		/// <summary>Capture weight aborted with under load.</summary>
		[MultilineDescription("Capture weight aborted with under load.")]
		CaptureWeightUnderload,

		/// <summary>Capture weight aborted with an alibi error.</summary>
		[MultilineDescription("Capture weight aborted with an alibi error.")]
		CaptureWeightAlibiError,

		/// <summary>Capture weight aborted with an alibi busy.</summary>
		[MultilineDescription("Capture weight aborted with an alibi busy.")]
		CaptureWeightAlibiBusy,

		/// <summary>Capture weight aborted with an unknown error.</summary>
		[MultilineDescription("Capture weight aborted with an unknown error.")]
		CaptureWeightFailed,

		/// <summary>The pump reported an error.</summary>
		[MultilineDescription("The pump reported an error.")]
		PumpError,

		/// <summary>The persisting has failed.</summary>
		[MultilineDescription("The persisting has failed.")]
		PersistingFailed
	}
}
