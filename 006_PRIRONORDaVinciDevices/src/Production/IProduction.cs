namespace PRIRONOR.DaVinci.Devices.Production {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Devices.Production.Generated;

    /// <summary>
    /// The implementation of the Production Service
    /// This service stores the STATE information for processes.
    /// State Info includes process lock information (ensuring single production application access) and active application definition.
    /// process lock information can be used for implementing a service dependencies.
    /// </summary>
    public interface IProduction : IRpcDeviceService, IDisposable {

        /// <summary>
        /// Gets the number of the supported processes.
        /// </summary>
        /// <returns> the number of the supported processes. </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Defined as a method in .midl interface")]
        Int16 GetNoOfProcesses();

        /// <summary>
        /// Gets the state of the selected process.
        /// </summary>
        /// <param name="processIndex"> the index of the selected process. </param>
        /// <returns> the state of the selected process. </returns>
        ProcessState GetProcessState(Int16 processIndex);

        /// <summary>
        /// Sets the state of the selected process.
        /// </summary>
        /// <param name="processState"> the state to be set. </param>
        void SetProcessState(ProcessState processState);

        /// <summary>
        /// This event is raised when the production service has changed the production process state.
        /// </summary>
        event EventHandler ProcessStateChanged;
}
}
