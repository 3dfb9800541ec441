namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Writable side of ILabXContextReader. The decimal type keeps every decimal place that is set.
    /// </summary>
    public interface ILabXContextWriter : ILabXContextReader
    {
        /// <summary>
        /// It's neccessary to have weight value (for dialogs and test result)
        /// with all decimal places for some units (e. g. ug).
        /// </summary>
        decimal BalanceUnitInputReferenceWeightValue { get; set; }
    }
}
