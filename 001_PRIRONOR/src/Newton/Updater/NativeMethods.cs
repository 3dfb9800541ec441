namespace PRIRONOR.Newton.Updater
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Calls into the terminal's operating system (coredll.dll).
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Free bytes available to the caller, total bytes and total free bytes of the volume that
        /// holds the directory.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "GetDiskFreeSpaceExW", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool GetDiskFreeSpaceEx(string directoryName, out ulong freeBytesAvailable, out ulong totalNumberOfBytes, out ulong totalNumberOfFreeBytes);
    }
}
