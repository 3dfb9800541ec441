/*
 * Contract for writing an XDocument or a Stream to a named file, and each write finishes through
 * an OutputResultCallback. Overloads choose a FileServiceType, and the stream overload also takes
 * the required disk space. It also lists export paths from settings, optionally under a given root
 * path.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Common
{
    public interface IFileExporter
    {
        void SaveXDocument(XDocument document, string fileName, OutputResultCallback completionCallback);
        void SaveXDocument(XDocument document, string fileName, FileServiceType fileServiceType, OutputResultCallback completionCallback);
        void SaveStream(Stream stream, string fileName, ulong requiredDiskSpace, FileServiceType fileServiceType, OutputResultCallback completionCallback);

        IEnumerable<string> GetExportPathsFromSettings();
        IEnumerable<string> GetExportPathsFromSettings(string rootPath);
    }
}
