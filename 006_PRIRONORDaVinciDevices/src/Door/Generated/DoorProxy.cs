/*
 * Client-side stub that turns calls on the door interface into two-way RPC requests and blocks
 * until the matching reply arrives. Each public method writes its arguments into a request created
 * for a fixed procedure index. Under a lock on that procedure's own ByteSequence, it draws a
 * sequence byte, resets that procedure's ResultWaitHandle to the byte, sends the request and waits
 * on the handle. Replies come back through the private handlers listed in
 * ResponseHandlerDefinitions. Each handler either decodes a result or turns an error code into an
 * exception, then hands it to the same wait handle with the reply's sequence number. Calls to one
 * procedure are serialized, while different procedures use separate locks, sequences and handles.
 */
using System;

namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    /// <summary>
    /// Provides an RPC proxy for the Door interface.
    /// </summary>
    public class DoorProxy : global::PRIRONOR.Spectra.MtRpc.ProxyBase, global::PRIRONOR.DaVinci.Devices.Door.Generated.IDoorProxy
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the DoorProxy class.
        /// </summary>
        /// <param name="targetNodeId">
        /// The task address.
        /// </param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorProxy(byte targetNodeId)
            : base(targetNodeId, DoorProxy.DoorInterfaceId, DoorProxy.DoorInterfaceVersion)
        {
            // C# runs field initializers before the constructor body, so the sequence fields
            // already exist here. Each wait handle starts with a value drawn from its procedure's
            // sequence, which advances that sequence once before any request is sent. The seven
            // lines must stay in step with the seven procedure indexes, sequences and response
            // handlers, so a new procedure needs an entry in each place.
            this._moveRadialDoorWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._moveRadialDoorSequence.GetAndIncrement());
            this._moveLinearDoorsWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._moveLinearDoorsSequence.GetAndIncrement());
            this._getCurrentStatusWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Status>(this._getCurrentStatusSequence.GetAndIncrement());
            this._getCurrentOpeningWidthWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<System.Byte>(this._getCurrentOpeningWidthSequence.GetAndIncrement());
            this._setPushPullOpeningWidthWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._setPushPullOpeningWidthSequence.GetAndIncrement());
            this._enablePushPullWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._enablePushPullSequence.GetAndIncrement());
            this._getModelWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Model>(this._getModelSequence.GetAndIncrement());
        }

        /// <summary>
        /// Initializes a new instance of the DoorProxy class.
        /// </summary>
        /// <param name="dispatcher">
        /// The dispatcher.
        /// </param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorProxy(global::PRIRONOR.Spectra.MtRpc.IRpcDispatcher dispatcher)
            : this(0x00, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DoorProxy class.
        /// </summary>
        /// <param name="targetNodeId">
        /// The task address.
        /// </param>
        /// <param name="dispatcher">
        /// The dispatcher.
        /// </param>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorProxy(byte targetNodeId, global::PRIRONOR.Spectra.MtRpc.IRpcDispatcher dispatcher)
            : base(targetNodeId, DoorProxy.DoorInterfaceId, DoorProxy.DoorInterfaceVersion, dispatcher)
        {
            // Same setup as the node-only constructor, with the dispatcher also passed to the base
            // class. The dispatcher-only constructor chains to this one with node id 0x00.
            this._moveRadialDoorWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._moveRadialDoorSequence.GetAndIncrement());
            this._moveLinearDoorsWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._moveLinearDoorsSequence.GetAndIncrement());
            this._getCurrentStatusWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Status>(this._getCurrentStatusSequence.GetAndIncrement());
            this._getCurrentOpeningWidthWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<System.Byte>(this._getCurrentOpeningWidthSequence.GetAndIncrement());
            this._setPushPullOpeningWidthWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._setPushPullOpeningWidthSequence.GetAndIncrement());
            this._enablePushPullWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object>(this._enablePushPullSequence.GetAndIncrement());
            this._getModelWaitHandle = new global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Model>(this._getModelSequence.GetAndIncrement());
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Pairs each procedure index with the private handler that decodes its replies. The
        /// request side and the handler side use the same constant, so the index a call is sent
        /// under and the index its handler is registered under cannot drift apart.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override global::System.Collections.Generic.IEnumerable<global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                // A new array of seven definitions is built on every read. The delegates in it are
                // bound to this instance, so they reach this proxy's wait handles.
                return new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition[]
                {
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.MoveRadialDoorProcedureIndex, this.MoveRadialDoorResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.MoveLinearDoorsProcedureIndex, this.MoveLinearDoorsResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.GetCurrentStatusProcedureIndex, this.GetCurrentStatusResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.GetCurrentOpeningWidthProcedureIndex, this.GetCurrentOpeningWidthResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.SetPushPullOpeningWidthProcedureIndex, this.SetPushPullOpeningWidthResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.EnablePushPullProcedureIndex, this.EnablePushPullResponseHandler),
                    new global::PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition(DoorProxy.GetModelProcedureIndex, this.GetModelResponseHandler)
                };
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Passing a null timeout makes the full overload fall back to DefaultTimeout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveRadialDoor(global::PRIRONOR.DaVinci.Devices.Door.Generated.Command command)
        {
            this.MoveRadialDoor(command, default(int?));
        }

        /// <summary>
        /// The arrays are forwarded unchanged. Nothing in this overload or the full one checks that
        /// the two arrays have matching lengths.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveLinearDoors(System.UInt16[] identifierIndex, System.Byte[] openingWidthInPercent)
        {
            this.MoveLinearDoors(identifierIndex, openingWidthInPercent, default(int?));
        }

        /// <summary>
        /// Returns the Status that GetCurrentStatusResponseHandler decodes from the reply, waiting
        /// for DefaultTimeout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Devices.Door.Generated.Status GetCurrentStatus(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier)
        {
            return this.GetCurrentStatus(identifier, default(int?));
        }

        /// <summary>
        /// Returns the byte read from the reply, waiting for DefaultTimeout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetCurrentOpeningWidth(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier)
        {
            return this.GetCurrentOpeningWidth(identifier, default(int?));
        }

        /// <summary>
        /// Uses DefaultTimeout. The width byte is sent as given, with no range check here.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPushPullOpeningWidth(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, System.Byte openingWidth)
        {
            this.SetPushPullOpeningWidth(identifier, openingWidth, default(int?));
        }

        /// <summary>
        /// Uses DefaultTimeout. The flag goes to the full overload unchanged.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EnablePushPull(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, System.Boolean enable)
        {
            this.EnablePushPull(identifier, enable, default(int?));
        }

        /// <summary>
        /// Takes no arguments, so the only choice left to the full overload is the timeout, which
        /// here falls back to DefaultTimeout.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Devices.Door.Generated.Model GetModel()
        {
            return this.GetModel(default(int?));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The seven wait handles are disposed only on the first call that sees _disposed false
        /// with disposing true. _disposed is set whichever way disposing goes, so once it is set,
        /// later calls skip the handles. base.Dispose sits outside the guard and runs on every
        /// call.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    this._moveRadialDoorWaitHandle.Dispose();
                    this._moveLinearDoorsWaitHandle.Dispose();
                    this._getCurrentStatusWaitHandle.Dispose();
                    this._getCurrentOpeningWidthWaitHandle.Dispose();
                    this._setPushPullOpeningWidthWaitHandle.Dispose();
                    this._enablePushPullWaitHandle.Dispose();
                    this._getModelWaitHandle.Dispose();
                }
                this._disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The command is serialized before the lock is taken, so only the sequence draw, reset,
        /// send and wait are serialized among callers of this procedure.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveRadialDoor(global::PRIRONOR.DaVinci.Devices.Door.Generated.Command command, int? millisecondsTimeout)
        {
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.MoveRadialDoorProcedureIndex, 14);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            serializerWriter.Write(command);
            // The lock is held across the wait, so a second caller of MoveRadialDoor blocks until
            // the first call's wait ends. This keeps the single wait handle tied to one
            // outstanding request. Other procedures lock their own sequence objects and are not
            // held up.
            lock (this._moveRadialDoorSequence)
            {
                byte seq = this._moveRadialDoorSequence.GetAndIncrement();
                // Reset has to come before SendTwoWayRequest. A reply can be handled as soon as
                // the request is out, and the handle must already hold this sequence number when
                // the handler passes the reply's number to SetResult.
                this._moveRadialDoorWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                // A null timeout means DefaultTimeout. For example, MoveRadialDoor(command) waits
                // DefaultTimeout, while MoveRadialDoor(command, 500) waits 500 ms. The result is
                // discarded because the handler for this void procedure only ever sets null.
                SyncWait(this._moveRadialDoorWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void MoveLinearDoors(global::System.UInt16[] identifierIndex, global::System.Byte[] openingWidthInPercent, int? millisecondsTimeout)
        {
            // This is the only request created with DoorMtu instead of a literal as the second
            // argument to CreateTwoWayRequest.
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.MoveLinearDoorsProcedureIndex, global::PRIRONOR.DaVinci.Devices.Door.Generated.DoorProxy.DoorMtu);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            // The write order sets the argument layout, so identifiers are written before widths.
            // Both arrays are written with the same second argument, 4.
            serializerWriter.Write(identifierIndex, 4);
            serializerWriter.Write(openingWidthInPercent, 4);
            // As in the other methods, the lock on this procedure's sequence covers draw, reset,
            // send and wait, so concurrent MoveLinearDoors calls run one after another.
            lock (this._moveLinearDoorsSequence)
            {
                byte seq = this._moveLinearDoorsSequence.GetAndIncrement();
                this._moveLinearDoorsWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                SyncWait(this._moveLinearDoorsWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        /// <summary>
        /// Returns the value the wait handle yields, which is the Status its handler decoded from
        /// the reply carrying this call's sequence number.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Devices.Door.Generated.Status GetCurrentStatus(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, int? millisecondsTimeout)
        {
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.GetCurrentStatusProcedureIndex, 14);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            serializerWriter.Write(identifier);
            // Returning from inside the lock releases it only after SyncWait has produced the
            // value, so no other GetCurrentStatus call can reset the handle first.
            lock (this._getCurrentStatusSequence)
            {
                byte seq = this._getCurrentStatusSequence.GetAndIncrement();
                this._getCurrentStatusWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                // The timeout rule matches the other methods: the given milliseconds if present,
                // otherwise DefaultTimeout.
                return SyncWait(this._getCurrentStatusWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        /// <summary>
        /// Same flow as GetCurrentStatus, but the handle is typed System.Byte and is filled by
        /// ReadUInt8 in the response handler. The value is returned without scaling.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public byte GetCurrentOpeningWidth(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, int? millisecondsTimeout)
        {
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.GetCurrentOpeningWidthProcedureIndex, 14);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            serializerWriter.Write(identifier);
            // Serializes callers of this procedure, as in the other methods.
            lock (this._getCurrentOpeningWidthSequence)
            {
                byte seq = this._getCurrentOpeningWidthSequence.GetAndIncrement();
                this._getCurrentOpeningWidthWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                return SyncWait(this._getCurrentOpeningWidthWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void SetPushPullOpeningWidth(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, global::System.Byte openingWidth, int? millisecondsTimeout)
        {
            // The identifier is written before the width byte, and that order forms the argument
            // layout. The second argument to CreateTwoWayRequest is 16 here, where the
            // single-identifier requests use 14.
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.SetPushPullOpeningWidthProcedureIndex, 16);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            serializerWriter.Write(identifier);
            serializerWriter.Write(openingWidth);
            // The draw, reset, send and wait happen under this procedure's lock, as elsewhere.
            lock (this._setPushPullOpeningWidthSequence)
            {
                byte seq = this._setPushPullOpeningWidthSequence.GetAndIncrement();
                this._setPushPullOpeningWidthWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                SyncWait(this._setPushPullOpeningWidthWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void EnablePushPull(global::PRIRONOR.DaVinci.Devices.Door.Generated.Identifier identifier, global::System.Boolean enable, int? millisecondsTimeout)
        {
            // Same pattern as SetPushPullOpeningWidth, with a Boolean written after the identifier
            // instead of a byte.
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.EnablePushPullProcedureIndex, 16);
            global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter serializerWriter = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerWriter(requestMessage.Arguments);
            serializerWriter.Write(identifier);
            serializerWriter.Write(enable);
            // The lock is held through the wait, so a second EnablePushPull call waits for the
            // first one to finish.
            lock (this._enablePushPullSequence)
            {
                byte seq = this._enablePushPullSequence.GetAndIncrement();
                this._enablePushPullWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                SyncWait(this._enablePushPullWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public global::PRIRONOR.DaVinci.Devices.Door.Generated.Model GetModel(int? millisecondsTimeout)
        {
            // GetModel has no arguments, so no SerializerWriter is created and nothing is written
            // to requestMessage.Arguments.
            global::PRIRONOR.Spectra.MtRpc.IRpcMessage requestMessage = this.CreateTwoWayRequest(DoorProxy.GetModelProcedureIndex, 14);
            // The sequence draw, reset, send and wait follow the same order under the lock as in
            // the other methods.
            lock (this._getModelSequence)
            {
                byte seq = this._getModelSequence.GetAndIncrement();
                this._getModelWaitHandle.Reset(seq);
                this.SendTwoWayRequest(seq, requestMessage);
                return SyncWait(this._getModelWaitHandle, millisecondsTimeout.HasValue ? millisecondsTimeout.Value : this.DefaultTimeout);
            }
        }

        /// <summary>
        /// Runs for a MoveRadialDoor reply. An Exception-type reply carries an Int16 error code
        /// that CreateException turns into an exception for the waiting caller. Any other reply
        /// completes the call with null, because the procedure returns nothing.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveRadialDoorResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                // The reader is created before the type check because either branch may read
                // arguments. For this void procedure, only the exception branch does.
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._moveRadialDoorWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                this._moveRadialDoorWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (global::System.Exception ex)
            {
                // A failure while reading or mapping the reply becomes a deserialization error. It
                // is stored in the same handle under the reply's sequence number, so it reaches
                // the waiting caller instead of escaping from the handler.
                this._moveRadialDoorWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Same shape as MoveRadialDoorResponseHandler: an error code becomes an exception, and any
        /// other reply completes MoveLinearDoors with null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void MoveLinearDoorsResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._moveLinearDoorsWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                this._moveLinearDoorsWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (global::System.Exception ex)
            {
                // Read or mapping failures are turned into a deserialization error for the waiting
                // MoveLinearDoors caller.
                this._moveLinearDoorsWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// A normal reply body is decoded as a Status enum with ReadEnum. An exception reply is
        /// mapped through CreateException.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentStatusResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._getCurrentStatusWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                // The decoded Status is passed to SetResult with the reply's sequence number, and
                // GetCurrentStatus returns it from SyncWait.
                global::PRIRONOR.DaVinci.Devices.Door.Generated.Status result = serializerReader.ReadEnum<global::PRIRONOR.DaVinci.Devices.Door.Generated.Status>();
                this._getCurrentStatusWaitHandle.SetResult(message.SequenceNumber, result);
            }
            catch (global::System.Exception ex)
            {
                // If the Status cannot be read, the caller gets a deserialization error through
                // the handle instead of a value.
                this._getCurrentStatusWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// A normal reply carries one unsigned byte, which becomes the return value of
        /// GetCurrentOpeningWidth.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetCurrentOpeningWidthResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._getCurrentOpeningWidthWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                // ReadUInt8 gives the full 0 to 255 range, and no conversion is applied before the
                // value is stored.
                System.Byte result = serializerReader.ReadUInt8();
                this._getCurrentOpeningWidthWaitHandle.SetResult(message.SequenceNumber, result);
            }
            catch (global::System.Exception ex)
            {
                this._getCurrentOpeningWidthWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Void procedure: an Exception-type reply is mapped through CreateException, and any other
        /// reply completes the call with null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void SetPushPullOpeningWidthResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._setPushPullOpeningWidthWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                this._setPushPullOpeningWidthWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (global::System.Exception ex)
            {
                // Read failures reach the SetPushPullOpeningWidth caller as a deserialization
                // error on this handle.
                this._setPushPullOpeningWidthWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Same handling as the other void procedures: error code to exception, otherwise a null
        /// result.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void EnablePushPullResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._enablePushPullWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                this._enablePushPullWaitHandle.SetResult(message.SequenceNumber, null);
            }
            catch (global::System.Exception ex)
            {
                // Any failure here ends up on the EnablePushPull wait handle as a deserialization
                // error.
                this._enablePushPullWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Decodes the reply body as a Model enum with ReadEnum and passes it to the caller blocked
        /// in GetModel.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetModelResponseHandler(global::PRIRONOR.Spectra.MtRpc.IRpcMessage message)
        {
            try
            {
                global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader serializerReader = new global::PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(message.Arguments);
                if (message.MessageType == global::PRIRONOR.Spectra.MtRpc.RpcMessageType.Exception)
                {
                    this._getModelWaitHandle.SetException(message.SequenceNumber, this.CreateException(serializerReader.ReadInt16()));
                    return;
                }
                // The value is stored with the reply's sequence number, matching the number
                // GetModel gave to Reset before sending.
                global::PRIRONOR.DaVinci.Devices.Door.Generated.Model result = serializerReader.ReadEnum<global::PRIRONOR.DaVinci.Devices.Door.Generated.Model>();
                this._getModelWaitHandle.SetResult(message.SequenceNumber, result);
            }
            catch (global::System.Exception ex)
            {
                this._getModelWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(ex, message));
            }
        }

        /// <summary>
        /// Maps interface-specific error codes to door exceptions: 0x400 gives
        /// DoorUnknownErrorException and 0x401 gives DoorCommandNotSupportedException. Any other
        /// code, such as 0x0005, goes to CreateFrameworkException in the base class. Because this
        /// switch runs first, 0x400 and 0x401 always produce the door exceptions.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private global::System.Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case 0x400:
                    return new global::PRIRONOR.DaVinci.Devices.Door.Generated.DoorUnknownErrorException();
                case 0x401:
                    return new global::PRIRONOR.DaVinci.Devices.Door.Generated.DoorCommandNotSupportedException();
            }
            return CreateFrameworkException(exceptionId);
        }

        /// <summary>
        /// Used only by MoveLinearDoors, as the second argument to CreateTwoWayRequest.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int DoorMtu = 27;
        /// <summary>
        /// The interface id and version are passed to the base class by both constructors that call
        /// base directly.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short DoorInterfaceId = 0x0D;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DoorInterfaceVersion = 0x00;
        /// <summary>
        /// Procedure indexes 0x00 to 0x06, one per remote procedure. Each is used both when
        /// creating its request and when registering its response handler.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveRadialDoorProcedureIndex = 0x00;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int MoveLinearDoorsProcedureIndex = 0x01;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentStatusProcedureIndex = 0x02;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetCurrentOpeningWidthProcedureIndex = 0x03;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int SetPushPullOpeningWidthProcedureIndex = 0x04;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int EnablePushPullProcedureIndex = 0x05;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetModelProcedureIndex = 0x06;
        /// <summary>
        /// One wait handle per procedure, created in the constructors and disposed in Dispose. The
        /// object-typed handles serve the void procedures and only ever receive null or an
        /// exception.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object> _moveRadialDoorWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object> _moveLinearDoorsWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Status> _getCurrentStatusWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<System.Byte> _getCurrentOpeningWidthWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object> _setPushPullOpeningWidthWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<object> _enablePushPullWaitHandle;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ResultWaitHandle<global::PRIRONOR.DaVinci.Devices.Door.Generated.Model> _getModelWaitHandle;
        /// <summary>
        /// Set by Dispose so the wait handles are disposed at most once.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        /// <summary>
        /// One sequence per procedure, constructed with 0x00 and 0x0F. Each sequence is also the
        /// lock object for its procedure's calls. Being readonly keeps that lock object fixed, and
        /// it must not be shared with another procedure, or unrelated calls would block each other.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _moveRadialDoorSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _moveLinearDoorsSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _getCurrentStatusSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _getCurrentOpeningWidthSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _setPushPullOpeningWidthSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _enablePushPullSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly global::PRIRONOR.Spectra.MtRpc.ByteSequence _getModelSequence = new global::PRIRONOR.Spectra.MtRpc.ByteSequence(0x00, 0x0F);
        #endregion
    }
}
