namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Client interface of the services ILabXCommonServiceCallbackClient provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXCommonServiceCallbackProxy : IProxy {
        void OnCancelAll();
    }
}
