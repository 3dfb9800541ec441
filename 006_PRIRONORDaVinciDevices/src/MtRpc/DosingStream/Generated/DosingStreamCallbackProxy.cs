using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated
{
public class DosingStreamCallbackProxy : ProxyBase, IDosingStreamCallbackProxy
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Int32 DosingStreamCallbackMtu = 41;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Int16 DosingStreamCallbackInterfaceId = 96;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Byte DosingStreamCallbackInterfaceVersion = 0;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const Int32 OnDosingWeightUpdateProcedureIndex = 0;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private Boolean _disposed;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamCallbackProxy(Byte targetNodeId) : base(targetNodeId, 96, 0)
	{
	}
	
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
    {
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamCallbackProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, 96, 0, dispatcher)
	{
	}

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
    {
        get
        {
            return new ResponseHandlerDefinition[0];
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void OnDosingWeightUpdate(DosingWeightSample dosingWeightSample)
    {
        var request = this.CreateOneWayRequest(OnDosingWeightUpdateProcedureIndex, DosingStreamCallbackMtu);

        var argumentsStream = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
        argumentsStream.Write(dosingWeightSample);
        
        this.SendOneWayRequest(request);
    }

    #region Private Methods

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private Exception CreateException(Int16 exceptionId)
    {
        return ProxyBase.CreateFrameworkException(exceptionId);
    }

    #endregion

    #region IDisposable Members

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected override void Dispose(Boolean disposing)
    {
        if (!this._disposed)
		{
		    _disposed = true;
		}

        base.Dispose(disposing);
    }
    
    #endregion
}
}
