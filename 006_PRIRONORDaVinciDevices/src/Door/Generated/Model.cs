namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    using System;
    using System.CodeDom.Compiler;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum Model : UInt16
    {
        Rotating = 0x0002,
        Asymmetric = 0x0001,
        Symmetric = 0x0000
    }
}
