namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Identifier : UInt16
    {
        Flap = 0x0006,
        Top = 0x0005,
        InnerLeft = 0x0004,
        InnerRight = 0x0003,
        SideLeft = 0x0002,
        SideRight = 0x0001,
        Radial = 0x0000
    }
}
