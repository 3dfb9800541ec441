using System;
using System.Collections.Generic;
using System.IO;
using Moq;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Communication.CsvExport;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class AlibiRecordsCsvExporterTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-alibi-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_directory))
            {
                Directory.Delete(_directory, true);
            }
        }

        /// <summary>A disk that takes the buffered text but cannot write it out.</summary>
        private sealed class FullDiskStream : MemoryStream
        {
            public override void Flush()
            {
                throw new IOException("There is not enough space on the disk.");
            }
        }

        [Fact]
        public void ExportDataToFile_FlushFailsOnDispose_ReportsOnlyTheError()
        {
            using (var balance = new SimulatedBalance())
            {
                SystemSettings.Provider = new MemoryConfiguration();
                var localization = new Mock<ILocalization>();
                localization.Setup(l => l.Translate(It.IsAny<string>())).Returns((string text) => text);
                balance.Container.RegisterStaticInstance(localization.Object);

                var fileService = new Mock<IFileService>();
                fileService.Setup(f => f.GetUniqueFileName(It.IsAny<string>())).Returns((string name) => name);
                var file = new Mock<IFile>();
                file.Setup(f => f.CreateText(It.IsAny<string>())).Returns(() => new StreamWriter(new MemoryStream()));
                file.Setup(f => f.AppendText(It.IsAny<string>())).Returns(() => new StreamWriter(new FullDiskStream()));
                var fileSystem = new Mock<IFileSystem>();
                fileSystem.Setup(f => f.File).Returns(file.Object);

                var exporter = new AlibiRecordsCsvExporter(fileService.Object, fileSystem.Object);
                Assert.NotNull(exporter.BeginExport(_directory));

                var results = new List<OutputResult>();
                var records = new[] { new AlibiRecord(42, new DateTime(2024, 3, 5, 9, 7, 2), "12.345", "0.000", WeightUnit.Gram, TareStatus.TareNo, false) };
                exporter.ExportDataToFile(records, results.Add);

                Assert.Equal(new List<OutputResult> { OutputResult.ExportUnknownError }, results);
            }
        }
    }
}
