#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
{
    using System;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    public class McpCallbackProxy : ProxyBase, IMcpCallbackProxy
    {
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int McpCallbackMtu = 14;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short McpCallbackInterfaceId = 88;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte McpCallbackInterfaceVersion = 0;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDeviceStatusUpdateProcedureIndex = 0;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMoveToContainerResultProcedureIndex = 1;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public McpCallbackProxy(byte targetNodeId) : 
                base(targetNodeId, McpCallbackInterfaceId, McpCallbackInterfaceVersion)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public McpCallbackProxy(IRpcDispatcher dispatcher) : 
                this(0, dispatcher)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public McpCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, McpCallbackInterfaceId, McpCallbackInterfaceVersion, dispatcher)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {};
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDeviceStatusUpdate(DeviceStatus deviceStatus)
        {
            var requestMessage = CreateOneWayRequest(OnDeviceStatusUpdateProcedureIndex, McpCallbackMtu);
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(deviceStatus);
            this.SendOneWayRequest(requestMessage);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMoveToContainerResult(MoveToContainerResult moveToContainerResult)
        {
            var requestMessage = CreateOneWayRequest(OnMoveToContainerResultProcedureIndex, McpCallbackMtu);
            var writer = new SerializerWriter(requestMessage.Arguments);
            writer.Write(moveToContainerResult);
            this.SendOneWayRequest(requestMessage);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }
        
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
