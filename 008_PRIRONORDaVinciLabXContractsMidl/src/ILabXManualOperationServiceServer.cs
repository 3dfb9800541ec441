namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Server interface of the services ILabXManualOperationServiceServer provides.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXManualOperationServiceServer : IServer  {
                /// <summary>
/// Cancel the nonmodal LabX operation.
/// </summary>
void Cancel();				
                /// <summary>
/// Returns the list of all selected operations.
/// </summary>
/// <param name="parameters">Input parameters.</param>
GetListResponse GetList(GetListRequest parameters);				
                /// <summary>
/// Cancel the nonmodal LabX operation without blocking. Required in response to KeyStates messager.
/// </summary>
bool TryCancel();				
    }
}
