using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PRIRONOR.Spectra.DdkWrapper
{
    /// <summary>
    /// Options of CreateMsgQueue (msgqueue.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class MSGQUEUEOPTIONS
    {
        public int dwSize = Marshal.SizeOf(typeof(MSGQUEUEOPTIONS));

        public int dwFlags;

        public int dwMaxMessages;

        public int cbMaxMessage;

        public int bReadAccess;
    }

    /// <summary>
    /// System power states of SetSystemPowerState (pm.h).
    /// </summary>
    internal enum POWER_STATE
    {
        POWER_STATE_ON = 0x00010000,
        POWER_STATE_OFF = 0x00020000,
        POWER_STATE_CRITICAL = 0x00040000,
        POWER_STATE_BOOT = 0x00080000,
        POWER_STATE_IDLE = 0x00100000,
        POWER_STATE_SUSPEND = 0x00200000,
        POWER_STATE_RESET = 0x00800000
    }

    /// <summary>
    /// IOCTL_NDISUIO_REQUEST_NOTIFICATION input: the queue to notify and the notification types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class NDISUIO_REQUEST_NOTIFICATION
    {
        public IntPtr hMsgQueue;

        public uint dwNotificationTypes;

        public NDISUIO_REQUEST_NOTIFICATION(IntPtr messageQueue, uint notificationTypes)
        {
            hMsgQueue = messageQueue;
            dwNotificationTypes = notificationTypes;
        }
    }

    /// <summary>
    /// IOCTL_NDISUIO_QUERY_OID_VALUE buffer: the OID, the adapter name and the returned data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class NDISUIO_QUERY_OID
    {
        public uint Oid;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string DeviceName;

        public uint Data;

        public NDISUIO_QUERY_OID(uint oid, string deviceName)
        {
            Oid = oid;
            DeviceName = deviceName;
        }
    }

    /// <summary>
    /// IOCTL_NDISUIO_QUERY_BINDING buffer: the binding index in, offsets and lengths of the
    /// device name and description out, followed by the strings.
    /// </summary>
    internal class NDISUIO_QUERY_BINDING
    {
        private readonly byte[] _buffer = new byte[1024];

        public int BindigIndex
        {
            get { return BitConverter.ToInt32(_buffer, 0); }
            set { Array.Copy(BitConverter.GetBytes(value), 0, _buffer, 0, 4); }
        }

        public string DeviceName
        {
            get
            {
                int offset = BitConverter.ToInt32(_buffer, 4);
                int length = BitConverter.ToInt32(_buffer, 8);
                return Encoding.Unicode.GetString(_buffer, offset, length).TrimEnd('\0');
            }
        }

        public byte[] GetBuffer()
        {
            return _buffer;
        }
    }

    /// <summary>
    /// NDISUIO_DEVICE_NOTIFICATION message: notification type followed by the adapter name
    /// (MAX_PATH + 1 characters) and two status words.
    /// </summary>
    internal class NDISUIO_DEVICE_NOTIFICATION
    {
        private readonly byte[] _buffer = new byte[532];

        public uint NotificationType
        {
            get { return BitConverter.ToUInt32(_buffer, 0); }
        }

        public string DeviceName
        {
            get
            {
                string name = Encoding.Unicode.GetString(_buffer, 4, 2 * (NativeConstants.MAX_PATH + 1));
                int end = name.IndexOf('\0');
                return end < 0 ? name : name.Substring(0, end);
            }
        }

        public byte[] GetBuffer()
        {
            return _buffer;
        }
    }
}
