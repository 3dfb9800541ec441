namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using System.IO;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RfidReaderCallbackStub : StubBase<IRfidReaderCallbackServer>, IRfidReaderCallbackStub
    {
        /// <summary>
        /// Defines the maximum transmission unit (MTU) that must be
        /// adhered to by server implementations of this interface.
        /// </summary>
        public const int RfidReaderCallbackMtu = 151;
        
        /// <summary>
        /// Defines the interface id of this RPC interface.
        /// </summary>
        public const short RfidReaderCallbackInterfaceId = 24;
        
        /// <summary>
        /// Defines the interface version of this RPC interface.
        /// </summary>
        public const byte RfidReaderCallbackInterfaceVersion = 0;

        /// <summary>
        /// Holds the identifier for the OnTagInfo procedure.
        /// </summary>
        private const byte OnTagInfoProcedureIndex = 0;
        
        /// <summary>
        /// Holds the identifier for the OnTagReadData procedure.
        /// </summary>
        private const byte OnTagReadDataProcedureIndex = 1;
        
        /// <summary>
        /// Holds the identifier for the OnTagWriteState procedure.
        /// </summary>
        private const byte OnTagWriteStateProcedureIndex = 2;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackStub"/> class with the node's
        /// default rpc dispatcher.
        /// </summary>
        /// <param name="target">
        /// Holds the target instance which is called when an rpc message arrives.
        /// </param>
        public RfidReaderCallbackStub(IRfidReaderCallbackServer target)
            : base((short)24, (byte)0, target)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackStub"/> class with a specific
        /// rpc dispatcher.
        /// </summary>
        /// <param name="target">
        /// Holds the target instance which is called when an rpc message arrives.
        /// </param>
        /// <param name="dispatcher">
        /// Specific rpc dispatcher to use.
        /// </param>
        public RfidReaderCallbackStub(IRfidReaderCallbackServer target, IRpcDispatcher dispatcher)
            : base((short)24, (byte)0, target, dispatcher)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackStub"/> class.
        /// </summary>
        public RfidReaderCallbackStub()
            : base((short)24, (byte)0)
        {
        }
        
        /// <summary>
        /// Gets the request handler definitions.
        /// </summary>
        public override sealed IEnumerable<RequestHandlerDefinition<IRfidReaderCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<IRfidReaderCallbackServer>[] {
                        new RequestHandlerDefinition<IRfidReaderCallbackServer>(RfidReaderCallbackStub.OnTagInfoProcedureIndex, false, 78, this.OnTagInfo),
                        new RequestHandlerDefinition<IRfidReaderCallbackServer>(RfidReaderCallbackStub.OnTagReadDataProcedureIndex, false, RfidReaderCallbackStub.RfidReaderCallbackMtu, this.OnTagReadData),
                        new RequestHandlerDefinition<IRfidReaderCallbackServer>(RfidReaderCallbackStub.OnTagWriteStateProcedureIndex, false, 21, this.OnTagWriteState)};
            }
        }
        
        /// <summary>
        /// Implements the OnTagInfo.
        /// </summary>
        /// <param name="target">
        /// Holds the server instance on which this method shall be invoked.
        /// </param>
        /// <param name="header">
        /// Holds the rpc request header as supplied by the client.
        /// </param>
        /// <param name="arguments">
        /// Holds the arguments as supplied by the client in order to invoke the procedure.
        /// </param>
        /// <param name="response">
        /// A stream holding the results returned to the client for this procedure. If the response size
        /// exceeds the maximum tranmission unit (MTU) a fatal exception is thrown to indicate an internal
        /// error.
        /// </param>
        private void OnTagInfo(IRfidReaderCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Create the reader to deserialize the request.
            SerializerReader rd = new SerializerReader(arguments);
            
            // Read 'tagInfo' parameter.
            TagInfo tagInfo = rd.Read<TagInfo>();
            
            // Call the server implementation.
            target.OnTagInfo(header, tagInfo);
        }
        
        /// <summary>
        /// Implements the OnTagReadData.
        /// </summary>
        /// <param name="target">
        /// Holds the server instance on which this method shall be invoked.
        /// </param>
        /// <param name="header">
        /// Holds the rpc request header as supplied by the client.
        /// </param>
        /// <param name="arguments">
        /// Holds the arguments as supplied by the client in order to invoke the procedure.
        /// </param>
        /// <param name="response">
        /// A stream holding the results returned to the client for this procedure. If the response size
        /// exceeds the maximum tranmission unit (MTU) a fatal exception is thrown to indicate an internal
        /// error.
        /// </param>
        private void OnTagReadData(IRfidReaderCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Create the reader to deserialize the request.
            SerializerReader rd = new SerializerReader(arguments);
            
            // Read 'tagReadData' parameter.
            TagReadData tagReadData = rd.Read<TagReadData>();
            
            // Call the server implementation.
            target.OnTagReadData(header, tagReadData);
        }
        
        /// <summary>
        /// Implements the OnTagWriteState.
        /// </summary>
        /// <param name="target">
        /// Holds the server instance on which this method shall be invoked.
        /// </param>
        /// <param name="header">
        /// Holds the rpc request header as supplied by the client.
        /// </param>
        /// <param name="arguments">
        /// Holds the arguments as supplied by the client in order to invoke the procedure.
        /// </param>
        /// <param name="response">
        /// A stream holding the results returned to the client for this procedure. If the response size
        /// exceeds the maximum tranmission unit (MTU) a fatal exception is thrown to indicate an internal
        /// error.
        /// </param>
        private void OnTagWriteState(IRfidReaderCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // Create the reader to deserialize the request.
            SerializerReader rd = new SerializerReader(arguments);
            
            // Read 'tagWriteState' parameter.
            TagWriteState tagWriteState = rd.Read<TagWriteState>();
            
            // Call the server implementation.
            target.OnTagWriteState(header, tagWriteState);
        }
    }
}
