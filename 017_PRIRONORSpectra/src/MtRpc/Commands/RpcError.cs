/*
 * Error frame whose byte 0 holds the frame type and whose byte 1 holds the error code.
 */
namespace PRIRONOR.Spectra.MtRpc.Commands
{
	public class RpcError : RpcFrame
	{
		public RpcError(byte errorCode)
            : base(RpcFrameType.RpcError, 1)
		{
			Buffer[1] = errorCode;
		}
	}
}
