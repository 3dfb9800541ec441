namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;
    

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ISampleChangerCallbackServer : IServer {
        void OnMoveResult(MoveResult moveResult) ;
        void OnInitResult(InitResult initResult) ;
    }
}
