/*
 * Registers a new CommandExecutionHandler as ICommandExecutionHandler when Create runs, and
 * removes every ICommandExecutionHandler entry when disposed.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// Creates the Command Execution Handler
    /// </summary>
    [CreatorRegistration(typeof(ICommandExecutionHandler))]
    public class CommandExecutionHandlerCreator : ICreator
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CommandExecutionHandlerCreator));

        private readonly IocContainer _container;

        public CommandExecutionHandlerCreator(IocContainer container)
        {
            _container = container.ThrowIfNull("container");
        }

        public void Create()
        {
            Log.Debug("Creating command execution handler");

            // The handler needs nothing from the container, and the class declares no
            // CreatorDependency attributes.
            _container.RegisterStaticInstance<ICommandExecutionHandler>(new CommandExecutionHandler());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Log.Debug("Disposing command execution handler");

                // The handler is only unregistered, not disposed. This runs even if Create never
                // did.
                _container.UnregisterEntries<ICommandExecutionHandler>();
            }
        }
    }
}
