namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRfidReaderServer : IServer {
        
        byte GetNumberOfDrivers(IRpcRequestHeader header) ;
        
        DriverInfo GetDriverInfo(IRpcRequestHeader header, byte driver) ;
        
        void ScanningStart(IRpcRequestHeader header, byte[] driver) ;
        
        void ScanningStop(IRpcRequestHeader header, byte[] driver) ;
        
        ushort TagReadData(IRpcRequestHeader header, byte driver, byte[] uid, uint address, byte size) ;
        
        ushort TagWriteData(IRpcRequestHeader header, byte driver, byte[] uid, uint address, byte[] tagData) ;
    }
}
