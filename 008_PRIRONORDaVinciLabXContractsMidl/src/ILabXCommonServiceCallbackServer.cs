namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the services ILabXCommonServiceCallbackServer provides.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXCommonServiceCallbackServer : IServer {
        void OnCancelAll();
    }
}
