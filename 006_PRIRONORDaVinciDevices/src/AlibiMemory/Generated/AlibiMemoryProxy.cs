namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class AlibiMemoryProxy : ProxyBase, IAlibiMemoryProxy
    {
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int AlibiMemoryMtu = 29;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short AlibiMemoryInterfaceId = 15;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte AlibiMemoryInterfaceVersion = 0;

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int ClearProcedureIndex = 0;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetRetentionPeriodProcedureIndex = 1;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetRetentionPeriodProcedureIndex = 2;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetRecordsInfoProcedureIndex = 3;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartQueryByIdRangeProcedureIndex = 4;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartQueryByDateRangeProcedureIndex = 5;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int EndQueryProcedureIndex = 6;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetNextAlibiRecordProcedureIndex = 7;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAlibiMemoryAvailableProcedureIndex = 8;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAlibiMemoryActiveProcedureIndex = 9;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetAlibiMemoryActiveProcedureIndex = 10;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetLastAlibiMemoryErrorProcedureIndex = 11;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetMaximalRecordIdProcedureIndex = 12;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetMaximalRetentionPeriodProcedureIndex = 13;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int AlibiMemoryFormatProcedureIndex = 14;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetAlibiMemoryVersionProcedureIndex = 15;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _clearWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ushort> _getRetentionPeriodWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setRetentionPeriodWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getRecordsInfoWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startQueryByIdRangeWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startQueryByDateRangeWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _endQueryWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getNextAlibiRecordWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _getAlibiMemoryAvailableWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<bool> _getAlibiMemoryActiveWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setAlibiMemoryActiveWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<AlibiError> _getLastAlibiMemoryErrorWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<uint> _getMaximalRecordIdWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ushort> _getMaximalRetentionPeriodWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _alibiMemoryFormatWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<GetAlibiMemoryVersionResult> _getAlibiMemoryVersionWaitHandle;
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _clearSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getRetentionPeriodSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setRetentionPeriodSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getRecordsInfoSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startQueryByIdRangeSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startQueryByDateRangeSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _endQuerySequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNextAlibiRecordSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAlibiMemoryAvailableSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAlibiMemoryActiveSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setAlibiMemoryActiveSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLastAlibiMemoryErrorSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMaximalRecordIdSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getMaximalRetentionPeriodSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _alibiMemoryFormatSequence = new ByteSequence(0, 15);
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getAlibiMemoryVersionSequence = new ByteSequence(0, 15);
        
        /// <summary>
        /// Initializes a new instance of the AlibiMemoryProxy class to talk with the server with node id targetNodeId.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryProxy(byte targetNodeId)
            : base(targetNodeId, AlibiMemoryInterfaceId, AlibiMemoryInterfaceVersion)
        {
            this._clearWaitHandle = new ResultWaitHandle<object>(this._clearSequence.GetAndIncrement());
            this._getRetentionPeriodWaitHandle = new ResultWaitHandle<ushort>(this._getRetentionPeriodSequence.GetAndIncrement());
            this._setRetentionPeriodWaitHandle = new ResultWaitHandle<object>(this._setRetentionPeriodSequence.GetAndIncrement());
            this._getRecordsInfoWaitHandle = new ResultWaitHandle<object>(this._getRecordsInfoSequence.GetAndIncrement());
            this._startQueryByIdRangeWaitHandle = new ResultWaitHandle<object>(this._startQueryByIdRangeSequence.GetAndIncrement());
            this._startQueryByDateRangeWaitHandle = new ResultWaitHandle<object>(this._startQueryByDateRangeSequence.GetAndIncrement());
            this._endQueryWaitHandle = new ResultWaitHandle<object>(this._endQuerySequence.GetAndIncrement());
            this._getNextAlibiRecordWaitHandle = new ResultWaitHandle<object>(this._getNextAlibiRecordSequence.GetAndIncrement());
            this._getAlibiMemoryAvailableWaitHandle = new ResultWaitHandle<bool>(this._getAlibiMemoryAvailableSequence.GetAndIncrement());
            this._getAlibiMemoryActiveWaitHandle = new ResultWaitHandle<bool>(this._getAlibiMemoryActiveSequence.GetAndIncrement());
            this._setAlibiMemoryActiveWaitHandle = new ResultWaitHandle<object>(this._setAlibiMemoryActiveSequence.GetAndIncrement());
            this._getLastAlibiMemoryErrorWaitHandle = new ResultWaitHandle<AlibiError>(this._getLastAlibiMemoryErrorSequence.GetAndIncrement());
            this._getMaximalRecordIdWaitHandle = new ResultWaitHandle<uint>(this._getMaximalRecordIdSequence.GetAndIncrement());
            this._getMaximalRetentionPeriodWaitHandle = new ResultWaitHandle<ushort>(this._getMaximalRetentionPeriodSequence.GetAndIncrement());
            this._alibiMemoryFormatWaitHandle = new ResultWaitHandle<object>(this._alibiMemoryFormatSequence.GetAndIncrement());
            this._getAlibiMemoryVersionWaitHandle = new ResultWaitHandle<GetAlibiMemoryVersionResult>(this._getAlibiMemoryVersionSequence.GetAndIncrement());
        }

        /// <summary>
        /// Initializes a new instance of the AlibiMemoryProxy class with node id 0.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryProxy(IRpcDispatcher dispatcher) : 
            this(0, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the AlibiMemoryProxy class to talk with the server with node id targetNodeId through the given dispatcher.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, AlibiMemoryInterfaceId, AlibiMemoryInterfaceVersion, dispatcher)
        {
            this._clearWaitHandle = new ResultWaitHandle<object>(this._clearSequence.GetAndIncrement());
            this._getRetentionPeriodWaitHandle = new ResultWaitHandle<ushort>(this._getRetentionPeriodSequence.GetAndIncrement());
            this._setRetentionPeriodWaitHandle = new ResultWaitHandle<object>(this._setRetentionPeriodSequence.GetAndIncrement());
            this._getRecordsInfoWaitHandle = new ResultWaitHandle<object>(this._getRecordsInfoSequence.GetAndIncrement());
            this._startQueryByIdRangeWaitHandle = new ResultWaitHandle<object>(this._startQueryByIdRangeSequence.GetAndIncrement());
            this._startQueryByDateRangeWaitHandle = new ResultWaitHandle<object>(this._startQueryByDateRangeSequence.GetAndIncrement());
            this._endQueryWaitHandle = new ResultWaitHandle<object>(this._endQuerySequence.GetAndIncrement());
            this._getNextAlibiRecordWaitHandle = new ResultWaitHandle<object>(this._getNextAlibiRecordSequence.GetAndIncrement());
            this._getAlibiMemoryAvailableWaitHandle = new ResultWaitHandle<bool>(this._getAlibiMemoryAvailableSequence.GetAndIncrement());
            this._getAlibiMemoryActiveWaitHandle = new ResultWaitHandle<bool>(this._getAlibiMemoryActiveSequence.GetAndIncrement());
            this._setAlibiMemoryActiveWaitHandle = new ResultWaitHandle<object>(this._setAlibiMemoryActiveSequence.GetAndIncrement());
            this._getLastAlibiMemoryErrorWaitHandle = new ResultWaitHandle<AlibiError>(this._getLastAlibiMemoryErrorSequence.GetAndIncrement());
            this._getMaximalRecordIdWaitHandle = new ResultWaitHandle<uint>(this._getMaximalRecordIdSequence.GetAndIncrement());
            this._getMaximalRetentionPeriodWaitHandle = new ResultWaitHandle<ushort>(this._getMaximalRetentionPeriodSequence.GetAndIncrement());
            this._alibiMemoryFormatWaitHandle = new ResultWaitHandle<object>(this._alibiMemoryFormatSequence.GetAndIncrement());
            this._getAlibiMemoryVersionWaitHandle = new ResultWaitHandle<GetAlibiMemoryVersionResult>(this._getAlibiMemoryVersionSequence.GetAndIncrement());
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new ResponseHandlerDefinition(ClearProcedureIndex, ClearResponseHandler),
                    new ResponseHandlerDefinition(GetRetentionPeriodProcedureIndex, GetRetentionPeriodResponseHandler),
                    new ResponseHandlerDefinition(SetRetentionPeriodProcedureIndex, SetRetentionPeriodResponseHandler),
                    new ResponseHandlerDefinition(GetRecordsInfoProcedureIndex, GetRecordsInfoResponseHandler),
                    new ResponseHandlerDefinition(StartQueryByIdRangeProcedureIndex, StartQueryByIdRangeResponseHandler),
                    new ResponseHandlerDefinition(StartQueryByDateRangeProcedureIndex, StartQueryByDateRangeResponseHandler),
                    new ResponseHandlerDefinition(EndQueryProcedureIndex, EndQueryResponseHandler),
                    new ResponseHandlerDefinition(GetNextAlibiRecordProcedureIndex, GetNextAlibiRecordResponseHandler),
                    new ResponseHandlerDefinition(GetAlibiMemoryAvailableProcedureIndex, GetAlibiMemoryAvailableResponseHandler),
                    new ResponseHandlerDefinition(GetAlibiMemoryActiveProcedureIndex, GetAlibiMemoryActiveResponseHandler),
                    new ResponseHandlerDefinition(SetAlibiMemoryActiveProcedureIndex, SetAlibiMemoryActiveResponseHandler),
                    new ResponseHandlerDefinition(GetLastAlibiMemoryErrorProcedureIndex, GetLastAlibiMemoryErrorResponseHandler),
                    new ResponseHandlerDefinition(GetMaximalRecordIdProcedureIndex, GetMaximalRecordIdResponseHandler),
                    new ResponseHandlerDefinition(GetMaximalRetentionPeriodProcedureIndex, GetMaximalRetentionPeriodResponseHandler),
                    new ResponseHandlerDefinition(AlibiMemoryFormatProcedureIndex, AlibiMemoryFormatResponseHandler),
                    new ResponseHandlerDefinition(GetAlibiMemoryVersionProcedureIndex, GetAlibiMemoryVersionResponseHandler),
                };
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Clear()
        {
            Clear(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Clear(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(ClearProcedureIndex, GetLastAlibiMemoryErrorProcedureIndex);
            byte sequenceNumber;
            lock (this._clearSequence)
            {
                sequenceNumber = this._clearSequence.GetAndIncrement();
                this._clearWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._clearWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void ClearResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._clearWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._clearWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._clearWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort GetRetentionPeriod()
        {
            return GetRetentionPeriod(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort GetRetentionPeriod(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetRetentionPeriodProcedureIndex, AlibiMemoryFormatProcedureIndex);
            byte sequenceNumber;
            lock (this._getRetentionPeriodSequence)
            {
                sequenceNumber = this._getRetentionPeriodSequence.GetAndIncrement();
                this._getRetentionPeriodWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getRetentionPeriodWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetRetentionPeriodResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getRetentionPeriodWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadUInt16(); 
                this._getRetentionPeriodWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getRetentionPeriodWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetRetentionPeriod(ushort retentionPeriodInDays)
        {
            SetRetentionPeriod(retentionPeriodInDays, null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetRetentionPeriod(ushort retentionPeriodInDays, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(SetRetentionPeriodProcedureIndex, AlibiMemoryFormatProcedureIndex);
            var serializerWriter = new SerializerWriter(requestMessage.Arguments);
            
            serializerWriter.Write(retentionPeriodInDays);
            byte sequenceNumber;
            lock (this._setRetentionPeriodSequence)
            {
                sequenceNumber = this._setRetentionPeriodSequence.GetAndIncrement();
                this._setRetentionPeriodWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._setRetentionPeriodWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetRetentionPeriodResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._setRetentionPeriodWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._setRetentionPeriodWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._setRetentionPeriodWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetRecordsInfo()
        {
            GetRecordsInfo(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetRecordsInfo(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetRecordsInfoProcedureIndex, GetLastAlibiMemoryErrorProcedureIndex);
            byte sequenceNumber;
            lock (this._getRecordsInfoSequence)
            {
                sequenceNumber = this._getRecordsInfoSequence.GetAndIncrement();
                this._getRecordsInfoWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._getRecordsInfoWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetRecordsInfoResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getRecordsInfoWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._getRecordsInfoWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._getRecordsInfoWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartQueryByIdRange(uint startId, uint endId)
        {
            StartQueryByIdRange(startId, endId, null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartQueryByIdRange(uint startId, uint endId, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(StartQueryByIdRangeProcedureIndex, 21);
            var serializerWriter = new SerializerWriter(requestMessage.Arguments);
            
            serializerWriter.Write(startId);
            serializerWriter.Write(endId);
            byte sequenceNumber;
            lock (this._startQueryByIdRangeSequence)
            {
                sequenceNumber = this._startQueryByIdRangeSequence.GetAndIncrement();
                this._startQueryByIdRangeWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._startQueryByIdRangeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartQueryByIdRangeResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._startQueryByIdRangeWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._startQueryByIdRangeWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._startQueryByIdRangeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartQueryByDateRange(DaVinci.Devices.MtRpc.Common.SensorDate startDate, DaVinci.Devices.MtRpc.Common.SensorDate endDate)
        {
            StartQueryByDateRange(startDate, endDate, null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartQueryByDateRange(DaVinci.Devices.MtRpc.Common.SensorDate startDate, DaVinci.Devices.MtRpc.Common.SensorDate endDate, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(StartQueryByDateRangeProcedureIndex, AlibiMemoryMtu);
            var serializerWriter = new SerializerWriter(requestMessage.Arguments);
            
            serializerWriter.Write((ICustomSerializable)startDate);
            serializerWriter.Write((ICustomSerializable)endDate);
            byte sequenceNumber;
            lock (this._startQueryByDateRangeSequence)
            {
                sequenceNumber = this._startQueryByDateRangeSequence.GetAndIncrement();
                this._startQueryByDateRangeWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._startQueryByDateRangeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartQueryByDateRangeResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._startQueryByDateRangeWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._startQueryByDateRangeWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._startQueryByDateRangeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EndQuery()
        {
            EndQuery(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EndQuery(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(EndQueryProcedureIndex, GetLastAlibiMemoryErrorProcedureIndex);
            byte sequenceNumber;
            lock (this._endQuerySequence)
            {
                sequenceNumber = this._endQuerySequence.GetAndIncrement();
                this._endQueryWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._endQueryWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void EndQueryResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._endQueryWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._endQueryWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._endQueryWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetNextAlibiRecord()
        {
            GetNextAlibiRecord(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetNextAlibiRecord(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetNextAlibiRecordProcedureIndex, GetLastAlibiMemoryErrorProcedureIndex);
            byte sequenceNumber;
            lock (this._getNextAlibiRecordSequence)
            {
                sequenceNumber = this._getNextAlibiRecordSequence.GetAndIncrement();
                this._getNextAlibiRecordWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._getNextAlibiRecordWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetNextAlibiRecordResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getNextAlibiRecordWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._getNextAlibiRecordWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._getNextAlibiRecordWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAlibiMemoryAvailable()
        {
            return GetAlibiMemoryAvailable(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAlibiMemoryAvailable(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetAlibiMemoryAvailableProcedureIndex, GetMaximalRetentionPeriodProcedureIndex);
            byte sequenceNumber;
            lock (this._getAlibiMemoryAvailableSequence)
            {
                sequenceNumber = this._getAlibiMemoryAvailableSequence.GetAndIncrement();
                this._getAlibiMemoryAvailableWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getAlibiMemoryAvailableWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAlibiMemoryAvailableResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getAlibiMemoryAvailableWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadBool(); 
                this._getAlibiMemoryAvailableWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getAlibiMemoryAvailableWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAlibiMemoryActive()
        {
            return GetAlibiMemoryActive(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public bool GetAlibiMemoryActive(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetAlibiMemoryActiveProcedureIndex, GetMaximalRetentionPeriodProcedureIndex);
            byte sequenceNumber;
            lock (this._getAlibiMemoryActiveSequence)
            {
                sequenceNumber = this._getAlibiMemoryActiveSequence.GetAndIncrement();
                this._getAlibiMemoryActiveWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getAlibiMemoryActiveWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAlibiMemoryActiveResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getAlibiMemoryActiveWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadBool(); 
                this._getAlibiMemoryActiveWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getAlibiMemoryActiveWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAlibiMemoryActive(bool active)
        {
            SetAlibiMemoryActive(active, null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetAlibiMemoryActive(bool active, int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(SetAlibiMemoryActiveProcedureIndex, GetMaximalRetentionPeriodProcedureIndex);
            var serializerWriter = new SerializerWriter(requestMessage.Arguments);
            
            serializerWriter.Write(active);
            byte sequenceNumber;
            lock (this._setAlibiMemoryActiveSequence)
            {
                sequenceNumber = this._setAlibiMemoryActiveSequence.GetAndIncrement();
                this._setAlibiMemoryActiveWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._setAlibiMemoryActiveWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetAlibiMemoryActiveResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._setAlibiMemoryActiveWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._setAlibiMemoryActiveWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._setAlibiMemoryActiveWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiError GetLastAlibiMemoryError()
        {
            return GetLastAlibiMemoryError(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiError GetLastAlibiMemoryError(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetLastAlibiMemoryErrorProcedureIndex, AlibiMemoryFormatProcedureIndex);
            byte sequenceNumber;
            lock (this._getLastAlibiMemoryErrorSequence)
            {
                sequenceNumber = this._getLastAlibiMemoryErrorSequence.GetAndIncrement();
                this._getLastAlibiMemoryErrorWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getLastAlibiMemoryErrorWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLastAlibiMemoryErrorResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getLastAlibiMemoryErrorWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadEnum<AlibiError>(); 
                this._getLastAlibiMemoryErrorWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getLastAlibiMemoryErrorWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint GetMaximalRecordId()
        {
            return GetMaximalRecordId(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public uint GetMaximalRecordId(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetMaximalRecordIdProcedureIndex, 16);
            byte sequenceNumber;
            lock (this._getMaximalRecordIdSequence)
            {
                sequenceNumber = this._getMaximalRecordIdSequence.GetAndIncrement();
                this._getMaximalRecordIdWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getMaximalRecordIdWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetMaximalRecordIdResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getMaximalRecordIdWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadUInt32(); 
                this._getMaximalRecordIdWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getMaximalRecordIdWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort GetMaximalRetentionPeriod()
        {
            return GetMaximalRetentionPeriod(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort GetMaximalRetentionPeriod(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetMaximalRetentionPeriodProcedureIndex, AlibiMemoryFormatProcedureIndex);
            byte sequenceNumber;
            lock (this._getMaximalRetentionPeriodSequence)
            {
                sequenceNumber = this._getMaximalRetentionPeriodSequence.GetAndIncrement();
                this._getMaximalRetentionPeriodWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getMaximalRetentionPeriodWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetMaximalRetentionPeriodResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getMaximalRetentionPeriodWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = serializerReader.ReadUInt16(); 
                this._getMaximalRetentionPeriodWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getMaximalRetentionPeriodWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void AlibiMemoryFormat()
        {
            AlibiMemoryFormat(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void AlibiMemoryFormat(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(AlibiMemoryFormatProcedureIndex, GetLastAlibiMemoryErrorProcedureIndex);
            byte sequenceNumber;
            lock (this._alibiMemoryFormatSequence)
            {
                sequenceNumber = this._alibiMemoryFormatSequence.GetAndIncrement();
                this._alibiMemoryFormatWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                SyncWait(this._alibiMemoryFormatWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void AlibiMemoryFormatResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._alibiMemoryFormatWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                this._alibiMemoryFormatWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                this._alibiMemoryFormatWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetAlibiMemoryVersionResult GetAlibiMemoryVersion()
        {
            return GetAlibiMemoryVersion(null);
        }

        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetAlibiMemoryVersionResult GetAlibiMemoryVersion(int? millisecondsTimeout)
        {
            var requestMessage = CreateTwoWayRequest(GetAlibiMemoryVersionProcedureIndex, AlibiMemoryMtu);
            byte sequenceNumber;
            lock (this._getAlibiMemoryVersionSequence)
            {
                sequenceNumber = this._getAlibiMemoryVersionSequence.GetAndIncrement();
                this._getAlibiMemoryVersionWaitHandle.Reset(sequenceNumber);
                base.SendTwoWayRequest(sequenceNumber, requestMessage);
                return SyncWait(this._getAlibiMemoryVersionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetAlibiMemoryVersionResponseHandler(IRpcMessage message)
        {
            try
            {
                var serializerReader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    this._getAlibiMemoryVersionWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }

                var returnValue = new GetAlibiMemoryVersionResult();
                returnValue.Version = serializerReader.ReadString();
                returnValue.LastError = serializerReader.ReadEnum<AlibiError>();
                this._getAlibiMemoryVersionWaitHandle.SetResult(message.SequenceNumber, returnValue);
            }
            catch (Exception ex)
            {
                this._getAlibiMemoryVersionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Creates a framework exception using the specified exception id.
        /// </summary>
        /// <param name="exceptionId">Exception id.</param>
        /// <returns>
        /// A framework exception instance.
        /// </returns>
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new AlibiMemoryInvalidOperationException();
                case 1025:
                    return new AlibiMemoryGeneralFailureException();
                case 1026:
                    return new AlibiMemoryOperationRefusedLftException();
                case 1027:
                    return new AlibiMemoryAlibiMemoryNotActiveException();
                case 1028:
                    return new AlibiMemoryOperationRefusedException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the AlibiMemoryProxy and optionally releases the managed resources
        /// </summary>
        /// <param name="disposing">True if the function has been called explicitly, false if by the garbage collector.</param>
        [System.CodeDom.Compiler.GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    this._clearWaitHandle.Dispose();
                    this._getRetentionPeriodWaitHandle.Dispose();
                    this._setRetentionPeriodWaitHandle.Dispose();
                    this._getRecordsInfoWaitHandle.Dispose();
                    this._startQueryByIdRangeWaitHandle.Dispose();
                    this._startQueryByDateRangeWaitHandle.Dispose();
                    this._endQueryWaitHandle.Dispose();
                    this._getNextAlibiRecordWaitHandle.Dispose();
                    this._getAlibiMemoryAvailableWaitHandle.Dispose();
                    this._getAlibiMemoryActiveWaitHandle.Dispose();
                    this._setAlibiMemoryActiveWaitHandle.Dispose();
                    this._getLastAlibiMemoryErrorWaitHandle.Dispose();
                    this._getMaximalRecordIdWaitHandle.Dispose();
                    this._getMaximalRetentionPeriodWaitHandle.Dispose();
                    this._alibiMemoryFormatWaitHandle.Dispose();
                    this._getAlibiMemoryVersionWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
