using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
using PRIRONOR.DaVinci.BusinessLogic.Communication.FileService;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class ServiceOperationServiceTests
    {
        [Fact]
        public void AnUndoStartedWhileACancelableOperationRunsLeavesThatOperationCancelable()
        {
            var tasks = new List<Action>();
            var worker = new Mock<IWorker>();
            worker.Setup(w => w.DoTask(It.IsAny<Action>())).Callback<Action>(tasks.Add);
            var fileSystem = new Mock<IFileSystem> { DefaultValue = DefaultValue.Mock };
            fileSystem.Setup(f => f.Catalog.TempDirectory).Returns("Temp");
            var fileService = new Mock<IFileService>().Object;
            var service = new ServiceOperationService(worker.Object, fileService, fileSystem.Object, new ServiceRepairBackupAndRestore(fileService, fileSystem.Object), new Mock<IDeviceLogger>().Object);
            var results = new List<string>();

            service.ImportLogConfiguration("TraceConfiguration.config", FileServiceType.LocalFileSystem, null, (success, message) => results.Add("import " + success));
            service.CancelCurrentOperation((success, message) => results.Add("import canceled"));
            // The undo is queued behind the import; only the import runs here.
            service.StartUndoRepairRestoreInitialization((success, message) => results.Add("undo " + success));
            tasks[0]();

            Assert.Equal(new[] { "import canceled" }, results);

            // A later cancelable operation is accepted and cancelable again.
            tasks.Clear();
            service.ImportLogConfiguration("TraceConfiguration.config", FileServiceType.LocalFileSystem, null, (success, message) => results.Add("second import " + success));
            Assert.True(service.CancelCurrentOperation((success, message) => results.Add("second import canceled")));
            tasks.ForEach(task => task());

            Assert.Equal(new[] { "import canceled", "second import canceled" }, results);
        }

        [Fact]
        public void ACancelableOperationOnADisposedServiceDoesNotBlockTheNextOne()
        {
            var fileSystem = new Mock<IFileSystem> { DefaultValue = DefaultValue.Mock };
            fileSystem.Setup(f => f.Catalog.TempDirectory).Returns("Temp");
            var fileService = new Mock<IFileService>().Object;
            var service = new ServiceOperationService(new Mock<IWorker>().Object, fileService, fileSystem.Object, new ServiceRepairBackupAndRestore(fileService, fileSystem.Object), new Mock<IDeviceLogger>().Object);
            var results = new List<string>();
            service.Dispose();

            service.ImportLogConfiguration("TraceConfiguration.config", FileServiceType.LocalFileSystem, null, (success, message) => results.Add(message));
            service.ImportLogConfiguration("TraceConfiguration.config", FileServiceType.LocalFileSystem, null, (success, message) => results.Add(message));

            Assert.Equal(new[] { "Service is disposed.", "Service is disposed." }, results);
        }
    }
}
