namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
    using System;
    using System.ComponentModel;

    /// <summary>
    ///   Defines the properties and methods a production service must support.
    /// </summary>
    public interface IProductionService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the balance application is running in production mode.
        /// </summary>
        bool ProductionMode { get; }
    }
}
