using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Serializer;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    /// <summary>
    /// The following proxy class implements the communication with the Internal Ionizer callback interface.
    /// </summary>
    public class InternalIonizerCallbackProxy : ProxyBase, IInternalIonizerCallbackProxy
    {
        /// <summary>
        /// The maximum transmission unit defined in the IDL file.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int InternalIonizerCallbackMtu = 14;

        /// <summary>
        /// The interface id defined in the IDL file.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short InternalIonizerCallbackInterfaceId = 36;

        /// <summary>
        /// The version of this interface.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte InternalIonizerCallbackInterfaceVersion = 0;

        /// <summary>
        /// The procedure id of OnStatusUpdate function defined in the IDL file.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStatusUpdateProcedureIndex = 0;

        /// <summary>
        /// Whether the object has been disposed.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// This constructor is used directly by proxy objects and with the default dispatcher.
        /// </summary>
        /// <param name="targetNodeId">The 8-bit node id of the node the stub is being access through.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerCallbackProxy(byte targetNodeId) : base(targetNodeId, InternalIonizerCallbackInterfaceId, InternalIonizerCallbackInterfaceVersion)
        {
        }

        /// <summary>
        /// This constructor is used directly by proxy objects and with the default dispatcher.
        /// </summary>
        /// <param name="dispatcher">Override for the default dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        /// <summary>
        /// This constructor is used directly by proxy objects and with the default dispatcher.
        /// </summary>
        /// <param name="targetNodeId">The 8-bit node id of the node the stub is being access through.</param>
        /// <param name="dispatcher">Override for the default dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public InternalIonizerCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, InternalIonizerCallbackInterfaceId, InternalIonizerCallbackInterfaceVersion, dispatcher)
        {
        }

        /// <summary>
        /// The generated table of response handlers in this proxy.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions =>
            new ResponseHandlerDefinition[]
                {
                };

        /// <summary>
        /// OnStatusUpdate description defined in the IDL file.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStatusUpdate(InternalIonizerStatus status)
        {
            var rpcMessage = CreateOneWayRequest(OnStatusUpdateProcedureIndex, InternalIonizerCallbackMtu);
            var serializerWriter = new SerializerWriter(rpcMessage.Arguments);
            serializerWriter.Write(status);
            SendOneWayRequest(rpcMessage);
        }

        /// <summary>
        /// This method is generated for every interface. It instantiates an exception that corresponds
        /// to the provided identifier.
        /// </summary>
        /// <param name="exceptionId">The IDL defined id of the exception or error code that was produced.</param>
        /// <returns>The exception corresponding to the ID.</returns>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        /// <summary>
        /// Disposes this proxy object.
        /// </summary>
        /// <param name="disposing">True if we are disposing.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
