namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    using System;

    /// <summary>
    ///   Defines the methods and events any production business logic DaVinci instance must support.
    /// </summary>
    public interface IDaVinciProductionBusinessLogic : IDisposable
    {
        #region Public Events

        /// <summary>
        /// Fired when the service detects that the PRIRONOR-SICS server is already setup.
        /// </summary>
        event EventHandler SicsServerAlreadySetup;

        /// <summary>
        /// Fired when the analytical balance is not connected.
        /// </summary>
        event EventHandler LoopbackNotConnected;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///   Starts this instance.
        /// </summary>
        void Start();

        #endregion
    }
}
