namespace PRIRONOR.DaVinci.Devices.Production.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IProductionProxy : IProxy {
        
        short GetNoOfProcesses() ;
        short GetNoOfProcesses(System.Nullable<int> millisecondsTimeout) ;
        
        ProcessState GetProcessState(short processIndex) ;
        ProcessState GetProcessState(short processIndex, System.Nullable<int> millisecondsTimeout) ;
        
        void SetProcessState(ProcessState processState) ;
        void SetProcessState(ProcessState processState, System.Nullable<int> millisecondsTimeout) ;
    }
}
