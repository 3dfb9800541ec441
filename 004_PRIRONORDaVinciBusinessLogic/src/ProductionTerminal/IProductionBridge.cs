namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.DaVinci.BusinessLogic.Bridge;

    /// <summary>
    /// Defines the properties and methods the production bridge must support.
    /// </summary>
    public interface IProductionBridge : IBridgeBase, IDisposable, INotifyPropertyChanged
    {
        #region Public Events

        /// <summary>
        ///   Fired when the bridge could not start a service.
        /// </summary>
        event EventHandler<ServiceStartErrorEventArgs> ServiceStartError;

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets a value indicating if the production bridge has been initialized.
        /// </summary>
        bool IsInitialized { get; }

        #endregion
    }
}
