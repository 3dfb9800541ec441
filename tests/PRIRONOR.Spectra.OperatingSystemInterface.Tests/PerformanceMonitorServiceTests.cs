namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.IO;
    using Xunit;

    /// <summary>
    /// 014's performance monitor: a memory log named without a folder goes to the working folder.
    /// </summary>
    public sealed class PerformanceMonitorServiceTests
    {
        [Fact]
        public void AMemoryLogWithoutAFolderIsCreatedInTheWorkingFolder()
        {
            var file = "memory" + Guid.NewGuid().ToString("N") + ".csv";
            try
            {
                using (var service = new PerformanceMonitorService())
                using (service.CreateMemoryTrackingSession(file, 1000))
                {
                }

                Assert.True(File.Exists(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
