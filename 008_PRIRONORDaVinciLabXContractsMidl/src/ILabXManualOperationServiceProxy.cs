namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.BaseFramework.Logging.Abstractions;
    using PRIRONOR.Spectra.BaseFramework.Tracing;
    using PRIRONOR.Spectra.Communication.Abstractions;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Client interface of the services ILabXManualOperationServiceClient provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXManualOperationServiceProxy : IProxy  {
                /// <summary>
/// Cancel the nonmodal LabX operation.
/// </summary>
void Cancel();		
void Cancel(Int32? millisecondsTimeout);		
                /// <summary>
/// Returns the list of all selected operations.
/// </summary>
/// <param name="parameters">Input parameters.</param>
GetListResponse GetList(GetListRequest parameters);		
GetListResponse GetList(GetListRequest parameters, Int32? millisecondsTimeout);		
                /// <summary>
/// Cancel the nonmodal LabX operation without blocking. Required in response to KeyStates messager.
/// </summary>
bool TryCancel();		
bool TryCancel(Int32? millisecondsTimeout);		
    }
}
