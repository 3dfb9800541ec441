using PRIRONOR.DaVinci.WebServiceContracts.Requests;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    /// <summary>
    /// Holds one command set per operating mode value.
    /// </summary>
    interface ICommandSetManager<TEnum>
    {
        /// <summary>
        /// Returns the set for a mode, which need not be the current one.
        /// </summary>
        ICommandSet GetCommandSet(TEnum operatingMode);

        /// <summary>
        /// Gets or sets the operating mode.
        /// </summary>
        /// <value>The operating mode.</value>
        TEnum OperatingMode { get; set; }

        /// <summary>
        /// Determines whether command is allowed for current operating mode.
        /// </summary>
        /// <param name="request">The command.</param>
        bool IsCommandInCurrentOperatingModeAllowed(Request request);
    }
}
