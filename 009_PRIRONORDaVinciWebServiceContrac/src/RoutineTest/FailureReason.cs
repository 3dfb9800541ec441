using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
	/// <summary>The failure reason for automated routine tests.</summary>
	[MultilineDescription("The failure reason for automated routine tests.")]
	[XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	public enum FailureReason
	{
		/// <summary>An unspecified/unknown error occurred.</summary>
		[MultilineDescription("An unspecified/unknown error occurred.")]
		Error,

		/// <summary>The execution was canceled by the user.</summary>
		[MultilineDescription("The execution was canceled by the user.")]
		Canceled,

		/// <summary>The execution timed out.</summary>
		[MultilineDescription("The execution timed out.")]
		Timeout,

		/// <summary>The current weight is out of specification.</summary>
		[MultilineDescription("The current weight is out of specification.")]
		OutOfSpecification,

		/// <summary>Error because of overload.</summary>
		[MultilineDescription("Error because of overload.")]
		Overload,

		/// <summary>Error because of underload.</summary>
		[MultilineDescription("Error because of underload.")]
		Underload,

		/// <summary>Error because of negative gross weight for tare.</summary>
		[MultilineDescription("Error because of negative gross weight for tare.")]
		NegativeGrossWeight,

		/// <summary>Error because of above zero range.</summary>
		[MultilineDescription("Error because of above zero range.")]
		AboveZeroRange,

		/// <summary>Error because of below zero range.</summary>
		[MultilineDescription("Error because of below zero range.")]
		BelowZeroRange
	}
}
