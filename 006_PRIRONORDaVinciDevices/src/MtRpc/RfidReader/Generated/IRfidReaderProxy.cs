namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IRfidReaderProxy : IProxy {
        byte GetNumberOfDrivers() ;
        byte GetNumberOfDrivers(System.Nullable<int> millisecondsTimeout) ;
        
        DriverInfo GetDriverInfo(byte driver) ;
        DriverInfo GetDriverInfo(byte driver, System.Nullable<int> millisecondsTimeout) ;
        
        void ScanningStart(byte[] driver) ;
        void ScanningStart(byte[] driver, System.Nullable<int> millisecondsTimeout) ;
        
        void ScanningStop(byte[] driver) ;
        void ScanningStop(byte[] driver, System.Nullable<int> millisecondsTimeout) ;
        
        ushort TagReadData(byte driver, byte[] uid, uint address, byte size) ;
        ushort TagReadData(byte driver, byte[] uid, uint address, byte size, System.Nullable<int> millisecondsTimeout) ;
        
        ushort TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData) ;
        ushort TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData, System.Nullable<int> millisecondsTimeout) ;
    }
}
