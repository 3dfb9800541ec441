/*
 * Reads current system memory figures through a native call and creates memory tracking sessions
 * and idle-time CPU load monitors. CreateMemoryTrackingSession prepares the output file and, on
 * success, hands the open writer to a session that also holds this service. Dispose follows the
 * standard pattern but has nothing to release.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

#pragma warning disable 618

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public class PerformanceMonitorService : IPerformanceMonitorService, IDisposable
    {
        public MemoryStatus GetCurrentMemoryUsage()
        {
            OperatingSystemNativeMethods.MEMORYSTATUSEX memoryStatus = new OperatingSystemNativeMethods.MEMORYSTATUSEX();
            // The structure's length field must hold its marshalled size before the native call,
            // as the Win32 memory status API expects.
            memoryStatus.DwLength = (uint)System.Runtime.InteropServices.Marshal.SizeOf(memoryStatus);
            OperatingSystemNativeMethods.GlobalMemoryStatus(ref memoryStatus);
            return MemoryStatus.FromNative(ref memoryStatus);
        }

        public IMemoryTrackingSession CreateMemoryTrackingSession(string file, long interval)
        {
            if (file == null)
            {
                throw new ArgumentNullException("file");
            }
            string directory = Path.GetDirectoryName(file);
            // A bare file name has no directory part, so nothing is created and the file is opened
            // relative to the current directory.
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // Dispose of the stream writer and underlying stream on exception so that there isn't a hanging writer writing to an invalid stream
            StreamWriter writer = null;
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file, and FileShare.Read lets other
                // readers open the file while this session writes to it.
                stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Read);
                writer = new StreamWriter(stream);
                return new MemoryTrackingSession(this, writer, interval);
            }
            catch (Exception)
            {
                // Disposing the writer also disposes its stream, so the stream is disposed
                // directly only when the writer was never built. The exception is then rethrown
                // with its original stack.
                if (writer != null)
                {
                    writer.Dispose();
                }
                else if (stream != null)
                {
                    stream.Dispose();
                }

                throw;
            }
        }

        public ICpuLoadMonitor CreateIdleTimeCpuLoadMonitor()
        {
            return new IdleTimeCpuLoadMonitor();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "disposing")]
        private void Dispose(bool disposing)
        {
            // nothing to dispose of yet
        }
    }
}
