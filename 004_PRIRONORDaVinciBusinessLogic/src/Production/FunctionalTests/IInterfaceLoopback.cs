namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;

    /// <summary>
    /// Defines the properties and methods of an interface loopback.
    /// </summary>
    public interface IInterfaceLoopback : IDisposable
    {
        #region Public Events

        /// <summary>
        /// Fired when a loopback result is available.
        /// </summary>
        event EventHandler<LoopbackResultEventArgs> LoopbackResult;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Sets the loopback client.
        /// </summary>
        /// <param name="portName">The port name.</param>
        void SetLoopbackClient(string portName);

        /// <summary>
        /// Adds a loopback server.
        /// </summary>
        /// <param name="portName">The port name.</param>
        void AddLoopbackServer(string portName);

        /// <summary>
        /// Probes the loopback.
        /// </summary>
        /// <param name="probeTimeout">The probe timeout.</param>
        void Probe(int probeTimeout);

        #endregion
    }
}
