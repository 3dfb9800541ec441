namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Read-only view of the value that ILabXContextWriter sets.
    /// </summary>
    public interface ILabXContextReader
    {
        /// <summary>
        /// It's neccessary to have weight value (for dialogs and test result)
        /// with all decimal places for some units (e. g. ug).
        /// </summary>
        decimal BalanceUnitInputReferenceWeightValue { get; }
    }
}
