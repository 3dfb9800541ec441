namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Unknown error
    /// </summary>
#pragma warning disable 1591
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DoorUnknownErrorException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        /// <summary>
        /// Instantiates a new instance of <see cref="DoorUnknownErrorException"/>.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorUnknownErrorException() : base(Id, @"Unknown error")
        {
        }
    }
#pragma warning restore 1591
}

namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Command not supported by device.
    /// </summary>
#pragma warning disable 1591
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class DoorCommandNotSupportedException : RpcException
    {
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1025;

        /// <summary>
        /// Instantiates a new instance of <see cref="DoorCommandNotSupportedException"/>.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorCommandNotSupportedException() : base(Id, @"Command not supported")
        {
        }
    }
#pragma warning restore 1591
}
