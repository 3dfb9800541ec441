namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift.Generated
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class DosingLiftInvalidParamException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x401;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingLiftInvalidParamException()
            : base( Id, "Invalid parameter/out of range" )
        {
        }
    }

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class DosingLiftOperationRefusedException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x402;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingLiftOperationRefusedException()
            : base( Id, "Operation refused, because busy" )
        {
        }
    }

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class DosingLiftNoVialDetectedException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x403;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingLiftNoVialDetectedException()
            : base( Id, "Vial detection not executed or vial not detected " )
        {
        }
    }

    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class DosingLiftInitializationErrorException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short Id = 0x404;
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public DosingLiftInitializationErrorException()
            : base( Id, "The dosing lift had an initialization error" )
        {
        }
    }
}
