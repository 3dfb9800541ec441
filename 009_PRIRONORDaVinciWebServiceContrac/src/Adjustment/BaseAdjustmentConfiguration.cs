using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    /// <summary>The base class for the adjustment configuration.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The base class for the adjustment configuration.")]
    public class BaseAdjustmentConfiguration
    {
        /// <summary>Gets or sets the adjustment type.</summary>
        [MessageBodyMember]
        [MultilineDescription("The adjustment type.")]
        public AdjustmentType AdjustmentType { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the balance will switch to 'Blocked' state.
        ///     Cause: The adjustment was not performed or was performed with an error.
        ///     The balance has to be unblocked by a user who has the corresponding rights.
        /// </summary>
        [MessageBodyMember]
        [MultilineDescription(
            "A value indicating whether the balance will switch to 'Blocked' state. Cause: The adjustment was not performed or was performed with an error. The balance has to be unblocked by a user who has the corresponding rights."
            )]
        public bool BlockOnError { get; set; }

        /// <summary>Gets or sets a value indicating whether adjustment results will be printed on a strip printer.</summary>
        [MessageBodyMember]
        [MultilineDescription("A value indicating whether adjustment results will be printed on a strip printer.")]
        public bool ShouldPrintToStrip { get; set; }
    }
}
