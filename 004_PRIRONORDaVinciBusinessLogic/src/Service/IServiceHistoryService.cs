using System.Collections.Generic;

using PRIRONOR.DaVinci.BusinessLogic.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Defines the basic service operations for the bridge service history.
    /// </summary>
    public interface IServiceHistoryService
    {
        /// <summary>
        /// Creates a new service history entry.
        /// </summary>
        void CreateNewEntry();

        /// <summary>
        /// Loads the service history entries.
        /// </summary>
        /// <param name="count">The count of the loaded entries.</param>
        /// <returns>Collection of service history entries.</returns>
        IEnumerable<ServiceHistoryEntry> Load(int count);

        /// <summary>
        /// Returns only the entries that match the given filter configuration, as opposed to Load,
        /// which returns a fixed count.
        /// </summary>
        IEnumerable<ServiceHistoryEntry> FilterHistory(DataFilterConfiguration configuration);

        /// <summary>
        /// Gets the service technician names.
        /// </summary>
        IEnumerable<string> HistoryServiceTechnicianNames { get; }

    }
}
