namespace PRIRONOR.DaVinci.Devices.Production.Generated {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface IProductionCallbackServer : IServer {
        
        void OnProcessStateUpdate() ;
    }
}
