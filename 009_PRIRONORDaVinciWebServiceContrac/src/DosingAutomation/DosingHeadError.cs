using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing head errors.</summary>
	[MultilineDescription("The dosing head errors.")]
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is a false positive. The enum values are not powers of two.")]
	[XmlType(TypeName = "DosingHeadError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum DosingHeadError
	{
		/// <summary>The substance on the attached head does not match with the method settings.</summary>
		[MultilineDescription("The substance on the attached head does not match with the method settings.")]
		SubstanceDoesNotMatch,

		/// <summary>The dosing head has insufficient substance quantity.</summary>
		[MultilineDescription("The dosing head has insufficient substance quantity.")]
		InsufficientSubstanceQuantity,

		/// <summary>The dosing limit is exceeded.</summary>
		[MultilineDescription("The dosing limit is exceeded.")]
		DosingLimitExceeded,

		/// <summary>The dosing head has some corrupt data.</summary>
		[MultilineDescription("The dosing head has some corrupt data.")]
		CorruptDosingHeadData,

		/// <summary>The dosing head has a incompatible data version.</summary>
		[MultilineDescription("The dosing head has a incompatible data version.")]
		IncompatibleDataVersion,

		/// <summary>The substance is expired.</summary>
		[MultilineDescription("The substance is expired.")]
		SubstanceExpired
	}
}
