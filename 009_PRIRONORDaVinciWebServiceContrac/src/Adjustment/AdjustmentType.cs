namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The type of adjustment.
    /// </summary>
    [XmlType(
        Namespace = ServiceContractConstants.Namespace,
        IncludeInSchema = true)]
    [MultilineDescription(
        Lines = new[] { "The type of adjustment." })]
    public enum AdjustmentType
    {
        /// <summary>
        ///     No adjustment
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No adjustment." })]
        None = -1,

        /// <summary>
        ///     Internal adjustment.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Internal adjustment." })]
        Internal,

        /// <summary>
        ///     External adjustment.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "External adjustment." })]
        External,
        [XmlIgnore] NoAdjustment = None,
    }
}
