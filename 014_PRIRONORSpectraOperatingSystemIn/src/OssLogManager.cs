using PRIRONOR.Spectra.DdkWrapper;


namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// The public interface to the OssLogManager objects. 
    /// </summary>
    public static class OssLogManager
    {
        /// <summary>
        /// Writes a log entry to the Oss log.
        /// </summary>
        /// <param name="logText">String to write to the log.</param>
        public static void WriteLog(string logText)
        {
            // When Oss.dll or its logging exports are missing, writing is skipped silently instead
            // of failing on a missing entry point.
            if (!OssLoggingAvailable)
            {
                return;
            }

            SharedNativeMethods.OssLogWriteMultiLine(logText);
        }

        /// <summary>
        /// Flushes the Oss log.
        /// </summary>
        /// <returns><c>true</c> if it succeeds or Oss logging is unavailable, <c>false</c> if it fails.</returns>
        public static bool FlushLog()
        {
            // The -1 is passed through to the native flush unchanged. When logging is unavailable,
            // true is returned so that callers do not see a failure.
            return OssLoggingAvailable ? SharedNativeMethods.OssLogFlush(-1) : true;
        }

        /// <summary>
        /// Probes for the exports once; the module is loaded only to look up the functions and is
        /// freed again before returning.
        /// </summary>
        private static bool CheckLoggingAvailable()
        {
            // detect OSS availability
            const string ossFileName = "Oss.dll";
            const string winCeIssMethodName = "OssLogWriteMultiLine";
            const string osLogFlushMethodName = "OssLogFlush";

            // get module handle
            System.IntPtr hModule = SharedNativeMethods.LoadLibrary(ossFileName);

            // A zero module handle means Oss.dll could not be loaded.
            if (hModule.ToInt64() == 0)
            {
                // OSS unavailable
                return false;
            }

            // check availability of the logging functions
            System.IntPtr hProc = SharedNativeMethods.GetProcAddress(
                                                                hModule,
            winCeIssMethodName
                                                            );
            System.IntPtr hFlushProc = SharedNativeMethods.GetProcAddress(
                            hModule,
            osLogFlushMethodName
                        );


            // release Oss module
            SharedNativeMethods.FreeLibrary(hModule);
            // Logging counts as available only if both exports exist, because WriteLog and
            // FlushLog each call one of them.
            return ((hProc.ToInt64()) != 0) && ((hFlushProc.ToInt64()) != 0);
        }

        /// <summary>
        /// The static initializer runs the probe only once per process, so a library that appears
        /// later is not picked up.
        /// </summary>
        private static readonly bool OssLoggingAvailable = CheckLoggingAvailable();
    }
}
