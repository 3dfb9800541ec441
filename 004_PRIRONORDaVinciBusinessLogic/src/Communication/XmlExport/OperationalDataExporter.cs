namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Text;
    using System.Xml.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base.FileSystem;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;

    using NetworkConnection = PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer.NetworkConnection;

    /// <summary>
    /// Exports the operational data that a user takes off the balance on demand: the XML schemas of
    /// the weighing protocols and the balance configuration. A file server target is connected
    /// with the given credential for the time of the write.
    /// </summary>
    public class OperationalDataExporter : IOperationalDataExporter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(OperationalDataExporter));

        /// <summary>
        /// Upper bound for the balance configuration file, the same bound the file exporter uses
        /// when it cannot size a document.
        /// </summary>
        private const ulong BalanceConfigurationRequiredDiskSpace = 1048576ul; // 1 MB

        private readonly IFileSystem _fileSystem;

        public OperationalDataExporter(IFileSystem fileSystem)
        {
            _fileSystem = fileSystem.ThrowIfNull("fileSystem");
        }

        public string PreSelectedRootPathForNextCall { get; set; }

        public ulong RequiredDiskSpaceForExportProtocolSchemas
        {
            get
            {
                ulong size = 0;
                foreach (var schema in GetSchemas())
                {
                    using (var stream = schema.Value)
                    {
                        size += (ulong)stream.Length;
                    }
                }

                return size;
            }
        }

        public ulong RequiredDiskSpaceForExportWeighingProtocol(IWeighingTask task)
        {
            var intervalWeighingTask = task as IIntervalWeighingTask;
            XDocument document = intervalWeighingTask != null
                ? new XmlIntervalWeighingProtocol(DateTime.Now, intervalWeighingTask).CreateDocument()
                : new XmlWeighingProtocol(DateTime.Now, task).CreateDocument();

            return (ulong)Encoding.UTF8.GetByteCount(document.Declaration + Environment.NewLine + document);
        }

        public ulong RequiredDiskSpaceForExportBalanceConfiguration()
        {
            return BalanceConfigurationRequiredDiskSpace;
        }

        public string ExportWeighingProtocolSchemas(string rootPath, Action<string, OutputResult> completionCallback, FileServiceType fileServiceType, NetworkCredential credential)
        {
            var folder = rootPath;
            var result = Export(fileServiceType, credential, () =>
                {
                    var schemas = GetSchemas();
                    if (schemas.Count == 0)
                    {
                        return OutputResult.NoDataToPrintout;
                    }

                    if (!_fileSystem.Directory.Exists(folder))
                    {
                        _fileSystem.Directory.CreateDirectory(folder);
                    }

                    foreach (var schema in schemas)
                    {
                        using (var source = schema.Value)
                        using (var target = _fileSystem.File.Create(Path.Combine(folder, schema.Key)))
                        {
                            source.CopyTo(target);
                        }
                    }

                    return OutputResult.Completed;
                });

            completionCallback(folder, result);
            return folder;
        }

        public string ExportBalanceConfiguration(string directory, Action<bool> completionCallback, FileServiceType fileServiceType, NetworkCredential credential)
        {
            var fileName = XmlDataExportBalanceConfiguration.BuildExportFileName(directory, DateTime.Now);
            var result = Export(fileServiceType, credential, () =>
                {
                    XmlDataExportBalanceConfiguration.SaveToFile(fileName);
                    return OutputResult.Completed;
                });

            completionCallback(result == OutputResult.Completed);
            return fileName;
        }

        /// <summary>
        /// The schemas embedded in this assembly, keyed by their export file name.
        /// </summary>
        private static List<KeyValuePair<string, Stream>> GetSchemas()
        {
            var schemas = new List<KeyValuePair<string, Stream>>();
            AddSchema(schemas, "WeighingProtocol.xsd", XmlWeighingProtocol.GetEmbeddedSchema());
            AddSchema(schemas, "WeighingProtocol_Ivw.xsd", XmlIntervalWeighingProtocol.GetEmbeddedSchema());
            return schemas;
        }

        private static void AddSchema(List<KeyValuePair<string, Stream>> schemas, string fileName, Stream schema)
        {
            if (schema != null)
            {
                schemas.Add(new KeyValuePair<string, Stream>(fileName, schema));
            }
        }

        private static OutputResult Export(FileServiceType fileServiceType, NetworkCredential credential, Func<OutputResult> write)
        {
            try
            {
                if (fileServiceType != FileServiceType.FileServer)
                {
                    return write();
                }

                using (var connection = new NetworkConnection(SystemSettings.Communication.GetNetShareName, credential))
                {
                    return connection.ErrorCode == 0 ? write() : OutputResult.FileServerConnectionError;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Log.Error("Export of operational data failed.", ex);
                return OutputResult.ExportUnknownError;
            }
        }
    }
}
