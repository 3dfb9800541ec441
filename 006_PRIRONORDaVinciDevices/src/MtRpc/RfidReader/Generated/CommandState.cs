namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum CommandState : ushort {
        
        TagWriteError = 8,
        
        TagReadError = 7,
        
        TagParamError = 6,
        
        TagNotFound = 5,
        
        ProtocolNotLoaded = 4,
        
        CommunicationError = 3,
        
        CarrierNotActiv = 2,
        
        AntennaError = 1,
        
        Ok = 0,
        // values read by 004 BusinessLogic
        InvalidAddress = 9,
        Timeout = 10,
        TagLost = 11,
        TagIsProtected = 12,
        ReaderNotReady = 13,
        ReaderNotAvailable = 14,
        Idle = 15,
        Error = 16,
        Busy = 17,
        Success = Ok
    }
}
