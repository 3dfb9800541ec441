using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.MCLink
{
	/// <summary>Internal weights action.</summary>
	[XmlType(TypeName = "InternalWeightsAction", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum InternalWeightsAction
	{
		/// <summary>
		/// Lower internal weights.
		/// </summary>
		Lower,

		/// <summary>
		///  Raise internal weights.
		/// </summary>
		Raise,
		[XmlIgnore] Load = Lower,
		[XmlIgnore] Unload = Raise,
	}
}
