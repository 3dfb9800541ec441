namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;

    /// <summary>
    /// Provides SmartSens functionality which allows execution of a custom action when the SmartSens input is triggred.
    /// </summary>
    public interface IProductionSmartSensService : IDisposable
    {
        #region Events and Delegates

        /// <summary>
        /// This event is triggred when the SmartSens input is triggered.
        /// </summary>
        event EventHandler<SmartSensTriggeredEventArgs> SmartSensTriggered;

        #endregion
    }
}
