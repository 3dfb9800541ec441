namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Lists the running processes with their executable paths.
    /// </summary>
    public static class ProcessCE
    {
        public static ProcessInfo[] GetProcesses()
        {
            var result = new List<ProcessInfo>();
            foreach (var process in Process.GetProcesses())
            {
                string path;
                try
                {
                    path = process.MainModule.FileName;
                }
                catch (Exception ex)
                {
                    if (!(ex is Win32Exception) && !(ex is InvalidOperationException) && !(ex is NotSupportedException))
                    {
                        throw;
                    }

                    // Processes of other users or ones that ended meanwhile have no readable path.
                    path = process.ProcessName;
                }

                result.Add(new ProcessInfo(process.Id, path ?? string.Empty));
            }

            return result.ToArray();
        }
    }

    /// <summary>
    /// One running process.
    /// </summary>
    public class ProcessInfo
    {
        public ProcessInfo(int pid, string fullPath)
        {
            Pid = pid;
            FullPath = fullPath;
        }

        public int Pid { get; private set; }

        public string FullPath { get; private set; }

        /// <summary>Ends the process.</summary>
        /// <exception cref="Win32Exception">The process could not be ended.</exception>
        public void Kill()
        {
            try
            {
                using (var process = Process.GetProcessById(Pid))
                {
                    process.Kill();
                }
            }
            catch (ArgumentException)
            {
                // The process has already ended.
            }
        }
    }
}
