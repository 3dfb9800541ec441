namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The result of the adjustment.
    /// </summary>
    [XmlType(
        TypeName = "AdjustmentResult",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The result of the adjustment." })]
    public enum AdjustmentResult
    {
        /// <summary>
        ///     Adjustment not yet finished.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The adjustment outcome is not known because it is not yet finished." })]
        Unknown,

        /// <summary>
        ///     Done.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The adjustment is finished." })]
        Done,

        /// <summary>
        ///     Failed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The adjustment failed." })]
        Failed,

        /// <summary>
        ///     Canceled.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The adjustment was canceled." })]
        Canceled,
        [XmlIgnore] Successful = Done,
    }
}
