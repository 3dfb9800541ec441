/*
 * Answers the I85 command by listing service history entries, optionally limited by a maximum
 * count given as the single argument. Each entry becomes a B row carrying the last service date,
 * the next service date and the quoted user name. The listing always ends with one A row, even
 * when there are no entries. More than one argument, or an argument that is not a valid 16-bit
 * unsigned integer, produces an L reply instead.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Base.Collections;
    using Base.Ioc;
    using BusinessLogic.Service;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Defines the implementation of SICS command 'I85'.
    /// </summary>
    public class I85Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("I85", 2);

        private readonly IServiceHistoryService _serviceHistoryService;

        /// <summary>
        /// Initializes a new instance of the <see cref="I85Action" /> class.
        /// </summary>
        public I85Action()
        {
            // The history service is resolved from the service locator once, at construction, and
            // reused for every command.
            this._serviceHistoryService = ServiceLocator.Default.GetInstance<IServiceHistoryService>();
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var argumentCount = command.ParseArgumentList().Count;
            if (argumentCount > 1)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            if (argumentCount == 1)
            {
                ushort maximumEntries;
                // The limit must fit a UInt16, from 0 to 65535; anything else is answered with L.
                if (!command.TryGetUInt16Argument(0, out maximumEntries))
                {
                    responseSender.Invoke(CommandDescriptor.CommandName, "L");
                    return;
                }

                this.ListHistory(responseSender, this._serviceHistoryService.Load(maximumEntries));
            }
            else
            {
                // Without an argument int.MaxValue is passed as the limit, so every stored entry
                // may be returned.
                this.ListHistory(responseSender, this._serviceHistoryService.Load(int.MaxValue));
            }
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor => CommandDescriptor;

        private void ListHistory(CommandSender responseSender, IEnumerable<ServiceHistoryEntry> entries)
        {
            entries.DoForEach(x => this.ListEntry(responseSender, x));
            // The closing A is sent after the loop, so an empty history still gets exactly one A
            // reply.
            responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        private void ListEntry(CommandSender responseSender, ServiceHistoryEntry entry)
        {
            var commandTypeValue = "B";
            // A missing last-service date is replaced by SicsCommandExtensions.RainbowMinDate so
            // the row always contains a date. Both dates are formatted as yyyy-MM-dd with the
            // invariant culture.
            var serviceDate = (entry.LastServiceDate ?? SicsCommandExtensions.RainbowMinDate).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // A missing next-service date is likewise reported as RainbowMinDate.
            var nextServiceDate = (entry.NextServiceDate ?? SicsCommandExtensions.RainbowMinDate).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var userName = entry.UserName;
            // The row type and dates are plain arguments, while the user name is added as a quoted
            // argument.
            var responseArgument = new SicsCommandBuilder()
                .AddArgument(commandTypeValue)
                .AddArgument(serviceDate)
                .AddArgument(nextServiceDate)
                .AddQuotedArgument(userName)
                .BuildArguments();

            responseSender.Invoke(this.Descriptor.CommandName, responseArgument);
        }
    }
}
