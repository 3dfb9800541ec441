using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming
// ReSharper disable RedundantUsingDirective

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// This class implements a proxy which wraps the generic RPC protocol.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXPeripheralServiceProxy : ProxyBase, ILabXPeripheralServiceProxy
    {
        #region [Private Members]

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXPeripheralServiceMtu = 261648;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXPeripheralServiceInterfaceId = 7;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXPeripheralServiceInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int PrintLinesProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SendCommandToDeviceProcedureIndex = 1;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetOuterIonizerStateProcedureIndex = 2;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetInnerIonizerStateProcedureIndex = 3;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopLV12ProcedureIndex = 4;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int FeedLV12ProcedureIndex = 5;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DischargeLV12ProcedureIndex = 6;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetRfidDeviceInfoProcedureIndex = 7;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetConnectedPeripheralsProcedureIndex = 8;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int RfidScanningStartProcedureIndex = 9;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int RfidScanningStopProcedureIndex = 10;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int RfidTagReadDataProcedureIndex = 11;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int RfidTagWriteDataProcedureIndex = 12;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DetectStaticChargeProcedureIndex = 13;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StopStaticDetectProcedureIndex = 14;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetIonizerStateProcedureIndex = 15;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetIonizerConfigurationProcedureIndex = 16;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _printLinesWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _sendCommandToDeviceWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setOuterIonizerStateWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setInnerIonizerStateWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopLV12WaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _feedLV12WaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _dischargeLV12WaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getRfidDeviceInfoWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _getConnectedPeripheralsWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _rfidScanningStartWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _rfidScanningStopWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<RfidTagReadDataReply> _rfidTagReadDataWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<RfidTagWriteDataResponse> _rfidTagWriteDataWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _detectStaticChargeWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _stopStaticDetectWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<GetIonizerStateReply> _getIonizerStateWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setIonizerConfigurationWaitHandle;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _printLinesSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _sendCommandToDeviceSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setOuterIonizerStateSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setInnerIonizerStateSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopLV12Sequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _feedLV12Sequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _dischargeLV12Sequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getRfidDeviceInfoSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getConnectedPeripheralsSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _rfidScanningStartSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _rfidScanningStopSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _rfidTagReadDataSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _rfidTagWriteDataSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _detectStaticChargeSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _stopStaticDetectSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getIonizerStateSequence = new ByteSequence((byte)0, 15);

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setIonizerConfigurationSequence = new ByteSequence((byte)0, 15);

        #endregion

        #region [Constructors]

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXPeripheralServiceProxy"/> class.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceProxy(byte targetNodeId)
            : base(targetNodeId, LabXPeripheralServiceInterfaceId, LabXPeripheralServiceInterfaceVersion)
        {
            
            
            _printLinesWaitHandle = new ResultWaitHandle<object>(_printLinesSequence.GetAndIncrement());
            _sendCommandToDeviceWaitHandle = new ResultWaitHandle<object>(_sendCommandToDeviceSequence.GetAndIncrement());
            _setOuterIonizerStateWaitHandle = new ResultWaitHandle<object>(_setOuterIonizerStateSequence.GetAndIncrement());
            _setInnerIonizerStateWaitHandle = new ResultWaitHandle<object>(_setInnerIonizerStateSequence.GetAndIncrement());
            _stopLV12WaitHandle = new ResultWaitHandle<object>(_stopLV12Sequence.GetAndIncrement());
            _feedLV12WaitHandle = new ResultWaitHandle<object>(_feedLV12Sequence.GetAndIncrement());
            _dischargeLV12WaitHandle = new ResultWaitHandle<object>(_dischargeLV12Sequence.GetAndIncrement());
            _getRfidDeviceInfoWaitHandle = new ResultWaitHandle<object>(_getRfidDeviceInfoSequence.GetAndIncrement());
            _getConnectedPeripheralsWaitHandle = new ResultWaitHandle<object>(_getConnectedPeripheralsSequence.GetAndIncrement());
            _rfidScanningStartWaitHandle = new ResultWaitHandle<object>(_rfidScanningStartSequence.GetAndIncrement());
            _rfidScanningStopWaitHandle = new ResultWaitHandle<object>(_rfidScanningStopSequence.GetAndIncrement());
            _rfidTagReadDataWaitHandle = new ResultWaitHandle<RfidTagReadDataReply>(_rfidTagReadDataSequence.GetAndIncrement());
            _rfidTagWriteDataWaitHandle = new ResultWaitHandle<RfidTagWriteDataResponse>(_rfidTagWriteDataSequence.GetAndIncrement());
            _detectStaticChargeWaitHandle = new ResultWaitHandle<object>(_detectStaticChargeSequence.GetAndIncrement());
            _stopStaticDetectWaitHandle = new ResultWaitHandle<object>(_stopStaticDetectSequence.GetAndIncrement());
            _getIonizerStateWaitHandle = new ResultWaitHandle<GetIonizerStateReply>(_getIonizerStateSequence.GetAndIncrement());
            _setIonizerConfigurationWaitHandle = new ResultWaitHandle<object>(_setIonizerConfigurationSequence.GetAndIncrement());
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXPeripheralServiceProxy"/> class.
        /// </summary>
        /// <param name="dispatcher">The dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXPeripheralServiceProxy"/> class.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXPeripheralServiceProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, LabXPeripheralServiceInterfaceId, LabXPeripheralServiceInterfaceVersion, dispatcher)
        {
            _printLinesWaitHandle = new ResultWaitHandle<object>(_printLinesSequence.GetAndIncrement());
            _sendCommandToDeviceWaitHandle = new ResultWaitHandle<object>(_sendCommandToDeviceSequence.GetAndIncrement());
            _setOuterIonizerStateWaitHandle = new ResultWaitHandle<object>(_setOuterIonizerStateSequence.GetAndIncrement());
            _setInnerIonizerStateWaitHandle = new ResultWaitHandle<object>(_setInnerIonizerStateSequence.GetAndIncrement());
            _stopLV12WaitHandle = new ResultWaitHandle<object>(_stopLV12Sequence.GetAndIncrement());
            _feedLV12WaitHandle = new ResultWaitHandle<object>(_feedLV12Sequence.GetAndIncrement());
            _dischargeLV12WaitHandle = new ResultWaitHandle<object>(_dischargeLV12Sequence.GetAndIncrement());
            _getRfidDeviceInfoWaitHandle = new ResultWaitHandle<object>(_getRfidDeviceInfoSequence.GetAndIncrement());
            _getConnectedPeripheralsWaitHandle = new ResultWaitHandle<object>(_getConnectedPeripheralsSequence.GetAndIncrement());
            _rfidScanningStartWaitHandle = new ResultWaitHandle<object>(_rfidScanningStartSequence.GetAndIncrement());
            _rfidScanningStopWaitHandle = new ResultWaitHandle<object>(_rfidScanningStopSequence.GetAndIncrement());
            _rfidTagReadDataWaitHandle = new ResultWaitHandle<RfidTagReadDataReply>(_rfidTagReadDataSequence.GetAndIncrement());
            _rfidTagWriteDataWaitHandle = new ResultWaitHandle<RfidTagWriteDataResponse>(_rfidTagWriteDataSequence.GetAndIncrement());
            _detectStaticChargeWaitHandle = new ResultWaitHandle<object>(_detectStaticChargeSequence.GetAndIncrement());
            _stopStaticDetectWaitHandle = new ResultWaitHandle<object>(_stopStaticDetectSequence.GetAndIncrement());
            _getIonizerStateWaitHandle = new ResultWaitHandle<GetIonizerStateReply>(_getIonizerStateSequence.GetAndIncrement());
            _setIonizerConfigurationWaitHandle = new ResultWaitHandle<object>(_setIonizerConfigurationSequence.GetAndIncrement());
            
        }

        #endregion

        #region [IProxy]

        /// <summary>
        /// Gets the response handler definitions.
        /// </summary>
        /// <value>
        /// The response handler definitions.
        /// </value>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            { 
                return new[]
                {

                    // *************************************
                    // PrintLines
                    // *************************************
                    new ResponseHandlerDefinition(0, PrintLinesResponseHandler),
                    // *************************************
                    // SendCommandToDevice
                    // *************************************
                    new ResponseHandlerDefinition(1, SendCommandToDeviceResponseHandler),
                    // *************************************
                    // SetOuterIonizerState
                    // *************************************
                    new ResponseHandlerDefinition(2, SetOuterIonizerStateResponseHandler),
                    // *************************************
                    // SetInnerIonizerState
                    // *************************************
                    new ResponseHandlerDefinition(3, SetInnerIonizerStateResponseHandler),
                    // *************************************
                    // StopLV12
                    // *************************************
                    new ResponseHandlerDefinition(4, StopLV12ResponseHandler),
                    // *************************************
                    // FeedLV12
                    // *************************************
                    new ResponseHandlerDefinition(5, FeedLV12ResponseHandler),
                    // *************************************
                    // DischargeLV12
                    // *************************************
                    new ResponseHandlerDefinition(6, DischargeLV12ResponseHandler),
                    // *************************************
                    // GetRfidDeviceInfo
                    // *************************************
                    new ResponseHandlerDefinition(7, GetRfidDeviceInfoResponseHandler),
                    // *************************************
                    // GetConnectedPeripherals
                    // *************************************
                    new ResponseHandlerDefinition(8, GetConnectedPeripheralsResponseHandler),
                    // *************************************
                    // RfidScanningStart
                    // *************************************
                    new ResponseHandlerDefinition(9, RfidScanningStartResponseHandler),
                    // *************************************
                    // RfidScanningStop
                    // *************************************
                    new ResponseHandlerDefinition(RfidScanningStopProcedureIndex, RfidScanningStopResponseHandler),
                    // *************************************
                    // RfidTagReadData
                    // *************************************
                    new ResponseHandlerDefinition(RfidTagReadDataProcedureIndex, RfidTagReadDataResponseHandler),
                    // *************************************
                    // RfidTagWriteData
                    // *************************************
                    new ResponseHandlerDefinition(RfidTagWriteDataProcedureIndex, RfidTagWriteDataResponseHandler),
                    // *************************************
                    // DetectStaticCharge
                    // *************************************
                    new ResponseHandlerDefinition(DetectStaticChargeProcedureIndex, DetectStaticChargeResponseHandler),
                    // *************************************
                    // StopStaticDetect
                    // *************************************
                    new ResponseHandlerDefinition(StopStaticDetectProcedureIndex, StopStaticDetectResponseHandler),
                    // *************************************
                    // GetIonizerState
                    // *************************************
                    new ResponseHandlerDefinition(GetIonizerStateProcedureIndex, GetIonizerStateResponseHandler),
                    // *************************************
                    // SetIonizerConfiguration
                    // *************************************
                    new ResponseHandlerDefinition(SetIonizerConfigurationProcedureIndex, SetIonizerConfigurationResponseHandler)

                };
            }
        }

        #endregion

        #region [ILabXPeripheralServiceProxy]

        /// <summary>
        /// Prints the lines.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PrintLines(PrintLinesRequest parameters)
        {
            PrintLines(parameters, null);
        }

        /// <summary>
        /// Prints the lines.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void PrintLines(PrintLinesRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(0, 261648);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_printLinesSequence)
            {
                sequence = _printLinesSequence.GetAndIncrement();
                _printLinesWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_printLinesWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call PrintLines.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void PrintLinesResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _printLinesWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _printLinesWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _printLinesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Sends the command to device.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SendCommandToDevice(SendCommandToDeviceRequest parameters)
        {
            SendCommandToDevice(parameters, null);
        }

        /// <summary>
        /// Sends the command to device.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SendCommandToDevice(SendCommandToDeviceRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(1, 1040);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_sendCommandToDeviceSequence)
            {
                sequence = _sendCommandToDeviceSequence.GetAndIncrement();
                _sendCommandToDeviceWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_sendCommandToDeviceWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call SendCommandToDevice.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SendCommandToDeviceResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _sendCommandToDeviceWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _sendCommandToDeviceWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _sendCommandToDeviceWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Sets the outer ionizer state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetOuterIonizerState(SetOuterIonizerStateRequest parameters)
        {
            SetOuterIonizerState(parameters, null);
        }

        /// <summary>
        /// Sets the outer ionizer state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetOuterIonizerState(SetOuterIonizerStateRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(2, 15);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_setOuterIonizerStateSequence)
            {
                sequence = _setOuterIonizerStateSequence.GetAndIncrement();
                _setOuterIonizerStateWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_setOuterIonizerStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call SetOuterIonizerState.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetOuterIonizerStateResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setOuterIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _setOuterIonizerStateWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setOuterIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Sets the inner ionizer state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetInnerIonizerState(SetInnerIonizerStateRequest parameters)
        {
            SetInnerIonizerState(parameters, null);
        }

        /// <summary>
        /// Sets the inner ionizer state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetInnerIonizerState(SetInnerIonizerStateRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(3, 15);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_setInnerIonizerStateSequence)
            {
                sequence = _setInnerIonizerStateSequence.GetAndIncrement();
                _setInnerIonizerStateWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_setInnerIonizerStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call SetInnerIonizerState.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetInnerIonizerStateResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setInnerIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _setInnerIonizerStateWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setInnerIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Stops the LV12.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopLV12()
        {
            StopLV12(null);
        }

        /// <summary>
        /// Stops the LV12.
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopLV12(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(4, 11);



            byte sequence;

            lock (_stopLV12Sequence)
            {
                sequence = _stopLV12Sequence.GetAndIncrement();
                _stopLV12WaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_stopLV12WaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call StopLV12.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopLV12ResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopLV12WaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _stopLV12WaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopLV12WaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Feeds the LV12.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void FeedLV12(FeedLV12Request parameters)
        {
            FeedLV12(parameters, null);
        }

        /// <summary>
        /// Feeds the LV12.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void FeedLV12(FeedLV12Request parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(5, 16);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_feedLV12Sequence)
            {
                sequence = _feedLV12Sequence.GetAndIncrement();
                _feedLV12WaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_feedLV12WaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call FeedLV12.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void FeedLV12ResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _feedLV12WaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _feedLV12WaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _feedLV12WaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Discharges the LV12.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DischargeLV12()
        {
            DischargeLV12(null);
        }

        /// <summary>
        /// Discharges the LV12.
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DischargeLV12(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(6, 11);



            byte sequence;

            lock (_dischargeLV12Sequence)
            {
                sequence = _dischargeLV12Sequence.GetAndIncrement();
                _dischargeLV12WaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_dischargeLV12WaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call DischargeLV12.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DischargeLV12ResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _dischargeLV12WaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _dischargeLV12WaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _dischargeLV12WaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// No message parameters will be responsed from I/O service
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetRfidDeviceInfo()
        {
            GetRfidDeviceInfo(null);
        }

        /// <summary>
        /// No message parameters will be responsed from I/O service
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetRfidDeviceInfo(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(7, 11);



            byte sequence;

            lock (_getRfidDeviceInfoSequence)
            {
                sequence = _getRfidDeviceInfoSequence.GetAndIncrement();
                _getRfidDeviceInfoWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_getRfidDeviceInfoWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call GetRfidDeviceInfo.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetRfidDeviceInfoResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getRfidDeviceInfoWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _getRfidDeviceInfoWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _getRfidDeviceInfoWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// No message parameters will be responsed from I/O service
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetConnectedPeripherals()
        {
            GetConnectedPeripherals(null);
        }

        /// <summary>
        /// No message parameters will be responsed from I/O service
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void GetConnectedPeripherals(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(8, 11);



            byte sequence;

            lock (_getConnectedPeripheralsSequence)
            {
                sequence = _getConnectedPeripheralsSequence.GetAndIncrement();
                _getConnectedPeripheralsWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_getConnectedPeripheralsWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call GetConnectedPeripherals.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetConnectedPeripheralsResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getConnectedPeripheralsWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _getConnectedPeripheralsWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _getConnectedPeripheralsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Set the device into scanning state
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RfidScanningStart(RfidScanningRequest parameters)
        {
            RfidScanningStart(parameters, null);
        }

        /// <summary>
        /// Set the device into scanning state
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RfidScanningStart(RfidScanningRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(9, 25);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_rfidScanningStartSequence)
            {
                sequence = _rfidScanningStartSequence.GetAndIncrement();
                _rfidScanningStartWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_rfidScanningStartWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call RfidScanningStart.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RfidScanningStartResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _rfidScanningStartWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _rfidScanningStartWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _rfidScanningStartWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Set the device into StandBy state
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RfidScanningStop(RfidScanningRequest parameters)
        {
            RfidScanningStop(parameters, null);
        }

        /// <summary>
        /// Set the device into StandBy state
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RfidScanningStop(RfidScanningRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(10, 25);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_rfidScanningStopSequence)
            {
                sequence = _rfidScanningStopSequence.GetAndIncrement();
                _rfidScanningStopWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_rfidScanningStopWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call RfidScanningStop.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RfidScanningStopResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _rfidScanningStopWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _rfidScanningStopWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _rfidScanningStopWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Querry the RFID tag which is in the field
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters)
        {
            return RfidTagReadData(parameters, null);
        }

        /// <summary>
        /// Querry the RFID tag which is in the field
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagReadDataReply RfidTagReadData(RfidTagReadDataRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(11, 36);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_rfidTagReadDataSequence)
            {
                sequence = _rfidTagReadDataSequence.GetAndIncrement();
                _rfidTagReadDataWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                return SyncWait(_rfidTagReadDataWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call RfidTagReadData.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RfidTagReadDataResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _rfidTagReadDataWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    var parameters = reader.Read<RfidTagReadDataReply>();
                    _rfidTagReadDataWaitHandle.SetResult(message.SequenceNumber, parameters);
                }
            }
            catch (Exception ex)
            {
                _rfidTagReadDataWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Write data to the RFID tag
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters)
        {
            return RfidTagWriteData(parameters, null);
        }

        /// <summary>
        /// Write data to the RFID tag
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidTagWriteDataResponse RfidTagWriteData(RfidTagWriteDataRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(12, 164);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_rfidTagWriteDataSequence)
            {
                sequence = _rfidTagWriteDataSequence.GetAndIncrement();
                _rfidTagWriteDataWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                return SyncWait(_rfidTagWriteDataWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call RfidTagWriteData.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void RfidTagWriteDataResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _rfidTagWriteDataWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    var parameters = reader.Read<RfidTagWriteDataResponse>();
                    _rfidTagWriteDataWaitHandle.SetResult(message.SequenceNumber, parameters);
                }
            }
            catch (Exception ex)
            {
                _rfidTagWriteDataWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Check the electric field status and CPR chuck's state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectStaticCharge(DetectStaticChargeRequest parameters)
        {
            DetectStaticCharge(parameters, null);
        }

        /// <summary>
        /// Check the electric field status and CPR chuck's state.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void DetectStaticCharge(DetectStaticChargeRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(13, 39);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_detectStaticChargeSequence)
            {
                sequence = _detectStaticChargeSequence.GetAndIncrement();
                _detectStaticChargeWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_detectStaticChargeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call DetectStaticCharge.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void DetectStaticChargeResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _detectStaticChargeWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _detectStaticChargeWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _detectStaticChargeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Relase the checking
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopStaticDetect()
        {
            StopStaticDetect(null);
        }

        /// <summary>
        /// Relase the checking
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StopStaticDetect(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(14, 11);



            byte sequence;

            lock (_stopStaticDetectSequence)
            {
                sequence = _stopStaticDetectSequence.GetAndIncrement();
                _stopStaticDetectWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_stopStaticDetectWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call StopStaticDetect.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StopStaticDetectResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _stopStaticDetectWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _stopStaticDetectWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _stopStaticDetectWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Get the ionizer state and configuration
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetIonizerStateReply GetIonizerState()
        {
            return GetIonizerState(null);
        }

        /// <summary>
        /// Get the ionizer state and configuration
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public GetIonizerStateReply GetIonizerState(int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(15, 19);



            byte sequence;

            lock (_getIonizerStateSequence)
            {
                sequence = _getIonizerStateSequence.GetAndIncrement();
                _getIonizerStateWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                return SyncWait(_getIonizerStateWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call GetIonizerState.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetIonizerStateResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    var parameters = reader.Read<GetIonizerStateReply>();
                    _getIonizerStateWaitHandle.SetResult(message.SequenceNumber, parameters);
                }
            }
            catch (Exception ex)
            {
                _getIonizerStateWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Sends the the configuration of the ionizers
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters)
        {
            SetIonizerConfiguration(parameters, null);
        }

        /// <summary>
        /// Sends the the configuration of the ionizers
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetIonizerConfiguration(SetIonizerConfigurationRequest parameters, int? millisecondsTimeout)
        {
            var message = CreateTwoWayRequest(16, 22);

            var serializer = new SerializerWriter(message.Arguments);
            serializer.Write(parameters);

            byte sequence;

            lock (_setIonizerConfigurationSequence)
            {
                sequence = _setIonizerConfigurationSequence.GetAndIncrement();
                _setIonizerConfigurationWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, message);
                SyncWait(_setIonizerConfigurationWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        /// <summary>
        /// Handles the response of the remote procedure call SetIonizerConfiguration.
        /// </summary>
        /// <param name="message">The message.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetIonizerConfigurationResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);

                // Exceptions are propagated in this way in case if the provider not allow to have outparams and response message. 
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _setIonizerConfigurationWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                }
                else
                {



                    _setIonizerConfigurationWaitHandle.SetResult(message.SequenceNumber, null);
                }
            }
            catch (Exception ex)
            {
                _setIonizerConfigurationWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        #endregion

        #region [Private Methods]

        /// <summary>
        /// Creates the exception from the given exception id.
        /// </summary>
        /// <param name="exceptionId">The exception id.</param>
        /// <returns></returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {

                case 10001:
                return new InstrumentNotImplementedException();
                
                case 10002:
                return new InstrumentArgumentException();
                
                case 10003:
                return new InstrumentInvalidOperationException();
                
                case 10004:
                return new InstrumentNotSupportedException();
                
                case 10100:
                return new InstrumentNoPublicKeyRegisteredException();
                
                case 10005:
                return new DeleteObjectOperationException();
                
                case 10006:
                return new UpdateObjectOperationException();
                
                case 10007:
                return new PlugAndPlayDeviceException();
                
                case 1024:
                return new LabXPeripheralServiceRfidUnknownErrorException();
                
                case 1025:
                return new LabXPeripheralServiceRfidInvalidParamException();
                
                case 1026:
                return new LabXPeripheralServiceRfidInvalidUidException();
                
                case 1027:
                return new LabXPeripheralServiceRfidCommandInProgressException();
                
                case 1028:
                return new LabXPeripheralServicePeripheralDeviceCommunicationException();
                
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _printLinesWaitHandle.Dispose();
                    _sendCommandToDeviceWaitHandle.Dispose();
                    _setOuterIonizerStateWaitHandle.Dispose();
                    _setInnerIonizerStateWaitHandle.Dispose();
                    _stopLV12WaitHandle.Dispose();
                    _feedLV12WaitHandle.Dispose();
                    _dischargeLV12WaitHandle.Dispose();
                    _getRfidDeviceInfoWaitHandle.Dispose();
                    _getConnectedPeripheralsWaitHandle.Dispose();
                    _rfidScanningStartWaitHandle.Dispose();
                    _rfidScanningStopWaitHandle.Dispose();
                    _rfidTagReadDataWaitHandle.Dispose();
                    _rfidTagWriteDataWaitHandle.Dispose();
                    _detectStaticChargeWaitHandle.Dispose();
                    _stopStaticDetectWaitHandle.Dispose();
                    _getIonizerStateWaitHandle.Dispose();
                    _setIonizerConfigurationWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

    }

}
