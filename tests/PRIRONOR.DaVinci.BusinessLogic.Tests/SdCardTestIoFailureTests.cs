using System.IO;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's production-terminal SD card test when the card goes away during the test.
    /// </summary>
    public sealed class SdCardTestIoFailureTests
    {
        [Fact]
        public void ACardThatIsGoneDuringTheTestIsReportedUnavailable()
        {
            // The card and its temp folder were there when the test started and are gone when the worker writes.
            var gone = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Temp");
            var fileSystem = new Mock<IFileSystem>();
            fileSystem.Setup(f => f.Catalog.InternalSdCardRoot).Returns(Path.GetDirectoryName(gone));
            fileSystem.Setup(f => f.Catalog.TempDirectory).Returns(gone);
            fileSystem.Setup(f => f.Directory.Exists(It.IsAny<string>())).Returns(true);
            var test = new SdCardTest(fileSystem.Object);
            var reported = new ManualResetEvent(false);
            HardwareUnavailableEventArgs report = null;
            test.OnHardwareNotAvailable += (s, e) => { report = e; reported.Set(); };

            test.StartTest();

            Assert.True(reported.WaitOne(10000));
            Assert.Equal("SD Card", report.Device);
            test.StopTest();
        }
    }
}
