namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Command : UInt16
    {
        ToggleLeft = 0x0004,
        ToggleRight = 0x0003,
        OpenLeft = 0x0002,
        OpenRight = 0x0001,
        Close = 0x0000
    }
}
