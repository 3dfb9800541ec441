using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough
{
    /// <summary>
    /// A line received from a pass-through device.
    /// </summary>
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(string messageLine)
        {
            MessageLine = messageLine;
        }

        public string MessageLine { get; private set; }
    }
}
