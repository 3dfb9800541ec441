using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Conflicts
{
    /// <summary>
    /// Detects import conflicts and checks that all have been answered before the import goes on.
    /// </summary>
    public interface IImportConflictManager
    {
        /// <summary>
        /// Deliveres a list of possible conflicts caused by the import.
        /// </summary>
        /// <param name="importDatabase">The database to import from.</param>
        IEnumerable<ImportConflict> GetImportConflicts(DaVinciDatabase importDatabase, IEnumerable<ConfigurationArea> configurationAreas);

        /// <summary>
        /// Limits conflict detection to the given methods.
        /// </summary>
        void SetMethodFilter(IEnumerable<MethodInfo> restrictToMethods);
        void ResetMethodsFilter();
        bool AreAllConflictsResolved(DaVinciDatabase importDatabase, IEnumerable<ConfigurationArea> configurationAreas, IEnumerable<ImportConflict> resolvedConflicts);
    }
}
