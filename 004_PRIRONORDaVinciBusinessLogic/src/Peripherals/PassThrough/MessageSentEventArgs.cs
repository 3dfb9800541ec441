using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough
{
    /// <summary>
    /// Outcome of sending a message to a pass-through device.
    /// </summary>
    public class MessageSentEventArgs : EventArgs
    {
        public MessageSentEventArgs(MessageSentEvent messageSentEvent)
        {
            MessageSentEvent = messageSentEvent;
        }

        public MessageSentEvent MessageSentEvent { get; private set; }
    }
}
