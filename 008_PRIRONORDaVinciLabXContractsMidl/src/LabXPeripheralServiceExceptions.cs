namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;

    // *******************************************************************************
    // LabXPeripheralServiceRfidUnknownError
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXPeripheralServiceRfidUnknownErrorException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1024;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceRfidUnknownErrorException() : base (1024, "Unknown error")
        {
        }
    }

    // *******************************************************************************
    // LabXPeripheralServiceRfidInvalidParam
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXPeripheralServiceRfidInvalidParamException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1025;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceRfidInvalidParamException() : base (1025, "Invalid parameter")
        {
        }
    }

    // *******************************************************************************
    // LabXPeripheralServiceRfidInvalidUid
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXPeripheralServiceRfidInvalidUidException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1026;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceRfidInvalidUidException() : base (1026, "Invalid UID")
        {
        }
    }

    // *******************************************************************************
    // LabXPeripheralServiceRfidCommandInProgress
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXPeripheralServiceRfidCommandInProgressException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1027;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceRfidCommandInProgressException() : base (1027, "Command in progress")
        {
        }
    }

    // *******************************************************************************
    // LabXPeripheralServicePeripheralDeviceCommunication
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class LabXPeripheralServicePeripheralDeviceCommunicationException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 1028;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServicePeripheralDeviceCommunicationException() : base (1028, "Peripheral device communication")
        {
        }
    }

    // *******************************************************************************
    // NotImplementedException
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InstrumentNotImplementedException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 10001;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InstrumentNotImplementedException() : base (10001, "Not implemented by the instrument")
        {
        }
    }

    // *******************************************************************************
    // ArgumentException
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InstrumentArgumentException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 10002;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InstrumentArgumentException() : base (10002, "One or several arguments are invalid")
        {
        }
    }

    // *******************************************************************************
    // InvalidOperationException
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class InstrumentInvalidOperationException : RpcException
    {

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 Id = 10003;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InstrumentInvalidOperationException() : base (10003, "Operation on the instrument failed")
        {
        }
    }
}
