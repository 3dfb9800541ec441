namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    /// <summary>
    /// One snapshot of the process diagnostics: CPU load, memory use in percent and in kilobytes.
    /// </summary>
    public class DiagnosticData
    {
        public DiagnosticData(short cpuLoadInPercent, short memoryUsageInPercent, ulong memoryUsageInKilobytes, ulong totalMemoryInKilobytes)
        {
            CpuLoadInPercent = cpuLoadInPercent;
            MemoryUsageInPercent = memoryUsageInPercent;
            MemoryUsageInKilobytes = memoryUsageInKilobytes;
            TotalMemoryInKilobytes = totalMemoryInKilobytes;
        }

        public short CpuLoadInPercent { get; private set; }

        public short MemoryUsageInPercent { get; private set; }

        public ulong MemoryUsageInKilobytes { get; private set; }

        public ulong TotalMemoryInKilobytes { get; private set; }
    }
}
