using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.Communication.Can
{
    /// <summary>
    /// Defines a structure for CAN bus configuration.
    /// Used by both the Get and Set configuration methods.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct CanConfiguration
    {
        /// <summary>
        /// Specifies the union members to modify.
        /// </summary>
        [FieldOffset(0)]
        public CanConfigurationType Type;

        /// <summary>
        /// The desired baud rate of the bus.
        /// </summary>
        [FieldOffset(4)]
        public uint BaudRate;

        /// <summary>
        /// Bits to indicate what events trigger notification.
        /// </summary>
        [FieldOffset(4)]
        public CanEvents Notification;

        /// <summary>
        /// Number of frames to receive before notification.
        /// </summary>
        [FieldOffset(4)]
        [System.Obsolete("CanReceiveLevelConfiguration is no longer supported.")]
        public CanReceiveLevelConfiguration ReceiveLevel;

        /// <summary>
        /// Number of ms before CAN_TIMEOUT error is indicated.
        /// </summary>
        [FieldOffset(4)]
        public uint TimeOut;

        /// <summary>
        /// Default message priority used.
        /// </summary>
        [FieldOffset(4)]
        public CanPriority DefaultMsgPriority;

        /// <summary>
        /// Untyped integer interpretation.
        /// </summary>
        [FieldOffset(4)]
        public uint U32;

        /// <summary>
        /// Untyped address interpretation.
        /// </summary>
        [FieldOffset(4)]
        public System.IntPtr Addr;

        /// <summary>
        /// Size of memory to which Addr points.
        /// </summary>
        [FieldOffset(8)]
        public uint Size;
    }
}
