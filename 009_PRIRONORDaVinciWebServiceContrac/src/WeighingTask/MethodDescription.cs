using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The method description.
    /// </summary>
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The method description.")]
    public class MethodDescription
    {
        #region publics

        /// <summary>
        /// Gets or sets the name of the method.
        /// </summary>
        /// <value>The name.</value>
        [MultilineDescription("The name of the method.")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the method.
        /// </summary>
        /// <value>The type of the method.</value>
        [MultilineDescription("The type of the method.")]
        public MethodType MethodType { get; set; }

        #endregion
    }
}
