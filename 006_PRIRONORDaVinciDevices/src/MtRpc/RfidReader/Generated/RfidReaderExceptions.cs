namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// The ids with which the RFID reader reports its exceptions.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum RfidReaderExceptions : short
    {
        UnknownError = RfidReaderUnknownErrorException.Id,
        InvalidParam = RfidReaderInvalidParamException.Id,
        InvalidUid = RfidReaderInvalidUidException.Id,
        CommandInProgress = RfidReaderCommandInProgressException.Id,
        NoTransponderAvailable = RfidReaderNoTransponderAvailableException.Id
    }
}
