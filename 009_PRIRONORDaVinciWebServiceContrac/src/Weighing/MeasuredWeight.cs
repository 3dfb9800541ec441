using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.Spectra.WebService;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.Weighing
{
    /// <summary>
    /// The measured weight.
    /// </summary>
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The measured weight.")]
    public class MeasuredWeight : ValueWithUnit
    {
        #region publics

        /// <summary>
        /// Gets or sets the name of the custom unit.
        /// </summary>
        /// <value>The name of the custom unit.</value>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("The name of the custom unit.")]
        public string CustomUnitName { get; set; }

        #endregion
    }
}
