namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Defines properties relevant for displaying adjustment info.
    /// </summary>
    public interface IAdjustmentInfo
    {
        #region Properties

        /// <summary>
        /// Gets the method used for adjustment.
        /// </summary>
        AdjustmentMethod Method { get; }

        /// <summary>
        /// Gets the nominal load.
        /// </summary>
        WeightValue NominalLoad { get; }

        #endregion
    }
}
