using System.Collections.Generic;
using System.Text;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Actions for all SICS commands for download history reporting.
    /// </summary>
    public abstract class SoftwareDownloadHistoryAction : ISicsCommandAction
    {
        /// <inheritdoc />
        public abstract SicsCommandDescriptor Descriptor { get; }

        /// <summary>
        /// Provides access to the download history.
        /// </summary>
        /// <returns>The download history.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Database access")]
        protected abstract ICollection<SoftwareHistory> GetHistory();

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var parameters = command.ParseArgumentList();
            if (parameters.Count > 1)
            {
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            // No argument means no limit; the Min below then takes the whole history.
            var maxEntryCount = int.MaxValue;
            if (parameters.Count == 1)
            {
                // Zero, negative or non-integer values give L. With 5 entries and argument 3, Min
                // gives 3 and the last three entries are sent.
                if (!command.TryGetIntArgument(0, out maxEntryCount) || maxEntryCount < 1)
                {
                    responseSender.Invoke(Descriptor.CommandName, "L");
                    return;
                }
            }

            var history = GetHistory();
            var historyEntryCount = history.Count;
            if (historyEntryCount == 0)
            {
                responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }

            maxEntryCount = System.Math.Min(historyEntryCount, maxEntryCount);
            foreach (var entry in history.TakeLast(maxEntryCount))
            {
                // The stored time is converted to local time before it is formatted.
                var dateTimeLocal = entry.CreatedAt.ToLocalTime();
                // Each line is B and then one quoted string holding name, number, version, a
                // dd.MM.yyyy HH:mm date in invariant culture, and user name, separated by spaces.
                var response = new StringBuilder().Append("B")
                    .Append(" \"")
                    .Append(entry.Name)
                    .Append(" ")
                    .Append(entry.Number)
                    .Append(" ")
                    .Append(entry.Version)
                    .Append(" ")
                    .Append(dateTimeLocal.ToString("dd.MM.yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture))
                    .Append(" ")
                    .Append(entry.UserName)
                    .Append("\"");
                responseSender.Invoke(Descriptor.CommandName, response.ToString());
            }

            // A final reply built from an empty string closes the list after the B lines.
            responseSender.Invoke(Descriptor.CommandName, SicsResponseArgument.CreateForStrings(string.Empty));
        }
    }
}
