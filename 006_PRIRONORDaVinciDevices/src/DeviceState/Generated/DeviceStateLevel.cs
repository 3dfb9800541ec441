namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DeviceStateLevel : UInt16
    {
        Fatal = 0x0003,
        Error = 0x0002,
        Warning = 0x0001,
        Info = 0x0000,
        Critical = 4,
    }
}
