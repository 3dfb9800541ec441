/*
 * Exports the WSDL file. It exposes the file name and needed disk space, builds the target path
 * under a root, and saves the file, reporting the outcome through a completion callback.
 */
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Export
{
    public interface IWebServicesDescriptionLanguageFileExporter
    {
        string FileName { get; }

        ulong RequiredDiskSpace { get; }

        string GetExportPath(string rootPath);

        void SaveFile(string rootPath, FileServiceType fileServiceType, OutputResultCallback completionCallback);
    }
}
