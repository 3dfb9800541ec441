namespace PRIRONOR.DaVinci.Devices.MtRpc.Loadcell
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// The ids with which the load cell reports its exceptions; each matches the id its exception
    /// class passes to <see cref="PRIRONOR.Spectra.MtRpc.RpcException"/>.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum LoadcellExceptionId : short
    {
        UnknownError = 1024,
        InvalidParam = 1025,
        OutOfUpperLimit = 1026,
        OutOfLowerLimit = 1027,
        UnitInvalid = 1028,
        OperationRefused = 1029,
        NotStored = 1030,
        OperationRefusedLft = 1031,
        AlibiMemoryFailure = 1032,
        AlibiMemoryFull = 1033,
        InvalidOperationAlibi = 1034,
        OperationRefusedAlibi = 1035
    }
}
