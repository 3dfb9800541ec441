namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Client interface of the services ILabXManualOperationServiceCallbackClient provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXManualOperationServiceCallbackProxy : IProxy  {
                /// <summary>
/// Notifies LabX that the embedded operation was canceled or finished.
/// </summary>
void OnScreenFinished();		
    }
}
