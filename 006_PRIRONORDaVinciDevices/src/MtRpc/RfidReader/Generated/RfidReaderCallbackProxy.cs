namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Message;
    using PRIRONOR.Spectra.MtRpc.Serializer;


    public class RfidReaderCallbackProxy : ProxyBase, IRfidReaderCallbackProxy
    {
        /// <summary>
        /// Defines the maximum transmission unit (MTU) that must be
        /// adhered to by server implementations of this interface.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int RfidReaderCallbackMtu = 151;

        /// <summary>
        /// Defines the interface id of this RPC interface.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short RfidReaderCallbackInterfaceId = 24;

        /// <summary>
        /// Defines the interface version of this RPC interface.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte RfidReaderCallbackInterfaceVersion = 0;

        /// <summary>
        /// Holds the identifier for the OnTagInfo procedure.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnTagInfoProcedureIndex = 0;

        /// <summary>
        /// Holds the identifier for the OnTagReadData procedure.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnTagReadDataProcedureIndex = 1;

        /// <summary>
        /// Holds the identifier for the OnTagWriteState procedure.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnTagWriteStateProcedureIndex = 2;

        /// <summary>
        /// Defines the dispose state of this instance.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackProxy"/> class with the node's 
        /// default rpc dispatcher.
        /// </summary>
        /// <param name="targetNodeId">
        /// Node on which the bound server resides.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderCallbackProxy(byte targetNodeId)
            : base(targetNodeId, (short)24, (byte)0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackProxy"/> class.
        /// </summary>
        /// <param name="dispatcher">
        /// Specific rpc dispatcher to use.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderCallbackProxy(IRpcDispatcher dispatcher)
            : this((byte)0, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RfidReaderCallbackProxy"/> class.
        /// </summary>
        /// <param name="targetNodeId">
        /// Node on which the bound server resides.
        /// </param>
        /// <param name="dispatcher">
        /// Specific rpc dispatcher to use.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public RfidReaderCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, (short)24, (byte)0, dispatcher)
        {
        }

        /// <summary>
        /// Gets the response handler definitions.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override sealed IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {};
            }
        }

        /// <summary>
        /// Implements the <see cref="IRfidReaderCallbackProxy.OnTagInfo(TagInfo)"/> method.
        /// </summary>
        /// <param name="tagInfo">
        /// Holds the parameter of the same name.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnTagInfo(TagInfo tagInfo)
        {
            IRpcMessage __request = CreateOneWayRequest(RfidReaderCallbackProxy.OnTagInfoProcedureIndex, 78);

            SerializerWriter __writer = new SerializerWriter(__request.Arguments);
            __writer.Write(tagInfo);

            SendOneWayRequest(__request);
        }

        /// <summary>
        /// Implements the <see cref="IRfidReaderCallbackProxy.OnTagReadData(TagReadData)"/> method.
        /// </summary>
        /// <param name="tagReadData">
        /// Holds the parameter of the same name.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnTagReadData(TagReadData tagReadData)
        {
            IRpcMessage __request = CreateOneWayRequest(RfidReaderCallbackProxy.OnTagReadDataProcedureIndex, RfidReaderCallbackProxy.RfidReaderCallbackMtu);

            SerializerWriter __writer = new SerializerWriter(__request.Arguments);
            __writer.Write(tagReadData);

            SendOneWayRequest(__request);
        }

        /// <summary>
        /// Implements the <see cref="IRfidReaderCallbackProxy.OnTagWriteState(TagWriteState)"/> method.
        /// </summary>
        /// <param name="tagWriteState">
        /// Holds the parameter of the same name.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnTagWriteState(TagWriteState tagWriteState)
        {
            IRpcMessage __request = CreateOneWayRequest(RfidReaderCallbackProxy.OnTagWriteStateProcedureIndex, 21);

            SerializerWriter __writer = new SerializerWriter(__request.Arguments);
            __writer.Write(tagWriteState);

            SendOneWayRequest(__request);
        }

        /// <summary>
        /// Converts an exception id to a local exception.
        /// </summary>
        /// <param name="exceptionId">
        /// Holds the exception id to create an exception for.
        /// </param>
        /// <returns>
        /// The typed exception associated with the specified id. If the id is not defined for
        /// this interface, the runtime exception will be associated with it.
        /// </returns>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return ProxyBase.CreateFrameworkException(exceptionId);
        }

        /// <summary>
        /// Clears all resources of this instance.
        /// </summary>
        /// <param name="disposing">
        /// Specifies whether managed or unmanaged resources shall be finalized.
        /// </param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                this._disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
