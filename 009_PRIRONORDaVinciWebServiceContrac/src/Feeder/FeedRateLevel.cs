using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Feeder
{
	/// <summary>The feed rate levels.</summary>
	[MultilineDescription("The feed rate levels.")]
	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Copy of generated code. Matching values are preferred here.")]
	[XmlType(TypeName = "FeedRateLevel", Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03", IncludeInSchema = true)]
	public enum FeedRateLevel
	{
		/// <summary>Feed rate level 4.</summary>
		[MultilineDescription("Feed rate level 4.")]
		Level4 = 4,

		/// <summary>Feed rate level 3.</summary>
		[MultilineDescription("Feed rate level 3.")]
		Level3 = 3,

		/// <summary>Feed rate level 2.</summary>
		[MultilineDescription("Feed rate level 2.")]
		Level2 = 2,

		/// <summary>Feed rate level 1.</summary>
		[MultilineDescription("Feed rate level 1.")]
		Level1 = 1
	}
}
