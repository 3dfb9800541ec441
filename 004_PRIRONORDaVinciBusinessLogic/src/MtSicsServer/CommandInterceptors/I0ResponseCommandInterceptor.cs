using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors
{
    /// <summary>
    /// Interceptor for I0 responses. Will merge the I0 command list of the local unit with the one of the remote unit.
    /// </summary>
    public class I0ResponseCommandInterceptor : ListCommandResponseInterceptor, ICommandInterceptor
    {
        private static readonly SicsCommandDescriptor Descriptor = new SicsCommandDescriptor("I0", 0);
        private readonly object _listCommandLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        public I0ResponseCommandInterceptor(IForwardingSicsServer sicsServer) : base(sicsServer)
        {
        }
        /// <summary>
        /// Intercept
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="sender">Sender</param>
        public void Intercept(SicsCommand command, CommandSender sender)
        {
            // Merged command has 3 elements. Otherwise, nothing to do
            if (command.ParseArgumentList().Count != 3)
            {
                sender(command.CommandName, command.CommandArguments);
                return;
            }

            // This lock is per instance. The base class also locks its own shared state.
            lock (_listCommandLock)
            {
                // I0 lists local commands whose category is empty.
                Intercept(command, sender, string.Empty);
            }
        }
        /// <summary>
        /// Gets the command descriptor identifying the command
        /// </summary>
        public SicsCommandDescriptor InterceptedCommand
        {
            get { return Descriptor; }
        }
    }
}
