using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Pump.Generated
{
    [SuppressMessage( "Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors" )]
    public class PumpOperationRefusedException : RpcException
    {
        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const Int16 Id = 1025;

        [GeneratedCode( "PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public PumpOperationRefusedException()
            : base( Id, "Operation refused, because in error state" )
        {
        }
    }
}
