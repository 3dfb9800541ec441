namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Platform invokes into the terminal's operating system (coredll.dll) for memory, CPU time
    /// and network share functions.
    /// </summary>
    internal static class OperatingSystemNativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        internal struct MEMORYSTATUSEX
        {
            public uint DwLength;

            public uint DwMemoryLoad;

            public UIntPtr DwTotalPhys;

            public UIntPtr DwAvailPhys;

            public UIntPtr DwTotalPageFile;

            public UIntPtr DwAvailPageFile;

            public UIntPtr DwTotalVirtual;

            public UIntPtr DwAvailVirtual;
        }

        internal enum DisplayType : uint
        {
            RESOURCEDISPLAYTYPE_GENERIC = 0,
            RESOURCEDISPLAYTYPE_DOMAIN = 1,
            RESOURCEDISPLAYTYPE_SERVER = 2,
            RESOURCEDISPLAYTYPE_SHARE = 3
        }

        internal enum ResourceType : uint
        {
            RESOURCETYPE_ANY = 0,
            RESOURCETYPE_DISK = 1,
            RESOURCETYPE_PRINT = 2
        }

        internal enum ResourceUsage : uint
        {
            RESOURCEUSAGE_NONE = 0,
            RESOURCEUSAGE_CONNECTABLE = 1,
            RESOURCEUSAGE_CONTAINER = 2
        }

        internal enum SystemReturnCode : uint
        {
            NO_ERROR = 0
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct NetResource
        {
            public uint Scope;

            public ResourceType ResourceType;

            public DisplayType DisplayType;

            public ResourceUsage Usage;

            public string LocalName;

            public string RemoteName;

            public string Comment;

            public string Provider;
        }

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern uint GetTickCount();

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern uint GetIdleTime();

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern void GlobalMemoryStatus(ref MEMORYSTATUSEX lpBuffer);

        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint WNetAddConnection3(IntPtr hwndOwner, ref NetResource lpNetResource, string lpPassword, string lpUserName, uint dwFlags);

        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern uint WNetCancelConnection2(string lpName, uint dwFlags, bool fForce);
    }

    /// <summary>
    /// Win32 error codes (winerror.h) the network service maps to exceptions.
    /// </summary>
    internal static class Win32ErrorCodes
    {
        public const int ErrorAccessDenied = 5;

        public const int ErrorBadNetName = 67;

        public const int ErrorInvalidPassword = 86;
    }
}
