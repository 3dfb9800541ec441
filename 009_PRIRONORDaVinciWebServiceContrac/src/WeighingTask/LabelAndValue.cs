using PRIRONOR.DaVinci.Tools.MultilineDescription;
using System.Xml.Serialization;

namespace PRIRONOR.DaVinci.WebServiceContracts.WeighingTask
{
    /// <summary>
    /// The field ID, label, and value.
    /// </summary>
    [XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The field ID, label, and value.")]
    public class LabelAndValue
    {
        #region publics

        /// <summary>
        /// Gets or sets the label field id.
        /// </summary>
        /// <value>The label field id.</value>
        [MultilineDescription("The field ID.")]
        public LabelFieldId Id { get; set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        [MultilineDescription("The label of the field.")]
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [MultilineDescription("The value of the field.")]
        public string Value { get; set; }

        #endregion
    }
}
