namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Defines an interface to the adjustment service for the production terminal.
    /// </summary>
    public interface IProductionAdjustmentService : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Gets the information about the adjustment currently running.
        /// </summary>
        IAdjustmentInfo CurrentAdjustment { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Starts the adjustment.
        /// </summary>
        /// <param name="method">The adjustment method.</param>
        /// <param name="nominalLoad">The nominal load.</param>
        /// <param name="resultCallback">The callback which is called when the result is available.</param>
        /// <returns>True, if the adjustment could be started; otherwise false.</returns>
        bool Start(AdjustmentMethod method, WeightValue nominalLoad, Action<AdjustmentResult> resultCallback);

        /// <summary>
        /// Cancels the current adjustment, if there is one running.
        /// </summary>
        void Cancel();

        #endregion
    }
}
