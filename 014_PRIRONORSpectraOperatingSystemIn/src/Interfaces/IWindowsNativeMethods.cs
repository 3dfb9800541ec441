namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The operating system calls used by the GPIO driver access service.
    /// </summary>
    public interface IWindowsNativeMethods
    {
        IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        int WaitForMultipleObjects(int nCount, IntPtr[] lpHandles, bool fWaitAll, uint dwMilliseconds);
        bool CloseHandle(IntPtr handle);
        bool SetEvent(IntPtr hObject);
        bool ResetEvent(IntPtr hObject);
    }
}
