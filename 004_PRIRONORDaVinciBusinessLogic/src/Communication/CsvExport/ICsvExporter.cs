using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.CsvExport
{
    /// <summary>
    /// Call order: BeginExport, then ExportDataToFile, then EndExport.
    /// </summary>
    public interface ICsvExporter<T>
    {
        /// <summary>
        /// Returns the path the export is written to.
        /// </summary>
        string BeginExport(string rootPath);

        /// <summary>
        /// Exports all the results in one batch operation.
        /// </summary>
        void ExportDataToFile(IEnumerable<T> items, OutputResultCallback completionCallback);

        void EndExport();
    }
}
