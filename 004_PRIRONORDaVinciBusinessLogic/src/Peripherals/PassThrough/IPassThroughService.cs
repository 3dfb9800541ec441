/*
 * A pass-through RS-232 device that can be enabled, sends messages in a chosen character set, and
 * raises events when messages are sent and received.
 */
using System;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PassThrough
{
    public interface IPassThroughDevice : IRs232Peripheral, IUsbPeripheral, IEndOfLineConfiguration
    {
        bool IsEnabled { get; set; }

        CharacterSet CharacterSet { get; set; }

        event EventHandler<MessageSentEventArgs> MessageSent;

        void SendToDevice(string message);

        event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }

    /// <summary>
    /// Send outcomes: SendOk 0, SendNotOk 1, SendTimeout 2.
    /// </summary>
    public enum MessageSentEvent
    {
        SendOk,
        SendNotOk,
        SendTimeout
    }
}
