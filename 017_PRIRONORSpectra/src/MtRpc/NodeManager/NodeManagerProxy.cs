using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.Spectra.MtRpc.NodeManager
{
    public class NodeManagerProxy : ProxyBase, INodeManagerProxy
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int NodeManagerMtu = 53;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short NodeManagerInterfaceId = 3;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte NodeManagerInterfaceVersion = 0;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ResultWaitHandle<ushort[]> _getNodeEntriesWaitHandle;
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int GetNodeEntriesProcedureIndex = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private readonly ByteSequence _getNodeEntriesSequence = new ByteSequence(0, 15);

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public NodeManagerProxy(byte targetNodeId) : base(targetNodeId, NodeManagerInterfaceId, NodeManagerInterfaceVersion)
        {
            _getNodeEntriesWaitHandle = new ResultWaitHandle<ushort[]>(_getNodeEntriesSequence.GetAndIncrement());
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public NodeManagerProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public NodeManagerProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, NodeManagerInterfaceId, NodeManagerInterfaceVersion, dispatcher)
        {
            _getNodeEntriesWaitHandle = new ResultWaitHandle<ushort[]>(_getNodeEntriesSequence.GetAndIncrement());
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new[]
                    {
                        new ResponseHandlerDefinition(GetNodeEntriesProcedureIndex, new ResponseHandler(GetNodeEntriesResponseHandler))
                    };
            }
        }

        // Synchronous method implementations
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort[] GetNodeEntries()
        {
            return GetNodeEntries(null);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public ushort[] GetNodeEntries(int? millisecondsTimeout)
        {
            IRpcMessage frame = CreateTwoWayRequest(GetNodeEntriesProcedureIndex, NodeManagerMtu);
            lock (_getNodeEntriesSequence)
            {
                byte sequence = _getNodeEntriesSequence.GetAndIncrement();
                _getNodeEntriesWaitHandle.Reset(sequence);
                SendTwoWayRequest(sequence, frame);
                return SyncWait(_getNodeEntriesWaitHandle, millisecondsTimeout ?? DefaultTimeout);
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void GetNodeEntriesResponseHandler(IRpcMessage message)
        {
            try
            {
                var reader = new SerializerReader(message.Arguments);
                if (message.MessageType == RpcMessageType.Exception)
                {
                    _getNodeEntriesWaitHandle.SetException(message.SequenceNumber, CreateException(reader.ReadInt16()));
                    return;
                }
                ushort[] result = reader.ReadArrayUInt16();
                _getNodeEntriesWaitHandle.SetResult(message.SequenceNumber, result);
            }
            catch (Exception e)
            {
                _getNodeEntriesWaitHandle.SetException(message.SequenceNumber, CreateDeserializationError(e, message));
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            switch (exceptionId)
            {
                case NodeManagerNotSupportedException.Id:
                    return new NodeManagerNotSupportedException();
                case NodeManagerNoEntryException.Id:
                    return new NodeManagerNoEntryException();
                default:
                    return CreateFrameworkException(exceptionId);
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _getNodeEntriesWaitHandle.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
