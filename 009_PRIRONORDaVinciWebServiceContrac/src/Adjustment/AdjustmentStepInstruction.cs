namespace PRIRONOR.DaVinci.WebServiceContracts.Adjustment
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The adjustment step instruction.
    /// </summary>
    [XmlType(
        TypeName = "AdjustmentStepInstruction",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The adjustment step instruction." })]
    public enum AdjustmentStepInstruction
    {
        /// <summary>
        ///     Place the test weight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Place the test weight on the weighing pan." })]
        PlaceTestWeight,

        /// <summary>
        ///     Remove the test weight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Remove the test weight from the weighing pan." })]
        RemoveTestWeight,

        /// <summary>
        ///     The adjustment is finished.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The adjustment is finished." })]
        Finished,
        [XmlIgnore] PutTestWeight = PlaceTestWeight,
        [XmlIgnore] AdjustmentFinished = Finished,
    }
}
