using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DeviceLog
{
    public class DeviceLogCallbackProxy : ProxyBase, IDeviceLogCallbackProxy
    {
        #region constants
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int32 DeviceLogCallbackMtu = 122;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 DeviceLogCallbackInterfaceId = 44;
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Byte DeviceLogCallbackInterfaceVersion = 0;
        #endregion

        #region private constants
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const Int32 OnDeviceLogProcedureIndex = 0;
        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Boolean _disposed;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogCallbackProxy(Byte targetNodeId) : base(targetNodeId, DeviceLogCallbackInterfaceId, DeviceLogCallbackInterfaceVersion)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DeviceLogCallbackProxy(Byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, DeviceLogCallbackInterfaceId, DeviceLogCallbackInterfaceVersion, dispatcher)
        {
        }

        #region IDeviceLogCallbackProxy
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[]
                {
                };
            }
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDeviceLog(DeviceLogInfo logInfo)
        {
            IRpcMessage message = base.CreateOneWayRequest(0, DeviceLogCallbackMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write((ICustomSerializable)logInfo);
            
            base.SendOneWayRequest(message);
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        #endregion

        #region MtRpc ProxyBase
        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
    

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DeviceLogCallbackStub : StubBase<IDeviceLogCallbackServer>, IDeviceLogCallbackStub
    {
        #region constants
        public const Int32 DeviceLogCallbackMtu = 122;
        public const Int16 DeviceLogCallbackInterfaceId = 44;
        public const Byte DeviceLogCallbackInterfaceVersion = 0;
        #endregion
        
        private const Byte OnDeviceLogProcedureIndex = 0;

        public DeviceLogCallbackStub (IDeviceLogCallbackServer target) : base(DeviceLogCallbackInterfaceId, DeviceLogCallbackInterfaceVersion, target)
        {
        }
        
        public DeviceLogCallbackStub (IDeviceLogCallbackServer target, IRpcDispatcher dispatcher) : base(DeviceLogCallbackInterfaceId, DeviceLogCallbackInterfaceVersion, target, dispatcher)
        {
        }

        public DeviceLogCallbackStub () : base (DeviceLogCallbackInterfaceId, DeviceLogCallbackInterfaceVersion)
        {
        }

        public sealed override IEnumerable<RequestHandlerDefinition<IDeviceLogCallbackServer>> RequestHandlerDefinitions 
        {
            get
            {
                return new RequestHandlerDefinition<IDeviceLogCallbackServer>[]
                {
                    new RequestHandlerDefinition<IDeviceLogCallbackServer>(OnDeviceLogProcedureIndex, false, DeviceLogCallbackMtu, OnDeviceLog),
                };
            }
        }

        #region IDeviceLog
        private void OnDeviceLog(IDeviceLogCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DeviceLogInfo logInfo = reader.Read<DeviceLogInfo>();
            target.OnDeviceLog(header, logInfo);
        }

        #endregion
    }
}
