using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated
{  
[GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class DosingStreamCallbackStub : StubBase<IDosingStreamCallbackServer>, IDosingStreamCallbackStub
{
    public new const Int32 DosingStreamCallbackMtu = 41;

    public new const Int16 DosingStreamCallbackInterfaceId = 96;

    public new const Byte DosingStreamCallbackInterfaceVersion = 0;

    private const Byte OnDosingWeightUpdateProcedureIndex = 0;

    public DosingStreamCallbackStub(IDosingStreamCallbackServer target) : base(96, 0, target)
	{
	}

	public DosingStreamCallbackStub(IDosingStreamCallbackServer target, IRpcDispatcher dispatcher) : base(96, 0, target, dispatcher)
	{
	}

    public DosingStreamCallbackStub() : base(96, 0)
    {
    }

    public sealed override IEnumerable<RequestHandlerDefinition<IDosingStreamCallbackServer>> RequestHandlerDefinitions
    {
        get
        {
            return new RequestHandlerDefinition<IDosingStreamCallbackServer>[] { new RequestHandlerDefinition<IDosingStreamCallbackServer>(OnDosingWeightUpdateProcedureIndex, false, (Int32)DosingStreamCallbackMtu, OnDosingWeightUpdate) };
        }
    }

    private void OnDosingWeightUpdate(IDosingStreamCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
    {
        var argumentsStream = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(arguments);
        DosingWeightSample dosingWeightSample = argumentsStream.Read<DosingWeightSample>();

        target.OnDosingWeightUpdate(dosingWeightSample);
    }
}
}
