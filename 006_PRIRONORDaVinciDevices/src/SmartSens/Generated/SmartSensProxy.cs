using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;

using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.SmartSens.Generated
{
    /// <summary>
    ///  Proxy implementation for the <see cref="ISmartSensServer"/> RPC interface.
    /// </summary>
    /// <remarks>
    ///  Please do not modify this file as it will be overwritten when you run the code/RPC generator.
    ///  MTU: 11 bytes
    /// </remarks>
    public class SmartSensProxy : ProxyBase, ISmartSensProxy
    {
        /// <summary>
        /// MTU for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int SmartSensMtu = 11;

        /// <summary>
        /// Interface ID for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short SmartSensInterfaceId = 83;

        /// <summary>
        /// Interface Version for this interface
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte SmartSensInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int DummyProcedureIndex = 0;
        
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensProxy"/> class for unicast communication, when the dispatcher is set in the service container.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SmartSensProxy(byte targetNodeId) :
            base(targetNodeId, SmartSensInterfaceId, SmartSensInterfaceVersion)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensProxy"/> class for broadcast or multicast communication, when the dispatcher is set in the service container.
        /// </summary>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SmartSensProxy(IRpcDispatcher dispatcher) : this
            (0, dispatcher) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensProxy"/> class for unicast communication.
        /// </summary>
        /// <param name="targetNodeId">The target node id.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public SmartSensProxy(byte targetNodeId, IRpcDispatcher dispatcher) :
            base(targetNodeId, SmartSensInterfaceId, SmartSensInterfaceVersion, dispatcher)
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
        /// Creates an RPC call to the server and does not wait for a return value.
        /// </summary>
        /// <exception cref="RpcCommunicationException">Some communication issue occurred during the call.</exception>
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]    
        public void Dummy()
        {
            var request = CreateOneWayRequest(DummyProcedureIndex, SmartSensMtu);
    
            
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
