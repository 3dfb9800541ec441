using System;

namespace PRIRONOR.Spectra.MtRpc
{
	public abstract class RpcFrame
	{
		private readonly byte[] _frameBuffer;

        protected byte[] Buffer
        {
            get { return _frameBuffer; }
        }

		protected RpcFrame(RpcFrameType commandType, int bufferLength)
		{
			// bufferLength counts payload only. Byte 0 holds the frame type, so a length of 2
			// gives a three-byte buffer.
			_frameBuffer = new byte[bufferLength + 1];
            CommandType = commandType;
		}

        protected RpcFrame(byte[] frame)
        {
            // The received array is kept by reference, so byte 0 already carries the type and
            // nothing is copied.
            _frameBuffer = frame;
        }

		public RpcFrameType CommandType
		{
			get { return (RpcFrameType) _frameBuffer[0]; }
			private set { _frameBuffer[0] = (byte) value; }
		}

        virtual internal int Length
        {
            get { return _frameBuffer.Length; }
        }

		internal virtual byte[] GetInternalBuffer() 
        {
            // Returns the frame's own array, so writes by the caller change this frame.
            return _frameBuffer;
        }
	}
}
