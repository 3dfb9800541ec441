namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// States, in which the weighing task process can be.
    /// </summary>
    public enum WeighingTaskProcessErrorState
    {
        /// <summary>
        /// The process is not in an error state.
        /// </summary>
        NotAvailable, 

        /// <summary>
        /// Auto result trigger was executed but did not arrive properly.
        /// </summary>
        AutoResultTrigger, 

        /// <summary>
        /// The process used the result creation, but the result creation failed.
        /// </summary>
        ResultCreation, 

        /// <summary>
        /// The process used the tare, but the tare was not executed properly.
        /// </summary>
        TareExecution,

        /// <summary>
        /// The process used an external device, but it was not connected properly.
        /// </summary>
        ExternalDeviceConnection,

        /// <summary>
        /// The process used an external device, but the state of it was not appropriate.
        /// </summary>
        ExternalDeviceState,        
    }
}
