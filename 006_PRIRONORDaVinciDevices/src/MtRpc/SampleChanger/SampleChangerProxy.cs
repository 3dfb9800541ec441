using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.CodeDom.Compiler;

namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger
{
    /// <summary>
    /// Proprietary RPC proxy implementation for sample changer MTU 18 InterfaceId 85
    /// </summary>
    public class SampleChangerProxy : ProxyBase, ISampleChangerProxy
    {
        #region Declarations

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int SampleChangerMtu = 18;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 SampleChangerInterfaceId = 85;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte SampleChangerInterfaceVersion = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int InitializeProcedureIndex = 0;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveToVialPositionProcedureIndex = 1;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveClockwiseProcedureIndex = 2;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveCounterclockwiseProcedureIndex = 3;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelAndStayProcedureIndex = 4;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int CancelAndPositionProcedureIndex = 5;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetLightBarrierHomePosDistanceProcedureIndex = 6;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetLightBarrierHomePosDistanceProcedureIndex = 7;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentPositionProcedureIndex = 8;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetStatusProcedureIndex = 9;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _initializeWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveToVialPositionWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveClockwiseWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveCounterclockwiseWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelAndStayWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _cancelAndPositionWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _setLightBarrierHomePosDistanceWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<UInt16> _getLightBarrierHomePosDistanceWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<PositionAndStatus> _getCurrentPositionWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<SampleChangerStatus> _getStatusWaitHandle;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        #endregion

        #region Rpc Sequences
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _initializeSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveToVialPositionSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveClockwiseSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveCounterclockwiseSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelAndStaySequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _cancelAndPositionSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _setLightBarrierHomePosDistanceSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getLightBarrierHomePosDistanceSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getCurrentPositionSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getStatusSequence = new ByteSequence(0, 15);
        #endregion

        #region CTor
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerProxy(byte targetNodeId)
            : base(targetNodeId, SampleChangerInterfaceId, SampleChangerInterfaceVersion)
        {
            _initializeWaitHandle = new ResultWaitHandle<object>(_initializeSequence.GetAndIncrement());
            _moveToVialPositionWaitHandle = new ResultWaitHandle<object>(_moveToVialPositionSequence.GetAndIncrement());
            _moveClockwiseWaitHandle = new ResultWaitHandle<object>(_moveClockwiseSequence.GetAndIncrement());
            _moveCounterclockwiseWaitHandle = new ResultWaitHandle<object>(_moveCounterclockwiseSequence.GetAndIncrement());
            _cancelAndStayWaitHandle = new ResultWaitHandle<object>(_cancelAndStaySequence.GetAndIncrement());
            _cancelAndPositionWaitHandle = new ResultWaitHandle<object>(_cancelAndPositionSequence.GetAndIncrement());
            _setLightBarrierHomePosDistanceWaitHandle = new ResultWaitHandle<object>(_setLightBarrierHomePosDistanceSequence.GetAndIncrement());
            _getLightBarrierHomePosDistanceWaitHandle = new ResultWaitHandle<UInt16>(_getLightBarrierHomePosDistanceSequence.GetAndIncrement());
            _getCurrentPositionWaitHandle = new ResultWaitHandle<PositionAndStatus>(_getCurrentPositionSequence.GetAndIncrement());
            _getStatusWaitHandle = new ResultWaitHandle<SampleChangerStatus>(_getStatusSequence.GetAndIncrement());
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, SampleChangerInterfaceId, SampleChangerInterfaceVersion, dispatcher)
        {
            _initializeWaitHandle = new ResultWaitHandle<object>(_initializeSequence.GetAndIncrement());
            _moveToVialPositionWaitHandle = new ResultWaitHandle<object>(_moveToVialPositionSequence.GetAndIncrement());
            _moveClockwiseWaitHandle = new ResultWaitHandle<object>(_moveClockwiseSequence.GetAndIncrement());
            _moveCounterclockwiseWaitHandle = new ResultWaitHandle<object>(_moveCounterclockwiseSequence.GetAndIncrement());
            _cancelAndStayWaitHandle = new ResultWaitHandle<object>(_cancelAndStaySequence.GetAndIncrement());
            _cancelAndPositionWaitHandle = new ResultWaitHandle<object>(_cancelAndPositionSequence.GetAndIncrement());
            _setLightBarrierHomePosDistanceWaitHandle = new ResultWaitHandle<object>(_setLightBarrierHomePosDistanceSequence.GetAndIncrement());
            _getLightBarrierHomePosDistanceWaitHandle = new ResultWaitHandle<UInt16>(_getLightBarrierHomePosDistanceSequence.GetAndIncrement());
            _getCurrentPositionWaitHandle = new ResultWaitHandle<PositionAndStatus>(_getCurrentPositionSequence.GetAndIncrement());
            _getStatusWaitHandle = new ResultWaitHandle<SampleChangerStatus>(_getStatusSequence.GetAndIncrement());
        }
        #endregion

        #region Procedure [Identifier Methods]
        /// <summary>
        /// Execute sample changer initialize and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Initialize()
        {
            Initialize(null);
        }
        /// <summary>
        /// Execute sample changer initialize and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Initialize(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.InitializeProcedureIndex, 11);

            // send request and wait for response
            byte seqNum;
            lock (_initializeSequence)
            {
                seqNum = _initializeSequence.GetAndIncrement();
                _initializeWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_initializeWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle Initialize responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void InitializeResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _initializeWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _initializeWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _initializeWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer moveToVialPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToVialPosition(byte position)
        {
            MoveToVialPosition(position, null);
        }
        /// <summary>
        /// Execute sample changer moveToVialPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveToVialPosition(byte position, Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.MoveToVialPositionProcedureIndex, 13);
            var writeArg = new SerializerWriter(request.Arguments);
            writeArg.Write(position);

            // send request and wait for response
            byte seqNum;
            lock (_moveToVialPositionSequence)
            {
                seqNum = _moveToVialPositionSequence.GetAndIncrement();
                _moveToVialPositionWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_moveToVialPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle MoveToVialPosition responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveToVialPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _moveToVialPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _moveToVialPositionWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _moveToVialPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer moveClockwise and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveClockwise(byte numberOfPositions)
        {
            MoveClockwise(numberOfPositions, null);
        }
        /// <summary>
        /// Execute sample changer moveClockwise and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveClockwise(byte numberOfPositions, Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.MoveClockwiseProcedureIndex, 13);
            var writeArg = new SerializerWriter(request.Arguments);
            writeArg.Write(numberOfPositions);

            // send request and wait for response
            byte seqNum;
            lock (_moveClockwiseSequence)
            {
                seqNum = _moveClockwiseSequence.GetAndIncrement();
                _moveClockwiseWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_moveClockwiseWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle MoveClockwise responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveClockwiseResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _moveClockwiseWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _moveClockwiseWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _moveClockwiseWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer moveCounterclockwise and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveCounterclockwise(byte numberOfPositions)
        {
            MoveCounterclockwise(numberOfPositions, null);
        }
        /// <summary>
        /// Execute sample changer moveCounterclockwise and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveCounterclockwise(byte numberOfPositions, Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.MoveCounterclockwiseProcedureIndex, 13);
            var writeArg = new SerializerWriter(request.Arguments);
            writeArg.Write(numberOfPositions);

            // send request and wait for response
            byte seqNum;
            lock (_moveCounterclockwiseSequence)
            {
                seqNum = _moveCounterclockwiseSequence.GetAndIncrement();
                _moveCounterclockwiseWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_moveCounterclockwiseWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle MoveCounterclockwise responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveCounterclockwiseResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _moveCounterclockwiseWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _moveCounterclockwiseWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _moveCounterclockwiseWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer cancelAndStay and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAndStay()
        {
            CancelAndStay(null);
        }
        /// <summary>
        /// Execute sample changer cancelAndStay and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAndStay(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.CancelAndStayProcedureIndex, 11);

            // send request and wait for response
            byte seqNum;
            lock (_cancelAndStaySequence)
            {
                seqNum = _cancelAndStaySequence.GetAndIncrement();
                _cancelAndStayWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_cancelAndStayWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle CancelAndStay responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelAndStayResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _cancelAndStayWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _cancelAndStayWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _cancelAndStayWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer cancelAndPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAndPosition()
        {
            CancelAndPosition(null);
        }
        /// <summary>
        /// Execute sample changer cancelAndPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void CancelAndPosition(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.CancelAndPositionProcedureIndex, 11);

            // send request and wait for response
            byte seqNum;
            lock (_cancelAndPositionSequence)
            {
                seqNum = _cancelAndPositionSequence.GetAndIncrement();
                _cancelAndPositionWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_cancelAndPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle CancelAndPosition responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void CancelAndPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _cancelAndPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _cancelAndPositionWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _cancelAndPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer setLightBarrierHomePosDistance and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLightBarrierHomePosDistance(UInt16 steps)
        {
            SetLightBarrierHomePosDistance(steps, null);
        }
        /// <summary>
        /// Execute sample changer setLightBarrierHomePosDistance and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetLightBarrierHomePosDistance(UInt16 steps, Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.SetLightBarrierHomePosDistanceProcedureIndex, 14);
            var writeArg = new SerializerWriter(request.Arguments);
            writeArg.Write(steps);

            // send request and wait for response
            byte seqNum;
            lock (_setLightBarrierHomePosDistanceSequence)
            {
                seqNum = _setLightBarrierHomePosDistanceSequence.GetAndIncrement();
                _setLightBarrierHomePosDistanceWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                SyncWait(_setLightBarrierHomePosDistanceWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle SetLightBarrierHomePosDistance responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetLightBarrierHomePosDistanceResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _setLightBarrierHomePosDistanceWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                _setLightBarrierHomePosDistanceWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (Exception ex)
            {
                _setLightBarrierHomePosDistanceWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer getLightBarrierHomePosDistance and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetLightBarrierHomePosDistance()
        {
            return GetLightBarrierHomePosDistance(null);
        }
        /// <summary>
        /// Execute sample changer getLightBarrierHomePosDistance and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public UInt16 GetLightBarrierHomePosDistance(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.GetLightBarrierHomePosDistanceProcedureIndex, 14);

            // send request and wait for response
            byte seqNum;
            lock (_getLightBarrierHomePosDistanceSequence)
            {
                seqNum = _getLightBarrierHomePosDistanceSequence.GetAndIncrement();
                _getLightBarrierHomePosDistanceWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                return SyncWait(_getLightBarrierHomePosDistanceWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle GetLightBarrierHomePosDistance responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetLightBarrierHomePosDistanceResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _getLightBarrierHomePosDistanceWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                var retValue = readArg.ReadUInt16();
                _getLightBarrierHomePosDistanceWaitHandle.SetResult(message.SequenceNumber, retValue);
            }
            catch (Exception ex)
            {
                _getLightBarrierHomePosDistanceWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer getCurrentPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionAndStatus GetCurrentPosition()
        {
            return GetCurrentPosition(null);
        }
        /// <summary>
        /// Execute sample changer getCurrentPosition and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PositionAndStatus GetCurrentPosition(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.GetCurrentPositionProcedureIndex, 18);

            // send request and wait for response
            byte seqNum;
            lock (_getCurrentPositionSequence)
            {
                seqNum = _getCurrentPositionSequence.GetAndIncrement();
                _getCurrentPositionWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                return SyncWait(_getCurrentPositionWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle GetCurrentPosition responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentPositionResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                var retValue = readArg.Read<PositionAndStatus>();
                _getCurrentPositionWaitHandle.SetResult(message.SequenceNumber, retValue);
            }
            catch (Exception ex)
            {
                _getCurrentPositionWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Execute sample changer getStatus and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerStatus GetStatus()
        {
            return GetStatus(null);
        }
        /// <summary>
        /// Execute sample changer getStatus and wait for finishing.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SampleChangerStatus GetStatus(Int32? millisecondsTimeout)
        {
            // create request
            var request = CreateTwoWayRequest(SampleChangerProxy.GetStatusProcedureIndex, 14);

            // send request and wait for response
            byte seqNum;
            lock (_getStatusSequence)
            {
                seqNum = _getStatusSequence.GetAndIncrement();
                _getStatusWaitHandle.Reset(seqNum);

                // send request
                SendTwoWayRequest(seqNum, request);

                // Wait for result
                return SyncWait(_getStatusWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        /// <summary>
        /// Handle GetStatus responses.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetStatusResponseHandler(IRpcMessage message)
        {
            try
            {
                var readArg = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    var exceptionId = readArg.ReadInt16();
                    _getStatusWaitHandle.SetException(message.SequenceNumber, CreateException(exceptionId));
                    return;
                }

                var retValue = readArg.ReadEnum<SampleChangerStatus>();
                _getStatusWaitHandle.SetResult(message.SequenceNumber, retValue);
            }
            catch (Exception ex)
            {
                _getStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }
        #endregion

        #region Exception Handling

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            switch (exceptionId)
            {
                case 1024:
                    return new SampleChangerInvalidParamException();
                case 1025:
                    return new SampleChangerInitializationErrorException();
                case 1026:
                    return new SampleChangerOperationRefusedException();
                case 1027:
                    return new SampleChangerNotInitializedException();
            }

            return CreateFrameworkException(exceptionId);
        }
        #endregion

        #region ProxyBase implementation

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                {
                                new ResponseHandlerDefinition(SampleChangerProxy.InitializeProcedureIndex, InitializeResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.MoveToVialPositionProcedureIndex, MoveToVialPositionResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.MoveClockwiseProcedureIndex, MoveClockwiseResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.MoveCounterclockwiseProcedureIndex, MoveCounterclockwiseResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.CancelAndStayProcedureIndex, CancelAndStayResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.CancelAndPositionProcedureIndex, CancelAndPositionResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.SetLightBarrierHomePosDistanceProcedureIndex, SetLightBarrierHomePosDistanceResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.GetLightBarrierHomePosDistanceProcedureIndex, GetLightBarrierHomePosDistanceResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.GetCurrentPositionProcedureIndex, GetCurrentPositionResponseHandler),
                                new ResponseHandlerDefinition(SampleChangerProxy.GetStatusProcedureIndex, GetStatusResponseHandler)
                            };
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _initializeWaitHandle.Dispose();
                    _moveToVialPositionWaitHandle.Dispose();
                    _moveClockwiseWaitHandle.Dispose();
                    _moveCounterclockwiseWaitHandle.Dispose();
                    _cancelAndStayWaitHandle.Dispose();
                    _cancelAndPositionWaitHandle.Dispose();
                    _setLightBarrierHomePosDistanceWaitHandle.Dispose();
                    _getLightBarrierHomePosDistanceWaitHandle.Dispose();
                    _getCurrentPositionWaitHandle.Dispose();
                    _getStatusWaitHandle.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
