/*
 * Routes RPC messages between one channel and the registered server stubs and client proxies.
 * Registering a stub turns each of its procedures into a request handler bound to a server object,
 * keyed by packed interface id, version and procedure index. Registering a proxy adds its response
 * handlers under the same key plus the target node id. AssignChannel subscribes MessageReceived,
 * which picks a table by message type: request handlers run on workers and send back a response or
 * exception message, while responses go to the proxy's handler. One lock guards every table, and a
 * channel must be assigned before Send is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc.Commands;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.Spectra.MineZo
{
    /// <summary>
    /// Every message passes through MessageReceived, which holds _locker while it looks up a
    /// handler and invokes it.
    /// </summary>
    public sealed class RpcDispatcher : IRpcDispatcher
    {
        delegate void MessageHandler(IRpcMessage message);
        
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(RpcDispatcher));
        private static readonly LogLevelCache DebugLevelCache = new LogLevelCache(Logger, log4net.Core.Level.Debug);

        /// <summary>
        /// The chained constructor runs first and sets the worker provider and a default timeout of
        /// 5000, and only then is the channel attached.
        /// </summary>
        public RpcDispatcher(IRpcChannel rpcChannel) : this(AttributeBasedWorkerProvider.Default, defaultTimeout:5000)
        {
            if (rpcChannel == null) { throw new ArgumentNullException("rpcChannel"); }

            AssignChannel(rpcChannel);
        }

        /// <summary>
        /// Can be called again to swap channels; the handler is detached from the old channel
        /// first, so only the newest channel delivers messages here.
        /// </summary>
        public void AssignChannel(IRpcChannel rpcChannel)
        {
            if (rpcChannel == null) { throw new ArgumentNullException("rpcChannel"); }

            var oldChannel = _rpcChannel;
            if(oldChannel != null)
                oldChannel.MessageReceived -= MessageReceived;

            _rpcChannel = rpcChannel;
            Logger.Log(log4net.Core.Level.Debug, m => "new channel assigned", GetLoggingContext);
            _rpcChannel.MessageReceived += MessageReceived;
        }

        public RpcDispatcher(IRpcWorkerProvider workerProvider, int defaultTimeout)
        {
            if (workerProvider == null) { throw new ArgumentNullException("workerProvider"); }

            _workerProvider = workerProvider;
            _defaultTimeout = defaultTimeout;
        }

        private readonly object _locker = new object();

        // proxy and response handlers
        private readonly IDictionary<uint, IProxy> _proxies = new Dictionary<uint, IProxy>();
        private readonly IDictionary<uint, MessageHandler> _requestHandlers = new Dictionary<uint, MessageHandler>();
        private readonly IDictionary<uint, ResponseHandler> _responseHandlers = new Dictionary<uint, ResponseHandler>();
        private readonly IDictionary<ushort, IStub> _stubs = new Dictionary<ushort, IStub>();

        // direct channel to send messages
        private IRpcChannel _rpcChannel;
        private readonly int _defaultTimeout;
        private readonly IRpcWorkerProvider _workerProvider;
        /// <summary>
        /// Values below 0xFD are a node id already found by GetLoggingContext; the initial 254
        /// means no id has been looked up yet.
        /// </summary>
        private byte _contextId = 254;

        /// <summary>
        /// Rejects a second proxy for the same node, interface and version, then files each of its
        /// response handlers under a response procedure id.
        /// </summary>
        public void RegisterProxy(IProxy proxy)
        {
            if (proxy == null) { throw new ArgumentNullException("proxy"); }

            var key = CreateProxyKey(proxy.TargetNodeId, proxy.InterfaceId, proxy.InterfaceVersion);
            
            lock (_locker)
            {
                if (_proxies.ContainsKey(key))
                {
                    throw new ArgumentException(string.Format("Proxy registration for interface id={0}, version={1}, targetNodeId={2} already exists", proxy.InterfaceId, proxy.InterfaceVersion, proxy.TargetNodeId));
                }

                _proxies.Add(key, proxy);

                // If two definitions produce the same response id, Dictionary.Add throws after the
                // proxy and the earlier handlers are already stored.
                foreach (var handler in proxy.ResponseHandlerDefinitions)
                {
                    var responseId = CreateResponseProcedureId(proxy.TargetNodeId, proxy.InterfaceId, proxy.InterfaceVersion, handler.ProcedureIndex);
                    _responseHandlers.Add(responseId, handler.ResponseHandler);
                }
            }
        }

        /// <summary>
        /// Removes the entry only when the key maps to a proxy equal to the one given, so
        /// unregistering a different proxy with the same key leaves both tables unchanged.
        /// </summary>
        public void UnregisterProxy(IProxy proxy)
        {
            if (proxy == null) { throw new ArgumentNullException("proxy"); }

            var key = CreateProxyKey(proxy.TargetNodeId, proxy.InterfaceId, proxy.InterfaceVersion);
            
            lock (_locker)
            {
                if(((ICollection<KeyValuePair<uint, IProxy>>)_proxies).Remove(new KeyValuePair<uint, IProxy>(key, proxy)))
                {
                    foreach(var handler in proxy.ResponseHandlerDefinitions)
                    {
                        var responseId = CreateResponseProcedureId(proxy.TargetNodeId, proxy.InterfaceId, proxy.InterfaceVersion, handler.ProcedureIndex);
                        _responseHandlers.Remove(responseId);
                    }
                }
            }
        }

        /// <summary>
        /// Binds each request handler definition of the stub to serverImplementation; an already
        /// registered interface and version throws before anything is added.
        /// </summary>
        public void RegisterStub<TTarget>(IStub<TTarget> stub, TTarget serverImplementation) where TTarget : class, IServer
        {
            if (stub == null) { throw new ArgumentNullException("stub"); }
            if (serverImplementation == null) { throw new ArgumentNullException("serverImplementation"); }

            var interfaceKey = CreateStubKey(stub.InterfaceId, stub.InterfaceVersion);
            lock (_locker)
            {
                if (_stubs.ContainsKey(interfaceKey))
                {
                    throw new ArgumentException(string.Format("Stub registration for interface id={0}, version={1} already exists", stub.InterfaceId, stub.InterfaceVersion));
                }

                _stubs.Add(interfaceKey, stub);

                foreach (var requestHandler in stub.RequestHandlerDefinitions)
                {
                    var requestId = CreateRequestProcedureId(stub.InterfaceId, stub.InterfaceVersion, requestHandler.ProcedureIndex);
                    _requestHandlers.Add(requestId, CreateRequestHandler(requestHandler, serverImplementation));
                }
            }

            Logger.Log(log4net.Core.Level.Debug, m=> m("registered {0} with key {1}", stub.GetType(), (ushort)interfaceKey), GetLoggingContext);
        }

        /// <summary>
        /// Request handler ids carry the stub key in all bits above the low 8, so shifting right by
        /// 8 selects this stub's handlers: for example, id 0x123205 &gt;&gt; 8 = 0x1232, the stub
        /// key of interface 0x123 version 2.
        /// </summary>
        public void UnregisterStub(IStub stub)
        {
            if (stub == null) { throw new ArgumentNullException("stub"); }

            var interfaceKey = CreateStubKey(stub.InterfaceId, stub.InterfaceVersion);
            lock (_locker)
            {
                if (_stubs.Remove(interfaceKey))
                {
                    var reqHandlerRemoves = _requestHandlers.Keys.Where(k=> (k >> 8) == interfaceKey).ToArray();
                    foreach (var rqKey in reqHandlerRemoves)
                    {
                        _requestHandlers.Remove(rqKey);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while registrations
        /// change.
        /// </summary>
        public ICollection<IProxy> RegisteredProxies
        {
            get 
            {
                lock (_locker)
                {
                    return new List<IProxy>(_proxies.Values);
                }
            }
        }

        public ICollection<IStub> RegisteredStubs
        {
            get 
            {
                lock (_locker)
                {
                    return new List<IStub>(_stubs.Values);
                }
            }
        }

        public int DefaultTimeout { get { return _defaultTimeout; } }

        /// <summary>
        /// Throws a NullReferenceException if no channel has been assigned yet.
        /// </summary>
        public void Send(IRpcMessage message)
        {
            _rpcChannel.SendMessage(message);
        }

        /// <summary>
        /// Example: interfaceId 0x123, version 2, procedure 5 gives 0x123000 | 0x200 | 0x05 =
        /// 0x123205. Interface ids that differ only above bit 11 produce the same key, and a
        /// negative id keeps only its low 12 bits.
        /// </summary>
        public static uint CreateRequestProcedureId(short interfaceId, byte interfaceVersion, byte procedureIndex)
        {
            // is key
            //   12 bits		4 bits		8 bits
            // [interfaceId][version][procedureIndex]

            return (((uint)interfaceId & 0xFFF) << 12) | ((interfaceVersion & 0xFu) << 8) | (procedureIndex & 0xFFu);
        }

        /// <summary>
        /// The same layout as the request id with the node in the top byte; node 7 and the example
        /// above give 0x07123205. MessageReceived builds this from a response's SourceNodeId, which
        /// matches the proxy's TargetNodeId used here at registration.
        /// </summary>
        public static uint CreateResponseProcedureId(byte targetNodeId, short interfaceId, byte interfaceVersion, byte procedureIndex)
        {
            // is key
            //	 8 bits		 12 bits		4 bits		 8 bits
            // [NodeId][interfaceId][version][procedureIndex]
            
            return ((uint)(targetNodeId & 0xFF) << 24) | (((uint)interfaceId & 0xFFF) << 12) | ((interfaceVersion &0xFu) << 8) | (procedureIndex & 0xFFu);
        }

        /// <summary>
        /// Example: node 7, interface 0x123, version 2 gives 0x70000 | 0x1230 | 0x2 = 0x71232.
        /// </summary>
        public static uint CreateProxyKey(byte targetNodeId, short interfaceId, byte interfaceVersion)
        {
            // is key
            //	 8 bits		 12 bits		4 bits	
            // [NodeId][interfaceId][version]  
            return (((uint) targetNodeId & 0xFF) << 16) | (((uint) interfaceId & 0xFFF) << 4) | ((interfaceVersion & 0xFu)); 
        }

        /// <summary>
        /// Example: interface 0x123, version 2 gives 0x1232; the masked result is at most 0xFFFF,
        /// so it fits the ushort.
        /// </summary>
        public static ushort CreateStubKey(short interfaceId, byte interfaceVersion)
        {
            //	 12 bits		4 bits
            // [interfaceId][version]
            return checked((ushort)((((ushort)interfaceId & 0xFFF) << 4) | (interfaceVersion & 0xF)));
        }

        /// <summary>
        /// Finds the target method by the delegate's method name on TTarget, then the matching
        /// overload on the target's runtime type, and asks the provider for a worker for that
        /// method. The returned handler only queues the call on that worker.
        /// </summary>
        private MessageHandler CreateRequestHandler<TTarget>(RequestHandlerDefinition<TTarget> definition, TTarget target)
        {
            var targetMethodInfo = GetMethodInfo(target, typeof(TTarget).GetMethod(((Delegate)definition.RequestHandler).Method.Name));
            var worker = _workerProvider.GetWorker(targetMethodInfo);
            return message => 
                worker.DoTask(() =>
                    {
                        try
                        {
                            IRpcMessage response = null;
                            Stream responseStream = null;
                            
                            try
                            {
                                // One-way requests get no response message, so the handler
                                // receives a null response stream.
                                if (definition.IsTwoWay)
                                {
                                    response = CreateResponse(RpcMessageType.Response, definition.ResponseMtu, message);
                                    responseStream = response.Arguments;
                                }

                                // The handler reads the request from message.Arguments and, for
                                // two-way calls, writes its result into responseStream.
                                definition.RequestHandler(target, RpcRequestHeader.CreateFromMessage(message), message.Arguments, responseStream);

                                if(response != null)
                                    Send(response);
                            }
                            catch (RpcException e)
                            {
                                if (definition.IsTwoWay)
                                {
                                    Logger.Log(log4net.Core.Level.Debug, m => m("RpcException on stub {0} method {1}", message.InterfaceId, definition.ProcedureIndex), GetLoggingContext);
                                    SendException(message, e.ExceptionId);
                                }
                                else
                                {
                                    Logger.Log(log4net.Core.Level.Error, m => m("RpcException in OneWay to {0}", GetTargetMethodDescription(message.InterfaceId, message.InterfaceVersion, definition.ProcedureIndex)), GetLoggingContext, e);
                                }
                            }
                            catch (SerializationException e)
                            {
                                Logger.Log(log4net.Core.Level.Warn, m => m("SerializationException in message to {0}: {1}", GetTargetMethodDescription(message.InterfaceId, message.InterfaceVersion, definition.ProcedureIndex), message.GetMessageHexDump(false)), GetLoggingContext, e);
                                if (definition.IsTwoWay)
                                {
                                    SendException(message, 3);
                                }
                            }
                            catch (SpectraCommunicationException)
                            {
                                throw;
                            }
                            catch (Exception e)
                            {
                                Logger.Log(log4net.Core.Level.Error, m => m("{0} in message to {1}", e.GetType().Name, GetTargetMethodDescription(message.InterfaceId, message.InterfaceVersion, definition.ProcedureIndex)), GetLoggingContext, e);
                                if (definition.IsTwoWay)
                                {
                                    SendException(message, 2);
                                }
                            }
                        }
                        catch(SpectraCommunicationException e)
                        {
                            Logger.Log(log4net.Core.Level.Warn, m => m("SpectraCommunicationException while processing message for {0} ({1})", GetTargetMethodDescription(message.InterfaceId, message.InterfaceVersion, definition.ProcedureIndex), e.Message), GetLoggingContext);
                        }
                    });
        }

        /// <summary>
        /// Falls back to the numeric interface id when no stub is registered under that key.
        /// </summary>
        private string GetTargetMethodDescription(short interfaceId, byte interfaceVersion, int procedureIndex)
        {
            IStub matchingStub;
            _stubs.TryGetValue(CreateStubKey(interfaceId, interfaceVersion), out matchingStub);
            return string.Format("stub: {0} procedure: {1}", matchingStub != null ? matchingStub.GetType().Name : interfaceId.ToString(), procedureIndex);
        }

        /// <summary>
        /// Matches by name and by exact parameter types, so an overload with other parameter types
        /// on the target is not picked; throws ArgumentException if no such method is found.
        /// </summary>
        private static MethodInfo GetMethodInfo(object target, MethodInfo targetMethod)
        {
            var result = target.GetType().GetMethod(targetMethod.Name, targetMethod.GetParameters().Select(p => p.ParameterType).ToArray());
            if (result == null) { throw new ArgumentException("No method with name " + targetMethod.Name, "targetMethod"); }

            return result;
        }
        
        /// <summary>
        /// The exception message is created with an MTU of 14 and its argument stream holds only
        /// the serialized short exception id.
        /// </summary>
        private void SendException(IRpcMessage request, short exceptionId)
        {
            var exceptionMessage = CreateResponse(RpcMessageType.Exception, 14, request);
            var writer = new SerializerWriter(exceptionMessage.Arguments);
            writer.Write(exceptionId);
            Send(exceptionMessage);
        }

        /// <summary>
        /// Sends back to the request's source node and copies interface, version, procedure and
        /// sequence number, so the caller's response id and sequence match the reply.
        /// </summary>
        private static IRpcMessage CreateResponse(RpcMessageType type, int mtu, IRpcMessage request)
        {
            return new RpcMessage(type, mtu)
                   {
                       TargetNodeId = request.SourceNodeId,
                       InterfaceId = request.InterfaceId,
                       InterfaceVersion = request.InterfaceVersion,
                       ProcedureIndex = request.ProcedureIndex,
                       SequenceNumber = request.SequenceNumber
                   };
        }

        private void MessageReceived(IRpcMessage message)
        {
            lock(_locker)
            {
                MessageHandler requestHandler;
                ResponseHandler responseHandler;
                
                // Request keys leave out the node, so a stub answers requests from any node.
                var key = unchecked((uint)(CreateRequestProcedureId(message.InterfaceId, message.InterfaceVersion, message.ProcedureIndex)));

                switch (message.MessageType)
                {
                    case RpcMessageType.OneWayRequest:
                    case RpcMessageType.TwoWayRequest:
                        if (_requestHandlers.TryGetValue(key, out requestHandler))
                        {
                            requestHandler(message); // actual work
                        }
                        else
                        {
                            if(DebugLevelCache.IsActive) 
                                Logger.Log(log4net.Core.Level.Debug, m=>m("Discarding message, No {0} Handler for message: Type={1} - Id=0x{2:X4}", "Request", message.MessageType, message.InterfaceId), GetLoggingContext);

                            // A two-way caller with no matching handler gets exception id 2 back;
                            // an unmatched one-way request is dropped.
                            if(message.MessageType == RpcMessageType.TwoWayRequest)
                                SendException(message, 2);
                        }
                        break;

                    case RpcMessageType.Response:
                    case RpcMessageType.Exception:

                        // The response key includes the sender's node, so replies from different
                        // nodes to the same interface reach different proxies.
                        key = CreateResponseProcedureId(message.SourceNodeId, message.InterfaceId, message.InterfaceVersion, message.ProcedureIndex);
                        if (_responseHandlers.TryGetValue(key, out responseHandler))
                        {
                            responseHandler(message); // actual work
                        }
                        else
                        {
                            if (DebugLevelCache.IsActive)
                                Logger.Log(log4net.Core.Level.Debug, m=>m("Discarding message, No {0} Handler for message: Type={1} - Id=0x{2:X4}", "Response", message.MessageType, message.InterfaceId), GetLoggingContext);
                        }
                        break;

                    // Unknown message types throw to whatever raised MessageReceived on the
                    // channel.
                    default:
                        Logger.Log(log4net.Core.Level.Error, m=>m("unsupported message type {0}", message.MessageType), GetLoggingContext);
                        throw new InvalidOperationException("Unexpected message type: " + message.MessageType);
                }
            }
        }

        /// <summary>
        /// Walks the channel chain through InnerChannel to the first ContextAwareRpcChannelBase and
        /// caches its node id. Example: AssignedNodeId 12 is cached and later calls return "12"
        /// without walking. An id of 0xFD or more is not treated as cached, so the chain is walked
        /// again on every call.
        /// </summary>
        private string GetLoggingContext()
        {
            if (_contextId < 0xFD)
                return _contextId.ToString();

            var channel = _rpcChannel;
            while (channel != null)
            {
                var crpc = channel as ContextAwareRpcChannelBase;
                if (crpc != null)
                {
                    _contextId = crpc.AssignedNodeId;
                    return _contextId.ToString();
                }
                channel = channel.InnerChannel;
            }

            // Returned when no channel is assigned or none in the chain is context aware.
            return "n/a";
        }
    }
}
