using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated
{
public class DosingStreamProxy : ProxyBase, IDosingStreamProxy
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Int32 DosingStreamMtu = 16;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Int16 DosingStreamInterfaceId = 95;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public new const Byte DosingStreamInterfaceVersion = 0;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const Int32 StartStreamProcedureIndex = 0;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private const Int32 StopStreamProcedureIndex = 1;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private readonly ResultWaitHandle<Object> _startStreamWaitHandle;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private readonly ResultWaitHandle<Object> _stopStreamWaitHandle;
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private readonly ByteSequence _startStreamSequence = new ByteSequence(0, ((byte)((((ushort)(15)))
                    & 255)));
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private readonly ByteSequence _stopStreamSequence = new ByteSequence(0, ((byte)((((ushort)(15)))
                    & 255)));
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private Boolean _disposed;

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamProxy(Byte targetNodeId) : base(targetNodeId, 95, 0)
    {
         _startStreamWaitHandle = new ResultWaitHandle<Object>(_startStreamSequence.GetAndIncrement());
         _stopStreamWaitHandle = new ResultWaitHandle<Object>(_stopStreamSequence.GetAndIncrement());
    }
	
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
    {
    }
    
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public DosingStreamProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, 95, 0, dispatcher)
    {
         _startStreamWaitHandle = new ResultWaitHandle<Object>(_startStreamSequence.GetAndIncrement());
         _stopStreamWaitHandle = new ResultWaitHandle<Object>(_stopStreamSequence.GetAndIncrement());
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
    {
        get
        {
            return new ResponseHandlerDefinition[]
            {
                new ResponseHandlerDefinition(StartStreamProcedureIndex, StartStreamResponseHandler),
                new ResponseHandlerDefinition(StopStreamProcedureIndex, StopStreamResponseHandler)
            };
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void StartStream(Byte updateRate, AlgorithmType algoType)
    {
        this.StartStream(updateRate, algoType, null);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void StartStream(Byte updateRate, AlgorithmType algoType, Int32? millisecondsTimeout)
    {
        var request = this.CreateTwoWayRequest(StartStreamProcedureIndex, DosingStreamMtu);

        var argumentsStream = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(request.Arguments);
        argumentsStream.Write(updateRate);
        argumentsStream.Write(algoType);
        
        lock (this._startStreamSequence)
        {
            var sequenceNumber = this._startStreamSequence.GetAndIncrement();

            this._startStreamWaitHandle.Reset(sequenceNumber);

            this.SendTwoWayRequest(sequenceNumber, request);

            ProxyBase.SyncWait(this._startStreamWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void StartStreamResponseHandler(IRpcMessage message)
    {
        try
        {
            var resultStream = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
            if (message.MessageType == RpcMessageType.Exception)
            {
                this._startStreamWaitHandle.SetException(message.SequenceNumber, CreateException(resultStream.ReadInt16()));
            }
            else
            {
                this._startStreamWaitHandle.SetResult(message.SequenceNumber, null);
            }
        }
        catch (Exception deserializationException)
        {
            this._startStreamWaitHandle.SetException(message.SequenceNumber, ProxyBase.CreateDeserializationError(deserializationException, message));
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void StopStream()
    {
        this.StopStream(null);
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public void StopStream(Int32? millisecondsTimeout)
    {
        var request = this.CreateTwoWayRequest(StopStreamProcedureIndex, 11);

        lock (this._stopStreamSequence)
        {
            var sequenceNumber = this._stopStreamSequence.GetAndIncrement();

            this._stopStreamWaitHandle.Reset(sequenceNumber);

            this.SendTwoWayRequest(sequenceNumber, request);

            ProxyBase.SyncWait(this._stopStreamWaitHandle, millisecondsTimeout ?? this.DefaultTimeout);
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private void StopStreamResponseHandler(IRpcMessage message)
    {
        try
        {
            var resultStream = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
            if (message.MessageType == RpcMessageType.Exception)
            {
                this._stopStreamWaitHandle.SetException(message.SequenceNumber, CreateException(resultStream.ReadInt16()));
            }
            else
            {
                this._stopStreamWaitHandle.SetResult(message.SequenceNumber, null);
            }
        }
        catch (Exception deserializationException)
        {
            this._stopStreamWaitHandle.SetException(message.SequenceNumber, ProxyBase.CreateDeserializationError(deserializationException, message));
        }
    }

    #region Private Methods

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    private Exception CreateException(Int16 exceptionId)
    {

        switch(exceptionId)
        {
            case 1024 : 
                return new DosingStreamUnknownErrorException();
            case 1025 : 
                return new DosingStreamCommandNotSupportedException();
            case 1026 : 
                return new DosingStreamInvalidParamException();
            case 1027 : 
                return new DosingStreamOperationRefusedException();
            default :
                return ProxyBase.CreateFrameworkException(exceptionId);
        }
    }

    #endregion

    #region IDisposable Members

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    protected override void Dispose(Boolean disposing)
    {
        if (!this._disposed)
		{
		    if (disposing)
		    {
    		    this._startStreamWaitHandle.Dispose();
                this._stopStreamWaitHandle.Dispose();
    		}
    		
		    _disposed = true;
		}

        base.Dispose(disposing);
    }
    
    #endregion
}
}
