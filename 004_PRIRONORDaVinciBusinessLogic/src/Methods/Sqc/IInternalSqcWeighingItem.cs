using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Interface of SQC item that provides access to setters of its properties.
    /// Note: use this interface instead of ISqcWeighingItem to be able to set the properties to values different from null.
    /// </summary>
    public interface IInternalSqcWeighingItem : ISqcWeighingItem
    {
        #region publics and overrides

        /// <summary>
        /// Gets or sets SqcTolerance state.
        /// </summary>
        SqcToleranceState SqcToleranceState { get; set; }

        /// <summary>
        /// Update the SQC quick state property.
        /// </summary>
        void UpdateSqcQuickState();

        /// <summary>
        /// Sets the nominal weight.
        /// </summary>
        /// <param name="newNominalWeight">The new nominal weight.</param>
        void SetNewNominal(Weight newNominalWeight);

        /// <summary>
        /// Gets the net weight without packaging tare in gram.
        /// </summary>
        decimal? NetExcludingPackagingTareInGram { get; }

        #endregion
    }
}
