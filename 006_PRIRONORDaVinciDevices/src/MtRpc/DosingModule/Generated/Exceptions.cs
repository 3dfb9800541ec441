using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated
{
[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
public class DosingModuleUnknownErrorException : RpcException
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const Int16 Id = 1024;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DosingModuleUnknownErrorException()
        : base(1024, @"Unknown error")
    {
    }
}

[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
public class DosingModuleInvalidParamException : RpcException
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const Int16 Id = 1025;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DosingModuleInvalidParamException()
        : base(1025, @"Invalid parameter")
    {
    }
}

[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
public class DosingModuleOperationRefusedException : RpcException
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const Int16 Id = 1026;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DosingModuleOperationRefusedException()
        : base(1026, @"Operation refused")
    {
    }
}

[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
public class DosingModuleParamValueOutOfRangeException : RpcException
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const Int16 Id = 1027;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DosingModuleParamValueOutOfRangeException()
        : base(1027, @"Parameter value out of range")
    {
    }
}

[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
public class DosingModuleNotSupportedByAlgorithmException : RpcException
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public const Int16 Id = 1028;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public DosingModuleNotSupportedByAlgorithmException()
        : base(1028, @"Not supported by this algorithm")
    {
    }
}
}
