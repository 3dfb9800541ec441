namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.IO;
    using System.Threading;
    using Xunit;

    /// <summary>
    /// 014's memory log: each figure stands under the header that names it.
    /// </summary>
    public sealed class MemoryTrackingSessionTests
    {
        private sealed class FixedMemoryService : IPerformanceMonitorService
        {
            public readonly ManualResetEvent Asked = new ManualResetEvent(false);

            public MemoryStatus GetCurrentMemoryUsage()
            {
                Asked.Set();
                var status = new OperatingSystemNativeMethods.MEMORYSTATUSEX
                {
                    DwTotalPhys = new UIntPtr(1000),
                    DwAvailPhys = new UIntPtr(400),
                    DwTotalVirtual = new UIntPtr(9000),
                    DwAvailVirtual = new UIntPtr(2000)
                };
                return MemoryStatus.FromNative(ref status);
            }

            public IMemoryTrackingSession CreateMemoryTrackingSession(string file, long interval)
            {
                throw new NotSupportedException();
            }

            public ICpuLoadMonitor CreateIdleTimeCpuLoadMonitor()
            {
                throw new NotSupportedException();
            }

            public void Dispose()
            {
            }
        }

        [Fact]
        public void VirtualAndPhysicalFiguresStandUnderTheirHeaders()
        {
            var stream = new MemoryStream();
            var service = new FixedMemoryService();
            using (var session = new MemoryTrackingSession(service, new StreamWriter(stream), 60000))
            {
                session.Start();
                Assert.True(service.Asked.WaitOne(5000));
            }

            var lines = System.Text.Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Environment.TickCount;ProcessVirtualMemoryUsed;TotalProcessVirtualMemory;SystemPhysicalMemoryUsed;TotalSystemPhysicalMemory", lines[0]);
            Assert.EndsWith(";7000;9000;600;1000", lines[1]);
        }
    }
}
