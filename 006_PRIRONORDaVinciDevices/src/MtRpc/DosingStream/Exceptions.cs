namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream
{
    using System.Diagnostics.CodeAnalysis;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DosingStreamUnknownErrorException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingStreamUnknownErrorException() : base(Id, "Unknown error")
        {
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DosingStreamCommandNotSupportedException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingStreamCommandNotSupportedException() : base(Id, "Command not supported")
        {
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DosingStreamInvalidParamException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1026;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingStreamInvalidParamException() : base(Id, "Invalid parameter")
        {
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DosingStreamOperationRefusedException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1027;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DosingStreamOperationRefusedException() : base(Id, "Operation refused")
        {
        }
    }


}
