/*
 * Exports alibi memory records to a CSV file in a fixed sequence. BeginExport creates a uniquely
 * named file with a header row, ExportDataToFile appends one line per record, and EndExport clears
 * the state. The running flag, root path and current file path are shared instance state, so one
 * instance holds at most one open export. ExportDataToFile ends the export in its finally block
 * once it reaches its try block, so each BeginExport allows one data write. Rows use the invariant
 * culture. Records with a failed checksum keep only the serial number and verification columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Printing.AlibiMemory;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.CsvExport
{
    public class AlibiRecordsCsvExporter : ICsvExporter<AlibiRecord>
    {
        private const string ExportType = "ALIBI";

        private const string CsvHeaderBridgeSerialNumber = "Bridge serial number";
        private const string CsvHeaderAlibiRecordId = "Alibi record ID";
        private const string CsvHeaderAlibiRecordDateAndTime = "Alibi record date and time";
        private const string CsvHeaderAlibiRecordNetWeight = "Alibi record net weight";
        private const string CsvHeaderAlibiRecordUnit = "Unit";
        private const string CsvHeaderAlibiRecordTareWeight = "Alibi record tare weight";
        private const string CsvHeaderAlibiRecordTareWeightStatus = "Alibi record tare weight status";
        private const string CsvHeaderAlibiRecordVerification = "Alibi record verification";
        
        /// <summary>
        /// The header row and every record row share this format, so both argument lists must keep
        /// the same column order.
        /// </summary>
        private const string CsvLineFormat = "{0},{1},{2},{3},{4},{5},{6},{7}";
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Becomes true only after the CSV file has been created successfully, and is cleared by
        /// EndExport.
        /// </summary>
        private bool _isExportRunning;
        private string _rootPath;
        private string _currentExportFile;

        private static readonly ILog Log = LogManager.GetLogger(typeof(AlibiRecordsCsvExporter));

        public AlibiRecordsCsvExporter(IFileService fileService, IFileSystem fileSystem)
        {
            FileService = fileService;
            _fileSystem = ParameterHelper.ThrowIfNull(fileSystem, "fileSystem");
        }

        private IFileService FileService { get; set; }

        /// <summary>
        /// Resolved on every access, so the file name and each record row read the current serial
        /// number.
        /// </summary>
        private static string BridgeSerialNumber
        {
            get
            {
                ILoadcellSettings loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                return loadcellSettings.BridgeSerialNumber;
            }
        }

        /// <summary>
        /// Virtual, so derived classes can supply the timestamp used in the file name.
        /// </summary>
        protected virtual DateTime ActualTimestamp
        {
            get
            {
                return DateTime.Now;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public string BeginExport(string rootPath)
        {
            // Misuse throws here, while I/O failures further down are logged and turn into a null
            // return.
            if (_isExportRunning)
            {
                throw new Exception("Another export is still running. Please first stop the running export before starting a new one.");
            }

            ParameterHelper.ThrowIfNullOrEmpty(rootPath, "rootPath");
            _rootPath = rootPath;

            // The format is <serial>_ALIBI_<year>-<MM>-<dd>T<HHmmss>.csv, with month, day and time
            // parts zero-padded to two digits, so a minute of 5 becomes 05.
            string fileName = CreateAlibiRecordsExportFileName();
            _currentExportFile = Path.Combine(_rootPath, fileName);

            try
            {
                // If the name already exists, a counter is appended, so the returned file name is
                // recomputed from the final path.
                _currentExportFile = FileService.GetUniqueFileName(_currentExportFile);
                fileName = Path.GetFileName(_currentExportFile);
                CreateCsvFile(_currentExportFile);

                // Set only after the file exists, so a failed begin leaves the exporter idle and
                // returns null.
                _isExportRunning = true;
            }
            catch (Exception ex)
            {
                Log.Error("Csv Export failed.", ex);
                return null;
            }
            
            return fileName;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public void ExportDataToFile(IEnumerable<AlibiRecord> items, OutputResultCallback completionCallback)
        {
            if (!_isExportRunning)
            {
                throw new Exception("No running Export. Please initiate export with BeginExport method.");
            }

            // Materializes the sequence once unless it is already a list. A null items throws from
            // ToList before validation runs. These checks sit outside the try block, so a failure
            // here leaves the export running.
            IList<AlibiRecord> alibiRecords = items as IList<AlibiRecord> ?? items.ToList();
            ValidateParameter(alibiRecords, completionCallback);

            try
            {
                // Appends after the header row that BeginExport wrote to the same path.
                using (StreamWriter writer = _fileSystem.File.AppendText(_currentExportFile))
                {
                    WriteAlibiRecords(alibiRecords, writer);
                }

                // Reported only after the writer is disposed, so a failing flush is not reported
                // as success first.
                completionCallback(OutputResult.Completed);
            }
            catch (Exception ex)
            {
                Log.Error("Adding records to export file failed!", ex);
                completionCallback(OutputResult.ExportUnknownError);
            }
            finally
            {
                // Ends the export after success and failure alike, so another write needs a new
                // BeginExport.
                EndExport();
            }
        }

        /// <summary>
        /// WriteAlibiRecords checks the running flag before each record, so clearing it during a
        /// write stops output after the current row.
        /// </summary>
        public void EndExport()
        {
            _rootPath = null;
            _currentExportFile = null;
            _isExportRunning = false;
        }

        private static void ValidateParameter(IEnumerable<AlibiRecord> items, OutputResultCallback completionCallback)
        {
            ParameterHelper.ThrowIfNull(items, "items");
            ParameterHelper.ThrowIfNull(completionCallback, "completionCallback");
        }
        
        private string CreateAlibiRecordsExportFileName()
        {
            string loadcellSerialNumber = BridgeSerialNumber;
            DateTime actualTimestamp = ActualTimestamp;
            return StringHelper.Format("{0}_{1}_{2}-{3:00}-{4:00}T{5:00}{6:00}{7:00}.csv", loadcellSerialNumber, ExportType, actualTimestamp.Year, actualTimestamp.Month, actualTimestamp.Day, actualTimestamp.Hour, actualTimestamp.Minute, actualTimestamp.Second);
        }

        private void CreateCsvFile(string exportFileName)
        {
            string exportFolder = Path.GetDirectoryName(exportFileName);
            DirectoryHelper.CreateDirectory(exportFolder);
            // The path comes from GetUniqueFileName in BeginExport, so a fresh file is normally
            // created here.
            using (StreamWriter writer = _fileSystem.File.CreateText(exportFileName))
            {
                WriteFirstRow(writer);
            }
        }

        private static void WriteFirstRow(TextWriter writer)
        {
            var firstRow = string.Format(
                CultureInfo.InvariantCulture,
                CsvLineFormat,
                CsvHeaderBridgeSerialNumber,
                CsvHeaderAlibiRecordId,
                CsvHeaderAlibiRecordDateAndTime,
                CsvHeaderAlibiRecordUnit,
                CsvHeaderAlibiRecordNetWeight,
                CsvHeaderAlibiRecordTareWeight,
                CsvHeaderAlibiRecordTareWeightStatus,
                CsvHeaderAlibiRecordVerification);
            writer.WriteLine(firstRow);
        }

        private void WriteAlibiRecords(IEnumerable<AlibiRecord> alibiRecords, TextWriter writer)
        {
            foreach (var alibiRecord in alibiRecords)
            {
                // Stops early if EndExport cleared the flag while rows were still being written.
                if (!_isExportRunning)
                {
                    break;
                }

                var adapter = new AlibiMemoryReportDataAdapter(alibiRecord);
                // On a checksum failure every data column is written empty, leaving a row such as
                // "<serial>,,,,,,,<verification>".
                var isError = !adapter.IsChecksumOk;

                var record = string.Format(
                    CultureInfo.InvariantCulture, 
                    CsvLineFormat,
                    BridgeSerialNumber,
                    isError ? string.Empty : adapter.Id,
                    isError ? string.Empty : adapter.GenerationTimestamp,
                    isError ? string.Empty : adapter.Unit,
                    isError ? string.Empty : adapter.NetWeightValueWithoutUnitAndLftNotApprovedBrackets,
                    isError ? string.Empty : adapter.TareWeightValueWithoutUnitAndLftNotApprovedBrackets,
                    isError ? string.Empty : adapter.TareStatus,
                    adapter.ChecksumOk);

                writer.WriteLine(record);
            }
        }
    }
}
