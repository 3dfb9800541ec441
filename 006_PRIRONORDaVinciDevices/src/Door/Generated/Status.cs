namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Status : UInt16
    {
        OpeningEntirely = 0x0007,
        OpeningToApert = 0x0006,
        Closing = 0x0005,
        Error = 0x0004,
        Open = 0x0003,
        OpenLeft = 0x0002,
        OpenRight = 0x0001,
        Closed = 0x0000
    }
}
