/*
 * Copies a WSDL document embedded in the assembly that holds WsdlFileLocator into an export folder
 * under a caller-supplied root. SaveFile builds the target path from the root, the balance
 * settings' export path and the fixed resource name, then opens the resource stream. It hands that
 * stream to the injected file exporter together with a fixed disk-space figure, and the exporter
 * reports back through the completion callback. The constructor rejects null dependencies through
 * ParameterHelper.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Common;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Generated;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Export
{
    public class WebServicesDescriptionLanguageFileExporter : IWebServicesDescriptionLanguageFileExporter
    {
        private const string EmbeddedWsdlFileName = "PRIRONOR.Laboratory.Balance.XprXsr.V03.wsdl";

        /// <summary>
        /// Passed unchanged to SaveStream as the space the export needs.
        /// </summary>
        private const ulong RequiredDiskSpaceForWsdlFile = 1048576;

        private readonly IFileExporter _fileExporter;
        private readonly IBalanceSettings _balanceSettings;

        public WebServicesDescriptionLanguageFileExporter(IFileExporter fileExporter, IBalanceSettings balanceSettings)
        {
            _fileExporter = ParameterHelper.ThrowIfNull(fileExporter, "fileExporter");
            _balanceSettings = ParameterHelper.ThrowIfNull(balanceSettings, "balanceSettings");
        }

        public string FileName { get { return EmbeddedWsdlFileName; } }
        public ulong RequiredDiskSpace { get { return RequiredDiskSpaceForWsdlFile; } }

        public string GetExportPath(string rootPath)
        {
            // For example, root "E:\" with ExportPath "Wsdl" gives "E:\Wsdl"; if ExportPath is
            // itself rooted, Path.Combine ignores rootPath.
            string exportPath = Path.Combine(rootPath, _balanceSettings.ExportPath);
            return exportPath;
        }

        public void SaveFile(string rootPath, FileServiceType fileServiceType, OutputResultCallback completionCallback)
        {
            string exportPath = GetExportPath(rootPath);
            string destinationFilePath = Path.Combine(exportPath, FileName);
            // The resource must be embedded under WsdlFileLocator's namespace, because that
            // namespace prefixes the id.
            Stream stream = GetEmbeddedResourceStream(typeof(WsdlFileLocator), FileName);
            // The stream is not disposed here.
            _fileExporter.SaveStream(stream, destinationFilePath, RequiredDiskSpace, fileServiceType, completionCallback);
        }

        private static Stream GetEmbeddedResourceStream(Type type, string resourceId)
        {
            Assembly assembly = type.GetAssembly();
            // With namespace "A.B" and the file name above, the id becomes
            // "A.B.PRIRONOR.Laboratory.Balance.XprXsr.V03.wsdl".
            string fullyQualifiedResourceId = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", type.Namespace, resourceId);
            return assembly.GetManifestResourceStream(fullyQualifiedResourceId);
        }
    }
}
