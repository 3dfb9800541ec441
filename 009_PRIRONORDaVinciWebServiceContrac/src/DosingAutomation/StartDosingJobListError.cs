using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The start dosing job list errors.</summary>
	[MultilineDescription("The start dosing job list errors.")]
	[SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is a false positive. The enum values are not powers of two.")]
	[XmlType(TypeName = "StartDosingJobListError", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum StartDosingJobListError
	{
		/// <summary>No automated dosing task found.</summary>
		[MultilineDescription("No automated dosing task found.")]
		NoAutomatedDosingTaskFound,

		/// <summary>The dosing task method is locked.</summary>
		[MultilineDescription("The dosing task method is locked.")]
		DosingTaskMethodIsLocked,

		/// <summary>The dosing position is undefined.</summary>
		[MultilineDescription("The dosing position is undefined.")]
		DosingPositionUndefined,

		/// <summary>The vial detect position is undefined.</summary>
		[MultilineDescription("The vial detect position is undefined.")]
		VialDetectPositionUndefined,

		/// <summary>Hardware not supported by dosing automation service.</summary>
		[MultilineDescription("Hardware not supported by dosing automation service.")]
		HardwareNotSupportedByDosingAutomationService,
		[XmlIgnore] NoDosingTask = NoAutomatedDosingTaskFound,
		[XmlIgnore] MethodLocked = DosingTaskMethodIsLocked,
		[XmlIgnore] DosingPositionNotDefined = DosingPositionUndefined,
	}
}
