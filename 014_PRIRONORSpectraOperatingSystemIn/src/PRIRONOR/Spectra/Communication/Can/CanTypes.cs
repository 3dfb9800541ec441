using System;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.Communication.Can
{
    /// <summary>
    /// A CAN identifier (11 bit standard or 29 bit extended) as the CAN driver stores it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CanId
    {
        public uint Id;

        public bool Extended;
    }

    /// <summary>
    /// One CAN frame as the CAN driver reads and writes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CanMessage
    {
        public CanId Id;

        public bool RemoteRequest;

        public byte Length;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Data;

        public uint TimeStamp;
    }

    /// <summary>
    /// The events the CAN driver notifies.
    /// </summary>
    [Flags]
    public enum CanEvents : uint
    {
        None = 0,
        Receive = 0x0001,
        Transmit = 0x0002,
        BusError = 0x0004,
        BusStateChange = 0x0008,
        Overrun = 0x0010,
        Wakeup = 0x0020
    }

    /// <summary>
    /// The priority of a CAN message in the driver's send queues.
    /// </summary>
    public enum CanPriority : uint
    {
        Low = 0,
        Normal = 1,
        High = 2
    }

    /// <summary>
    /// Selects which setting a CAN configuration request reads or writes.
    /// </summary>
    public enum CanConfigurationType : uint
    {
        CanConfigureBaudRate = 0,
        CanConfigureNotification = 1,
        CanConfigureReceiveLevel = 2,
        CanConfigureQueueTimeout = 3,
        CanConfigureDefaultMsgPriority = 4
    }

    /// <summary>
    /// The receive level setting of the CAN driver (no longer supported).
    /// </summary>
    [Obsolete("CanReceiveLevelConfiguration is no longer supported.")]
    public enum CanReceiveLevelConfiguration : uint
    {
        Single = 0,
        Multiple = 1
    }

    /// <summary>
    /// The status and error counters of the CAN controller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CanStatus
    {
        public CanBusState BusState;

        public uint ReceiveErrorCounter;

        public uint TransmitErrorCounter;

        public uint ReceivedMessages;

        public uint TransmittedMessages;

        public uint Overruns;
    }

    /// <summary>
    /// The version information of the CAN driver.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CanDriverInfo
    {
        public uint DriverVersion;

        public uint HardwareVersion;

        public uint MaximumBaudRate;
    }

    /// <summary>
    /// A receive filter request to the CAN driver.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FilterConfiguration
    {
        public uint Command;

        public CanId Id;

        public CanId Mask;

        public CanId SubId;

        public CanId SubMask;

        public CanPriority Priority;

        public bool Enable;
    }

    /// <summary>
    /// The status request flags of the CAN driver.
    /// </summary>
    [Flags]
    internal enum CanStatusMode : uint
    {
        CanStateShort = 0,
        CanStateLong = 1,
        CanStateResetCounters = 2
    }

    /// <summary>
    /// The receive request: the driver copies up to MaximumMessagesToRead messages to MessagesRead.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CanReceive
    {
        public uint MaximumMessagesToRead;

        public uint NumberOfMessagesRead;

        public uint Timeout;

        public IntPtr MessagesRead;
    }

    /// <summary>
    /// The send request: the driver sends the messages at ArrayOfMessagesToSend.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CanSend
    {
        public uint NumberOfMessagesToSend;

        public uint NumberOfMessagesSent;

        public CanPriority Priority;

        public uint Timeout;

        public IntPtr ArrayOfMessagesToSend;
    }

    /// <summary>
    /// The wait request for selected events.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CanNotificationEx
    {
        public uint Timeout;

        public CanEvents Mask;
    }

    /// <summary>
    /// The remote frame request.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct CanRemoteRequest
    {
        public CanId Id;
    }

    /// <summary>
    /// The operating system calls the CAN driver wrapper uses.
    /// </summary>
    internal static class Platform
    {
        public const uint GENERIC_READ = 0x80000000;

        public const uint GENERIC_WRITE = 0x40000000;

        public const uint OPEN_EXISTING = 3;

        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [DllImport("coredll.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, ref int lpBytesReturned, IntPtr lpOverlapped);
    }
}
