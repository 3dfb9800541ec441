/*
 * Heartbeat on/off frame with one flag byte at index 1, right after the type byte.
 */
using System;

namespace PRIRONOR.Spectra.MtRpc.Commands
{
	public class RpcHeartbeatSetting : RpcFrame
	{
        private const byte Disabled = 0;
        private const byte Enabled = 1;


        internal RpcHeartbeatSetting(byte[] frame)
            : base (frame)
        {
        }

        public RpcHeartbeatSetting(bool heartbeatEnabled)
            : base(RpcFrameType.HeartbeatSetting, 1)
        {
		    IsEnabled = heartbeatEnabled; 
        }

        public bool IsEnabled
        {
            // Only the value 1 reads as enabled. A received byte of 2, for example, gives false.
            get { return Buffer[1] == Enabled; }
            set { Buffer[1] = value ? Enabled : Disabled; }
        }
	}
}
