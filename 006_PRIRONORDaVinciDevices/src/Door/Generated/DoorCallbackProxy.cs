using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    /// <summary>
    ///  Proxy implementation for the <see cref="IDoorCallbackServer"/> RPC interface.
    /// </summary>
    /// <remarks>
    ///  Please do not modify this file as it will be overwritten when you run the code/RPC generator.
    ///  MTU: 19 bytes
    /// </remarks>
    public class DoorCallbackProxy : ProxyBase, IDoorCallbackProxy
    {
        /// <summary>
        /// MTU for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int DoorCallbackMtu = 19;

        /// <summary>
        /// Interface ID for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short DoorCallbackInterfaceId = 14;

        /// <summary>
        /// Interface Version for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte DoorCallbackInterfaceVersion = 0;
 
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDoorStatusUpdateProcedureIndex = 0;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCallbackProxy"/> class for unicast communication, when the dispatcher is set in the service container.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorCallbackProxy(byte targetNodeId) :
            base(targetNodeId, DoorCallbackInterfaceId, DoorCallbackInterfaceVersion)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCallbackProxy"/> class for broadcast or multicast communication, when the dispatcher is set in the service container.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorCallbackProxy(IRpcDispatcher dispatcher) : this
            (0, dispatcher) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCallbackProxy"/> class for unicast communication.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DoorCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) :
            base(targetNodeId, DoorCallbackInterfaceId, DoorCallbackInterfaceVersion, dispatcher)
        {
        }
    
        /// <summary>
        /// Gets the response handlers.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get 
            {
                return new ResponseHandlerDefinition[] { }; 
            }
        }

        /// <summary>
        /// Creates an RPC call to the server and does not waits for a return value.
        /// </summary>
        /// <exception cref="RpcCommunicationException">Some communication issue occurred during the call.</exception>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDoorStatusUpdate(Identifier identifier, Status status, bool isPushPullTriggered)
        {
            var request = CreateOneWayRequest(OnDoorStatusUpdateProcedureIndex, DoorCallbackMtu);
            var writer = new SerializerWriter(request.Arguments);
            
            writer.Write(identifier);
            writer.Write(status);
            writer.Write(isPushPullTriggered);
            
            SendOneWayRequest(request);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId) 
        {
            return CreateFrameworkException(exceptionId);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"> <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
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
