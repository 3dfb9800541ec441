namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using System;

    /// <summary>
    /// Event args class for device state messages.
    /// </summary>
    public class DeviceStateMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DeviceStateMessageEventArgs"/> class.
        /// </summary>
        /// <param name="sourceNodeId">The source node id which the device state message emanated from.</param>
        /// <param name="msgId">The message ID ot the device state message.</param>
        /// <param name="deviceStateMessage">See <see cref="DeviceStateMessage"/>.</param>
        public DeviceStateMessageEventArgs(byte sourceNodeId, ushort msgId, DeviceStateMessage deviceStateMessage)
        {
            // Plain copy of the values; the message object is not checked, so a null
            // DeviceStateMessage passes through unchanged.
            SourceNodeId = sourceNodeId;
            // MsgId is the value sent back in AcknowledgeState; SourceNodeId picks which node's
            // proxy receives it.
            MsgId = msgId;
            DeviceStateMessage = deviceStateMessage;
        }

        /// <summary>
        /// Gets the source node to the device state message.
        /// </summary>
        public byte SourceNodeId { get; private set; }

        /// <summary>
        /// Gets the message ID of the device state message.
        /// </summary>
        public ushort MsgId { get; private set; }

        /// <summary>
        /// Gets objectified notification message coming from a device state source.
        /// </summary>
        public DeviceStateMessage DeviceStateMessage { get; private set; }
    }
}
