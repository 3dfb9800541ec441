namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Common;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// An <see cref="IWeighingProtocolExporter"/> that can create protocol data for weighing tasks
    /// and export them via a specific <see cref="FileServiceType"/>.
    /// </summary>
    public class WeighingProtocolExporter : IWeighingProtocolExporter
    {
        #region Fields

        private readonly IFileExporter _fileExporter;
        private readonly IFileService _fileService;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WeighingProtocolExporter"/> class.
        /// </summary>
        public WeighingProtocolExporter(IFileExporter fileExporter, IFileService fileService)
        {
            _fileExporter = fileExporter.ThrowIfNull("fileExporter");
            _fileService = fileService.ThrowIfNull("fileService");
        }

        #endregion

        #region Implementation of IWeighingProtocolExporter

        /// <summary>
        /// Create the protocol data for a weighing task and save/export it.
        /// </summary>
        /// <param name="task">The task to be exported.</param>
        /// <param name="completionCallback">The callback to be called after the export is finished.</param>
        /// <returns>The filename of the resulting file or <see cref="string.Empty"/> if the export path wasn't set in the device settings.</returns>
        public string ExportWeighingProtocol(
            IWeighingTask task,
            OutputResultCallback completionCallback)
        {
            // One timestamp is taken and reused for the folder, the file name and the document
            // header so they always agree.
            var timestamp = DateTime.Now;

            var exportPaths = _fileExporter.GetExportPathsFromSettings();

            var filename = string.Empty;

            // A file name is built only when exactly one export path is configured; none or
            // several leave it empty.
            if (exportPaths.Count() == 1)
            {
                filename = XmlProtocolBase.BuildExportFileName(exportPaths.First(), timestamp, _fileService);
            }

            // An empty name means nothing is written and the callback still runs, so the caller is
            // always notified.
            if (!string.IsNullOrEmpty(filename))
            {
                var document = CreateXDocument(timestamp, task);

                _fileExporter.SaveXDocument(document, filename, completionCallback);
            }
            else
            {
                // With paths present but not exactly one, the result is NoDataToPrintout; with no
                // paths at all it is NoExportPathConfigured.
                completionCallback(exportPaths.Any()
                                        ? OutputResult.NoDataToPrintout
                                        : OutputResult.NoExportPathConfigured);
            }

            return filename;
        }

        /// <summary>
        /// Create the protocol data for a weighing task and save/export it.
        /// </summary>
        /// <param name="task">The task to be exported.</param>
        /// <param name="rootPath">Use a custom export path instead of the device settings.</param>
        /// <param name="fileServiceType">Use a custom file service type instead of the one saved in the device settings.</param>
        /// <param name="completionCallback">The callback to be called after the export is finished.</param>
        /// <returns>The filename of the resulting file or <see cref="string.Empty"/> if the export path, which was given by parameter or set in the device settings, wasn't set.</returns>
        public string ExportWeighingProtocol(
            IWeighingTask task,
            string rootPath,
            FileServiceType fileServiceType,
            OutputResultCallback completionCallback)
        {
            var timestamp = DateTime.Now;

            // The root path given here takes the place of the configured path when the paths are
            // looked up.
            var exportPaths = _fileExporter.GetExportPathsFromSettings(rootPath);

            var filename = string.Empty;

            // Same rule as the settings-based overload: only a single path leads to an export.
            if (exportPaths.Count() == 1)
            {
                filename = XmlProtocolBase.BuildExportFileName(exportPaths.First(), timestamp, _fileService);
            }

            if (!string.IsNullOrEmpty(filename))
            {
                var document = CreateXDocument(timestamp, task);

                // The given file service type takes the place of the configured one for this save
                // only.
                _fileExporter.SaveXDocument(document, filename, fileServiceType, completionCallback);
            }
            else
            {
                completionCallback(exportPaths.Any()
                                       ? OutputResult.NoDataToPrintout
                                       : OutputResult.NoExportPathConfigured);
            }

            return filename;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Create the <see cref="XDocument"/> object for a weighing task.
        /// </summary>
        /// <param name="timestamp">The timestamp of the export action.</param>
        /// <param name="task">The task to be exported.</param>
        /// <returns><see cref="XDocument"/> object that can be written to file or serialized.</returns>
        private static XDocument CreateXDocument(DateTime timestamp, IWeighingTask task)
        {
            // Interval weighing tasks get their own protocol type; every other task falls back to
            // the general weighing protocol.
            var intervalWeighingTask = task as IIntervalWeighingTask;

            if (null != intervalWeighingTask)
            {
                var xmlWeighing = new XmlIntervalWeighingProtocol(timestamp, intervalWeighingTask);

                return xmlWeighing.CreateDocument();
            }
            else
            {
                var xmlWeighing = new XmlWeighingProtocol(timestamp, task);

                return xmlWeighing.CreateDocument();
            }

        }

        #endregion
    }
}
