namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AlibiError : UInt16
    {
        NotInitialized = 0x0008,
        FormatingError = 0x0007,
        RetentionOutsideRange = 0x0006,
        MediaFull = 0x0005,
        ReadWriteError = 0x0004,
        MediaUnavailable = 0x0003,
        GeneralError = 0x0002,
        Disabled = 0x0001,
        None = 0x0000,
        // values read by 004 BusinessLogic
        Timeout = 9,
        ServiceUnavailable = 10,
        NotEnterBlockingCommunication = 11,
        InvalidRequest = 12,
        InternalTrapError = 13,
        InternalDeviceError = 14
    }
}
