namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// The procedure indexes of the RFID reader interface, as its stub serves them.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidReaderProcedures : byte
    {
        GetNumberOfDrivers = 0,
        GetDriverInfo = 1,
        ScanningStart = 2,
        ScanningStop = 3,
        TagReadData = 4,
        TagWriteData = 5
    }
}
