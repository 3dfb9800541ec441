/*
 * Client-side proxy for a remote dosing service that turns each of four procedures into a two-way
 * RPC request and blocks until the answer arrives or the timeout runs out. Each public call
 * serializes its argument, then, under a lock on that procedure's sequence object, takes the next
 * sequence number, resets the procedure's wait handle to it, sends the request and waits. The
 * handlers listed in ResponseHandlerDefinitions are keyed by procedure index and complete the
 * matching wait handle with success, with an exception mapped from a service error id, or with a
 * deserialization error. Calls of one procedure run one at a time, while each procedure has its
 * own sequence, lock and wait handle.
 */
namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Text;
    using global::System.Collections;
    using global::PRIRONOR.Spectra.BaseFramework;
    using global::PRIRONOR.Spectra.MtRpc;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// This namespace contains LabX services and enumerations.
    /// </summary>
    public class LabXDosingServiceProxy : ProxyBase, ILabXDosingServiceProxy
    {
        #region Public Fields
    
        /// <summary>
        /// Required MTU size for the LabXDosingService
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXDosingServiceMtu = 3315; // 20 + 3295
    
        /// <summary>
        /// Interface Id of the LabXDosingService
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXDosingServiceInterfaceId = 11;
        
        /// <summary>
        /// Interface version of the LabXDosingService
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXDosingServiceInterfaceVersion = 0;

        #endregion // PUBLIC FIELDS

        #region Private Const Fields

        /// <summary>
        /// Procedure indexes identify each call on the wire; the same value must be used both in
        /// CreateTwoWayRequest and in the matching ResponseHandlerDefinition, and the stub declares
        /// the same four values.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int StartDosingProcedureIndex = 0x00;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveDosingHeadProcedureIndex = 0x01;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveRackProcedureIndex = 0x02;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int BuildPumpPressureProcedureIndex = 0x03;
        #endregion // PRIVATE CONST FIELDS

        #region Private and Protected Fields

        /// <summary>
        /// One wait handle per procedure, created in the constructor and reused for every call;
        /// since there is only one, calls of the same procedure must not overlap, which the lock on
        /// the matching sequence guarantees.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _startDosingWaitHandle;  
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveDosingHeadWaitHandle;  
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _moveRackWaitHandle;  
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<object> _buildPumpPressureWaitHandle;  
        /// <summary>
        /// Set by Dispose so the wait handles are disposed at most once, even if Dispose runs
        /// again.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        /// <summary>
        /// Each procedure has its own sequence, built with the same two arguments; besides
        /// supplying sequence numbers it is the lock object that serializes calls of that
        /// procedure.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _startDosingSequence = new ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveDosingHeadSequence = new ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _moveRackSequence = new ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _buildPumpPressureSequence = new ByteSequence(0x00, 0x0F);
        #endregion
    
        #region Constructors and Destructors

        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceProxy"/>.
        /// Server is reachable via node id 0.
        /// </summary>
        /// <param name="targetNodeId">Target node id of the destination.</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceProxy(byte targetNodeId): base(targetNodeId, LabXDosingServiceInterfaceId, LabXDosingServiceInterfaceVersion)
        {            
            // Draws one value from each sequence to give its wait handle an initial number, so
            // request calls draw from the values that follow it.
            this._startDosingWaitHandle = new ResultWaitHandle<object>(_startDosingSequence.GetAndIncrement());
            this._moveDosingHeadWaitHandle = new ResultWaitHandle<object>(_moveDosingHeadSequence.GetAndIncrement());
            this._moveRackWaitHandle = new ResultWaitHandle<object>(_moveRackSequence.GetAndIncrement());
            this._buildPumpPressureWaitHandle = new ResultWaitHandle<object>(_buildPumpPressureSequence.GetAndIncrement());
        }

        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceProxy"/> using a specific <see cref="IRpcDispatcher">RPC dispatcher</see>.
        /// Server is reachable via node id 0.
        /// </summary>
        /// <param name="dispatcher">Dispatcher to use to register this service.</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceProxy(IRpcDispatcher dispatcher) : this(0x00, dispatcher)
        {
        }

        /// <summary>
        /// Constructs a new <see cref="LabXDosingServiceProxy"/> using a specific <see cref="IRpcDispatcher">RPC dispatcher</see>.
        /// </summary>
        /// <param name="targetNodeId">Target node id of the destination.</param>
        /// <param name="dispatcher">Dispatcher to use to register this service.</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, LabXDosingServiceInterfaceId, LabXDosingServiceInterfaceVersion, dispatcher)
        {            
            // Same initialization as the node-id-only constructor; a change to one must be
            // repeated here, and the dispatcher-only constructor also reaches this body through
            // its chain with node id 0.
            this._startDosingWaitHandle = new ResultWaitHandle<object>(_startDosingSequence.GetAndIncrement());
            this._moveDosingHeadWaitHandle = new ResultWaitHandle<object>(_moveDosingHeadSequence.GetAndIncrement());
            this._moveRackWaitHandle = new ResultWaitHandle<object>(_moveRackSequence.GetAndIncrement());
            this._buildPumpPressureWaitHandle = new ResultWaitHandle<object>(_buildPumpPressureSequence.GetAndIncrement());
        }
        #endregion
        
        /// <inheritdoc />
        /// <summary>
        /// Returns all available response handler definitions
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            // Builds a new array on every read, pairing each procedure index with the private
            // handler that completes that procedure's wait handle.
            get
            {
                // All four procedures have a response handler, because every one is sent as a
                // two-way request and its caller blocks until a reply or a timeout.
                return new []
                {   
                    new ResponseHandlerDefinition(StartDosingProcedureIndex, StartDosingResponseHandler), 
                    new ResponseHandlerDefinition(MoveDosingHeadProcedureIndex, MoveDosingHeadResponseHandler), 
                    new ResponseHandlerDefinition(MoveRackProcedureIndex, MoveRackResponseHandler), 
                    new ResponseHandlerDefinition(BuildPumpPressureProcedureIndex, BuildPumpPressureResponseHandler), 
                };
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Start the Dosingprocedure with the entered variations.
        /// Throws an <see cref="TimeoutException"/> if not response within <see cref="ProxyBase.DefaultTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartDosing(StartDosingRequest parameters)
        {
            // A null timeout makes the overload below fall back to DefaultTimeout.
            StartDosing(parameters, null);
        }
      
        /// <inheritdoc />
        /// <summary>
        /// Start the Dosingprocedure with the entered variations.
        /// Throws an <see cref="TimeoutException"/> if not response within the specified <paramref name="millisecondsTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void StartDosing(StartDosingRequest parameters, int? millisecondsTimeout)
        {
            // StartDosing reserves LabXDosingServiceMtu for its request, the largest size in this
            // proxy, while the other procedures pass small fixed sizes; the stub's handler
            // definitions use the same size per procedure.
            IRpcMessage request = CreateTwoWayRequest(StartDosingProcedureIndex, LabXDosingServiceMtu);
            // Argument serialization happens before the lock, so building the payload does not
            // delay other callers of the same procedure.
            SerializerWriter serializer = new SerializerWriter(request.Arguments);
            serializer.Write(parameters);
            
            // The lock covers the whole exchange, including the wait, so a second caller of
            // StartDosing blocks until the first call has finished or timed out.
            lock (_startDosingSequence)
            {
                // A fresh number per call lets the wait handle tell this call's response from one
                // that belongs to an earlier call.
                var sequenceNumber = _startDosingSequence.GetAndIncrement();
                // Reset must come before SendTwoWayRequest; otherwise a fast response could arrive
                // while the handle still holds the previous number.
                _startDosingWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                // Returns normally on success; an error stored in the wait handle, or a missed
                // timeout, surfaces here as an exception to the caller.
                SyncWait(_startDosingWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        /// <summary>
        /// Callback handler for StartDosing result
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void StartDosingResponseHandler(IRpcMessage message)
        {
            // The try covers both the exception path and the success path, so even a malformed
            // reply ends the caller's wait instead of leaving it blocked until the timeout.
            try
            {
                // The reader is needed only on the exception path, where the payload holds a
                // 16-bit error id; a successful reply carries no data to read.
                SerializerReader deserializer = new SerializerReader(message.Arguments);

                // An exception reply is turned into a typed exception through CreateException and
                // stored against the reply's sequence number.
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _startDosingWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                    return;
                }
                
                // StartDosing returns nothing, so success is signalled with a null result.
                _startDosingWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch(Exception ex)
			{
			    // Any failure while reading the reply, such as a payload too short to hold the
			    // error id, is wrapped by CreateDeserializationError and handed to the waiting
			    // caller.
			    _startDosingWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
        }

        /// <inheritdoc />
        /// <summary>
        /// Moves the Dosinghead to the entered rackPosition and sampleposition.
        /// Throws an <see cref="TimeoutException"/> if not response within <see cref="ProxyBase.DefaultTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveDosingHead(MoveDosingHeadPositionRequest parameters)
        {
            // Delegates with a null timeout, which the overload below replaces with
            // DefaultTimeout.
            MoveDosingHead(parameters, null);
        }
      
        /// <inheritdoc />
        /// <summary>
        /// Moves the Dosinghead to the entered rackPosition and sampleposition.
        /// Throws an <see cref="TimeoutException"/> if not response within the specified <paramref name="millisecondsTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveDosingHead(MoveDosingHeadPositionRequest parameters, int? millisecondsTimeout)
        {
            // MoveDosingHead reserves a fixed request size of 16, matching the size given for this
            // procedure in the stub.
            IRpcMessage request = CreateTwoWayRequest(MoveDosingHeadProcedureIndex, 16);
            SerializerWriter serializer = new SerializerWriter(request.Arguments);
            serializer.Write(parameters);
            
            // Serializes MoveDosingHead calls, since they share one sequence and one wait handle;
            // other procedures are not blocked by this lock.
            lock (_moveDosingHeadSequence)
            {
                var sequenceNumber = _moveDosingHeadSequence.GetAndIncrement();
                // Rearms the handle with the new number before sending, so the response to this
                // request is the one that completes it.
                _moveDosingHeadWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_moveDosingHeadWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        /// <summary>
        /// Callback handler for MoveDosingHead result
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveDosingHeadResponseHandler(IRpcMessage message)
        {
            // Same pattern as the StartDosing handler: a reply of any kind, or a failure to read
            // it, always completes the wait handle.
            try
            {
                SerializerReader deserializer = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    // The 16-bit error id in the payload picks the exception type in
                    // CreateException.
                    _moveDosingHeadWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                    return;
                }
                
                // No return value for this procedure, so success completes the handle with null.
                _moveDosingHeadWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch(Exception ex)
			{
			    // Reading errors reach the blocked caller as an exception instead of being lost in
			    // the callback.
			    _moveDosingHeadWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
        }

        /// <inheritdoc />
        /// <summary>
        /// Move the rack to the changer position and back to the wash position
        /// Throws an <see cref="TimeoutException"/> if not response within <see cref="ProxyBase.DefaultTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveRack(MoveRackRequest parameters)
        {
            // Uses the default timeout by passing null.
            MoveRack(parameters, null);
        }
      
        /// <inheritdoc />
        /// <summary>
        /// Move the rack to the changer position and back to the wash position
        /// Throws an <see cref="TimeoutException"/> if not response within the specified <paramref name="millisecondsTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveRack(MoveRackRequest parameters, int? millisecondsTimeout)
        {
            // MoveRack reserves a fixed request size of 21, the value the stub lists for this
            // procedure.
            IRpcMessage request = CreateTwoWayRequest(MoveRackProcedureIndex, 21);
            SerializerWriter serializer = new SerializerWriter(request.Arguments);
            serializer.Write(parameters);
            
            // The lock keeps one MoveRack exchange in flight at a time, because each one resets
            // the single shared wait handle.
            lock (_moveRackSequence)
            {
                var sequenceNumber = _moveRackSequence.GetAndIncrement();
                // Ordering matters: reset, then send, then wait, so that the handle already holds
                // the number a reply will carry.
                _moveRackWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_moveRackWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        /// <summary>
        /// Callback handler for MoveRack result
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveRackResponseHandler(IRpcMessage message)
        {
            // Completes the MoveRack wait handle in every case, so the caller never waits longer
            // than the timeout because of a bad reply.
            try
            {
                SerializerReader deserializer = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    // An exception reply carries only a 16-bit error id, which CreateException
                    // maps to an exception object.
                    _moveRackWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                    return;
                }
                
                // Success with no payload is signalled with a null result.
                _moveRackWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch(Exception ex)
			{
			    // Wraps reading failures together with the message so the caller sees why the
			    // reply could not be processed.
			    _moveRackWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
        }

        /// <inheritdoc />
        /// <summary>
        /// Build the system pressure.
        /// Throws an <see cref="TimeoutException"/> if not response within <see cref="ProxyBase.DefaultTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BuildPumpPressure()
        {
            // No arguments and a null timeout; the overload below applies DefaultTimeout.
            BuildPumpPressure(null);
        }
      
        /// <inheritdoc />
        /// <summary>
        /// Build the system pressure.
        /// Throws an <see cref="TimeoutException"/> if not response within the specified <paramref name="millisecondsTimeout"/> occurred.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void BuildPumpPressure(int? millisecondsTimeout)
        {
            // BuildPumpPressure takes no parameters, so nothing is written into the request
            // arguments; the fixed size is 11, as in the stub.
            IRpcMessage request = CreateTwoWayRequest(BuildPumpPressureProcedureIndex, 11);
            
            // Same locking rule as the other procedures: one BuildPumpPressure exchange at a time,
            // independent of the others.
            lock (_buildPumpPressureSequence)
            {
                var sequenceNumber = _buildPumpPressureSequence.GetAndIncrement();
                // The handle must hold the new number before the request leaves, or an early reply
                // could complete the previous call's state.
                _buildPumpPressureWaitHandle.Reset(sequenceNumber);
                SendTwoWayRequest(sequenceNumber, request);
                SyncWait(_buildPumpPressureWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }
        
        /// <summary>
        /// Callback handler for BuildPumpPressure result
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void BuildPumpPressureResponseHandler(IRpcMessage message)
        {
            // Like the other handlers, every outcome, including a reading failure, completes the
            // wait handle so the blocked caller wakes up.
            try
            {
                SerializerReader deserializer = new SerializerReader(message.Arguments);

                if (message.MessageType == RpcMessageType.Exception)
                {
                    // Maps the 16-bit error id from the reply into an exception for the caller.
                    _buildPumpPressureWaitHandle.SetException(message.SequenceNumber, CreateException(deserializer.ReadInt16()));
                    return;
                }
                
                // No result value, so null marks success.
                _buildPumpPressureWaitHandle.SetResult(message.SequenceNumber, null);
			}
			catch(Exception ex)
			{
			    // Reading failures still end the wait, as a deserialization error.
			    _buildPumpPressureWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
			}
        }

        /// <summary>
        /// Creates the corresponding exception for the given exception id.
        /// </summary>
        /// <param name="exceptionId">Id of the expetion to intanciate.</param>
        /// <returns>Corresponding exception instance for the given id.</returns>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            // Service-specific ids are checked first; for example, an id of 1026 yields
            // LabXDosingServiceRfidInvalidUidException, while an id matching no case, such as 42,
            // goes to CreateFrameworkException.
            switch (exceptionId)
            {
                // Ids from 10001 up map to instrument exceptions; the order of cases does not
                // matter, since each id appears once.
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
                case 10007:
                    return new PlugAndPlayDeviceException();
                // Ids 1024 to 1028 map to exceptions specific to this dosing service.
                case 1024:
                    return new LabXDosingServiceRfidUnknownErrorException();
                case 1025:
                    return new LabXDosingServiceRfidInvalidParamException();
                case 1026:
                    return new LabXDosingServiceRfidInvalidUidException();
                case 1027:
                    return new LabXDosingServiceRfidCommandInProgressException();
                case 1028:
                    return new LabXDosingServicePeripheralDeviceCommunicationException();
                // Any other id is left to the base class's framework mapping.
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }


        #region Dispose

        /// <summary>
        /// Perform actual dispose operation.
        /// </summary>
        /// <param name="disposing">Indicates if we are in managed context (false indicates finalizer).</param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            // The flag makes a repeated Dispose skip releasing the wait handles again.
            if (!_disposed)
            {
                // The wait handles are managed objects, so they are released only when called with
                // disposing true, not from a finalizer.
                if (disposing)
                {
                    this._startDosingWaitHandle.Dispose();
                    this._moveDosingHeadWaitHandle.Dispose();
                    this._moveRackWaitHandle.Dispose();
                    this._buildPumpPressureWaitHandle.Dispose();
                }
	            // Set even when disposing is false, so a later Dispose(true) will not release the
	            // handles.
	            _disposed = true;
            }
            
            // The base class is asked to dispose on every call, including repeated ones, so it
            // must tolerate being called more than once.
            base.Dispose(disposing);
        }

        #endregion // DISPOSE
    }
}
