namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    using System;

    /// <summary>
    /// Event arguments of command terminated event.
    /// </summary>
    internal class CommandTerminatedEventEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the ID of the terminated command.
        /// </summary>
        public int CommandId
        {
            // Holds the asynchronous ID issued by the executer, or the fixed ID used for a
            // synchronous command.
            get; 
            set;
        }
    }
}
