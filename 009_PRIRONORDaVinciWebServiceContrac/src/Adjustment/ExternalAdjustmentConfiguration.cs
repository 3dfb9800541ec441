using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>Represents the external adjustment configuration.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The external adjustment configuration.")]
    public class ExternalAdjustmentConfiguration : BaseAdjustmentConfiguration
    {
    }
}
