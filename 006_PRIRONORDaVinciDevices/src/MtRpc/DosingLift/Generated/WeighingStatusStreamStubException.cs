namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class WeighingStatusStreamUnknownErrorException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x400;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingStatusStreamUnknownErrorException()
            : base( Id, "Unknown error" )
        {
        }
    }

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class WeighingStatusStreamInvalidParamException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x401;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingStatusStreamInvalidParamException()
            : base( Id, "Invalid parameter" )
        {
        }
    }
}
