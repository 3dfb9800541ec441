/*
 * Locks, unlocks or lists a SICS command category on the server, based on the arguments. With one
 * argument, a match with the unlock code unlocks the category if the subclass's IsUnlockAllowed
 * permits it, and "0" locks a category that is not yet locked. With no arguments and the category
 * unlocked, every handled command in the category is listed. Any other input goes to
 * SendArgumentError, which replies ES while the category is locked and L otherwise.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// LockUnlockListAction class
    /// </summary>
    public abstract class LockUnlockListAction : ISicsCommandAction
    {
        /// <summary>
        ///   Sics server instance.
        /// </summary>
        private readonly ISicsServer _sicsServer;

        /// <summary>
        ///   Sics command descriptor.
        /// </summary>
        private readonly SicsCommandDescriptor _descriptor;

        /// <summary>
        ///   Unlock code.
        /// </summary>
        private readonly string _unlockCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="LockUnlockListAction"/> class.
        /// </summary>
        /// <param name="sicsServer">Sics Server instance.</param>
        /// <param name="descriptor">Sics command descriptor.</param>
        /// <param name="unlockCode">The unlock code.</param>
        protected LockUnlockListAction(ISicsServer sicsServer, SicsCommandDescriptor descriptor, string unlockCode)
        {
            _sicsServer = ParameterHelper.ThrowIfNull(sicsServer, "sicsServer");
            _unlockCode = ParameterHelper.ThrowIfNull(unlockCode, "unlockCode");
            _descriptor = ParameterHelper.ThrowIfNull(descriptor, "descriptor");
        }

        /// <summary>
        /// Gets a value indicating whether the unlocking is allowed in the current context or not.
        /// </summary>
        protected abstract bool IsUnlockAllowed { get; }

        /// <summary>
        /// Executes the specified Sics command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The responseSender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> arguments = command.ParseArgumentList();
            if (arguments.Count == 1)
            {
                string sicsArgument = arguments[0];
                // The unlock code is checked before "0", so an unlock code of "0" would unlock and
                // never lock. string.Equals here is ordinal and case-sensitive.
                if (_unlockCode.Equals(sicsArgument))
                {
                    if (IsUnlockAllowed)
                    {
                        _sicsServer.UnlockCommandCategory(_descriptor.CommandCategory);
                        responseSender(_descriptor.CommandName, SynchronousResponse.A);
                    }
                    else
                    {
                        // A refused unlock is reported as ES with no arguments rather than under
                        // this command's name.
                        responseSender(SynchronousResponse.ES, string.Empty);
                    }
                }
                else if ("0".Equals(sicsArgument) && !_sicsServer.IsCommandCategoryLocked(_descriptor.CommandCategory))
                {
                    _sicsServer.LockCommandCategory(_descriptor.CommandCategory);
                    responseSender(_descriptor.CommandName, SynchronousResponse.A);
                }
                else
                {
                    // Reached for a wrong code, any other argument, or "0" while the category is
                    // already locked.
                    SendArgumentError(responseSender);
                }
            }
            else if (arguments.Count == 0 && !_sicsServer.IsCommandCategoryLocked(_descriptor.CommandCategory))
            {
                // Selects this category's handled commands, ordered by level and then by name. The
                // query is deferred, so Last() and the foreach below each enumerate it.
                IOrderedEnumerable<SicsCommandDescriptor> handledCommands =
                    from d in _sicsServer.HandledCommands where _descriptor.CommandCategory.Equals(d.CommandCategory) orderby d.CommandLevel, d.CommandName select d;
                // Last() needs at least one handled command in the category, or it throws
                // InvalidOperationException. It marks the final line of the listing.
                SicsCommandDescriptor lastDescriptorInCategory = handledCommands.Last();
                SicsCommandBuilder sicsCommandBuilder = new SicsCommandBuilder();
                foreach (SicsCommandDescriptor descriptor in handledCommands)
                {
                    // Every listed command except the last is tagged B, and the last is tagged A.
                    // For example, "S" at level 0 and "SIR" at level 1 give B 0 "S" and then A 1
                    // "SIR". Reset() lets one builder be reused for each line.
                    sicsCommandBuilder.Reset().AddArgument(descriptor.Equals(lastDescriptorInCategory) ? SynchronousResponse.A : SynchronousResponse.B).AddArgument(descriptor.CommandLevel.ToString(CultureInfo.InvariantCulture)).AddQuotedArgument(descriptor.CommandName);
                    responseSender(_descriptor.CommandName, sicsCommandBuilder.BuildArguments());
                }
            }
            else
            {
                // Reached for two or more arguments, or for no arguments while the category is
                // locked.
                SendArgumentError(responseSender);
            }
        }

        /// <summary>
        /// Sends the argument error.
        /// </summary>
        /// <param name="responseSender">The response sender.</param>
        private void SendArgumentError(CommandSender responseSender)
        {
            // A locked category answers every argument error with ES, so the category's command
            // name is not echoed back.
            if (_sicsServer.IsCommandCategoryLocked(_descriptor.CommandCategory))
            {
                responseSender(SynchronousResponse.ES, string.Empty);
            }
            else
            {
                responseSender(_descriptor.CommandName, SynchronousResponse.L);
            }
        }

        /// <summary>
        /// Gets the Descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor
        {
            get { return _descriptor; }
        }
    }
}
