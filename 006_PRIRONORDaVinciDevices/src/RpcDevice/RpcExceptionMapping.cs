/*
 * Pairs an RPC call exception type with the SpectraException mapped to it. The exception is
 * required through ParameterHelper.ThrowIfNull, and both values are set only in the constructor.
 */
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.Devices.RpcDevice
{
    public class RpcExceptionMapping
    {
        public RpcExceptionMapping(RpcCallExceptionType exceptionType, SpectraException exception)
        {
            ExceptionType = exceptionType;
            Exception = ParameterHelper.ThrowIfNull(exception, nameof(exception));
        }

        public RpcCallExceptionType ExceptionType { get; private set; }

        public SpectraException Exception { get; private set; }
    }
}
