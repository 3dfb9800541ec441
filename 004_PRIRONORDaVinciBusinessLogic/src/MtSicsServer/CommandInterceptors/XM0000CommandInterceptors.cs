using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandInterceptors
{
    /// <summary>
    /// Intercepts XM0000 requests from the DCL and lock or unlock the XM commands.
    /// </summary>
    public class XM0000RequestCommandInterceptor : ICommandInterceptor
    {
        private static readonly SicsCommandDescriptor Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0000");
        private readonly ISicsServer _sicsServer;

        /// <summary>
        /// Raised when the XM commands have been unlocked
        /// </summary>
        public event EventHandler<EventArgs> XMCommandsUnlocked;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        public XM0000RequestCommandInterceptor(ISicsServer sicsServer)
        {
            _sicsServer = sicsServer;
        }
        /// <summary>
        /// Intercept. For the XM0000 command, check if the magic key is present to unlock or lock the commands
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="sender">Sender</param>
        public void Intercept(SicsCommand command, CommandSender sender)
        {
            IList<string> args = command.ParseArgumentList();
            if (args.Count == 1)
            {
                string arg = args[0];
                // "4713" unlocks the XM category whatever its current state. Subscribers are
                // notified only after the reply has been sent.
                if (arg == "4713")
                {
                    _sicsServer.UnlockCommandCategory("XM");
                    sender(command.CommandName, command.CommandArguments);

                    FireXmCommandsUnlocked();
                    return;
                }
                // "0" locks only when the category is currently unlocked. If it is already locked,
                // it falls through to the "ES" reply.
                if (arg == "0" && !_sicsServer.IsCommandCategoryLocked(Descriptor.CommandCategory))
                {
                    _sicsServer.LockCommandCategory("XM");
                    sender(command.CommandName, command.CommandArguments);
                    return;
                }
            }
            // Command not unlocked or locked
            if (_sicsServer.IsCommandCategoryLocked(Descriptor.CommandCategory))
            {
                _sicsServer.TrySendCommandToClient("ES", string.Empty);
                return;
            }
            sender(command.CommandName, command.CommandArguments);
        }

        private void FireXmCommandsUnlocked()
        {
            // Copying the delegate first avoids a null call if the last subscriber detaches
            // between the check and the invoke.
            EventHandler<EventArgs> e = XMCommandsUnlocked;
            if (e != null)
            {
                e(this, new EventArgs());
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

    /// <summary>
    /// Interceptor for XM0000 responses. Will filter the XM0000 command of the local unit against XM0000 of the remote unit,
    /// but only if there are three parameters. (If there are more parameters, this is a commands from the Domrelay itself.
    /// </summary>
    public class XM0000ResponseCommandInterceptor : ListCommandResponseInterceptor, ICommandInterceptor
    {
        private static readonly SicsCommandDescriptor Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0000");
        private readonly object _listCommandLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        public XM0000ResponseCommandInterceptor(IForwardingSicsServer sicsServer) : base(sicsServer)
        {}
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

            lock (_listCommandLock)
            {
                // Merges only local commands of category XM.
                Intercept(command, sender, "XM");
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

    /// <summary>
    /// Intercepts XP0000 requests from the DCL and lock or unlock the XP commands.
    /// The XP commands are unlocked when the scale is not in legal for trade mode.
    /// </summary>
    public class XP0000RequestCommandInterceptor : ICommandInterceptor
    {
        private static readonly SicsCommandDescriptor Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0000");
        private readonly ISicsServer _sicsServer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        public XP0000RequestCommandInterceptor(ISicsServer sicsServer)
        {
            _sicsServer = sicsServer.ThrowIfNull("sicsServer");
        }
        /// <summary>
        /// Intercept. For the XP0000 command, check if the magic key is present to unlock the commands
        /// </summary>
        /// <param name="command">Command</param>
        /// <param name="sender">Sender</param>
        public void Intercept(SicsCommand command, CommandSender sender)
        {
            IList<string> args = command.ParseArgumentList();
            if (args.Count == 1)
            {
                string arg = args[0];
                // "4712" unlocks only when the loadcell is not legal for trade. Otherwise it falls
                // through to the lock check, and no event is raised.
                if (arg == "4712" && !ServiceLocator.Default.GetInstance<Devices.Loadcell.ILoadcellSettings>().IsLegalForTrade)
                {
                    _sicsServer.UnlockCommandCategory("XP");
                    sender(command.CommandName, command.CommandArguments);
                    return;
                }
                // Same as XM: "0" locks only when the category is currently unlocked.
                if (arg == "0" && !_sicsServer.IsCommandCategoryLocked(Descriptor.CommandCategory))
                {
                    _sicsServer.LockCommandCategory("XP");
                    sender(command.CommandName, command.CommandArguments);
                    return;
                }
            }
            // Command not unlocked or locked
            if (_sicsServer.IsCommandCategoryLocked(Descriptor.CommandCategory))
            {
                _sicsServer.TrySendCommandToClient("ES", string.Empty);
                return;
            }
            sender(command.CommandName, command.CommandArguments);
        }

        /// <summary>
        /// Gets the command descriptor identifying the command
        /// </summary>
        public SicsCommandDescriptor InterceptedCommand
        {
            get { return Descriptor; }
        }
    }

    /// <summary>
    /// Interceptor for XP0000 responses. Will filter the XP0000 command of the local unit against XP0000 of the remote unit.
    /// </summary>
    public class XP0000ResponseCommandInterceptor : ListCommandResponseInterceptor, ICommandInterceptor
    {
        private static readonly SicsCommandDescriptor Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XP0000");
        private readonly object _listCommandLock = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sicsServer">Sics server</param>
        public XP0000ResponseCommandInterceptor(IForwardingSicsServer sicsServer) : base(sicsServer)
        { }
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

            lock (_listCommandLock)
            {
                // Merges only local commands of category XP.
                Intercept(command, sender, "XP");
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
