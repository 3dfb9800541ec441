/*
 * Carries one received WsMessage, and a null message throws at construction, so handlers can read
 * Message without a check.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.WebService.TwoWayChannel
{
    public class WsMessageEventArgs : EventArgs
    {
        public WsMessageEventArgs(WsMessage message)
        {
            Message = message.ThrowIfNull("message");
        }

        public WsMessage Message { get; private set; }
    }
}
