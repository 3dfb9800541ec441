/*
 * Receives SOAP requests, finds the registered service method for each one, and runs it through a
 * small pool of single-threaded handlers, replying with either the serialized result or a SOAP
 * fault. Before Start, callers register service interfaces with AddServiceInterface and fault
 * detail types with AddKnownFaultContractType; both are refused once the dispatcher is started.
 * HandleRequest decodes the request on the caller's thread and replies at once with a fault if
 * decoding fails. Otherwise it queues the call on the handler bound to that interface, which runs
 * the method on its ISyncWorker under ServerTimeout and sends the reply. Failures anywhere become
 * fault replies through CreateFaultReply, and unexpected exceptions are also raised through
 * OnUnhandledException.
 */
namespace PRIRONOR.Spectra.WebService
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.ServiceModel.Channels;
    using System.Xml.Serialization;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.WebService.Instrument.Contracts;
    using PRIRONOR.Spectra.WebService.TwoWayChannel;

    public class MultithreadedWebServiceDispatcher : IWebServiceDispatcher, IDisposable
    {
        /// <summary>
        /// Shared by all instances; the static constructor sets it together with the cached debug
        /// flag.
        /// </summary>
        private static readonly ILog Log;
        /// <summary>
        /// Read once when the type is initialized, so later changes to the logger level do not turn
        /// the received-message debug dump on or off.
        /// </summary>
        private static readonly bool IsDebugLoggingEnabled;

        /// <summary>
        /// One worker per handler index. Every operation of an interface is bound to the worker
        /// chosen by handlerId, so requests for that interface are queued one after another on that
        /// worker's thread.
        /// </summary>
        private readonly IList<SingleThreadedWorker> _handlers;

        /// <summary>
        /// Lookup table from the received body element name and XML namespace to the method,
        /// implementation, workers and serializers for that operation.
        /// </summary>
        private readonly WebServiceProcedures _procedures = new WebServiceProcedures();

        /// <summary>Known fault contract types.</summary>
        private readonly List<WebServiceAnyTypeSerializer.XmlTypeDescription> _faultContractTypes;

        /// <summary>Serializer used to encode the fault reply that contains information about a service-side exception.</summary>
        private WebServiceAnyTypeSerializer _faultReplySerializer;
        /// <summary>
        /// Makes repeated Dispose calls, including the one from the finalizer, do nothing after the
        /// first.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Backing field for the public OnUnhandledException event. It is raised for decoding
        /// failures and application exceptions that are neither FaultException nor
        /// SpectraException.
        /// </summary>
        event EventHandler<UnhandledExceptionEventArgs> OnUnhandledExceptionEvent;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static MultithreadedWebServiceDispatcher()
        {
            Log = LogManager.GetLogger(typeof(WebServiceDispatcher));
            IsDebugLoggingEnabled = Log.IsDebugEnabled;
        }

        public MultithreadedWebServiceDispatcher(int numberOfHandlers)
        {
            // Only 1 to 5 handlers are allowed; 0 or 6 throws before any worker is created.
            if (numberOfHandlers < 1 || numberOfHandlers > 5)
            {
                throw new ArgumentOutOfRangeException("numberOfHandlers", "The range for the number of handlers is between 1 and 5.");
            }

            _handlers = new List<SingleThreadedWorker>(numberOfHandlers);

            // With numberOfHandlers = 3 this creates workers named "Web Service Handler0", "Web
            // Service Handler1" and "Web Service Handler2", so valid handlerId values are 0 to 2.
            for (var i = 0; i < numberOfHandlers; i++)
            {
                _handlers.Add(new SingleThreadedWorker("Web Service Handler" + i));
            }

            // Default value passed to DoSyncTask as the timeout for each application call; it can
            // be changed through the property.
            ServerTimeout = 50000;

            // The fault serializer always knows int in the default namespace.
            // SpectraInstrumentFault is then added through the normal validation path, so it must
            // carry a proper XmlTypeAttribute namespace like any other fault type.
            _faultContractTypes = new List<WebServiceAnyTypeSerializer.XmlTypeDescription>
            {
                new WebServiceAnyTypeSerializer.XmlTypeDescription { SerializableType = typeof(int), XmlNamespace = Namespaces.DefaultNamespaceV1 }
            };
            AddKnownFaultContractType(typeof(SpectraInstrumentFault));
        }

        public bool IncludeExceptionDetailInFaults { get; set; }

        public int ServerTimeout { get; set; }

        public event EventHandler<UnhandledExceptionEventArgs> OnUnhandledException
        {
            add { this.OnUnhandledExceptionEvent += value; }
            remove { this.OnUnhandledExceptionEvent -= value; }
        }

        public void Start()
        {
            // Start is idempotent; a second call does not start the workers again.
            if (IsStarted)
            {
                return;
            }

            // The flag is set before the workers start, so registration calls are already refused
            // while the loop runs.
            IsStarted = true;

            foreach (var handler in _handlers)
            {
                handler.Start();
            }
        }

        public void Stop()
        {
            // Stop is idempotent. Clearing the flag makes HandleRequest return null for new
            // requests and lets InvokeApplicationMethod drop null results without replying.
            if (!IsStarted)
            {
                return;
            }

            IsStarted = false;

            foreach (var handler in _handlers)
            {
                handler.Stop();
            }
        }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// Binds the whole interface to the first handler, index 0, which always exists.
        /// </summary>
        public void AddServiceInterface(Type serviceInterface, Object implementation, ISyncWorker worker)
        {
            AddServiceInterface(serviceInterface, implementation, worker, 0);
        }

        public void AddServiceInterface(Type serviceInterface, Object implementation, ISyncWorker worker, Int32 handlerId)
        {
            // Registration is allowed only while stopped, because the procedure table is read by
            // requests being handled.
            if (IsStarted)
            {
                throw new InvalidOperationException("cannot add interface on started dispacher.");
            }
            if (serviceInterface == null)
            {
                throw new ArgumentNullException("serviceInterface");
            }
            if (implementation == null)
            {
                throw new ArgumentNullException("implementation");
            }
            if (worker == null)
            {
                throw new ArgumentNullException("worker");
            }

            #region don't move region
            // Move this region to a non-critical section of start-up if an impact on performance is seen.

            int maximumHandlerId = _handlers.Count - 1;
            if (handlerId < 0 || handlerId > maximumHandlerId)
            {
                throw new ArgumentOutOfRangeException("handlerId");
            }

            // GetMethods on an interface returns only the methods it declares itself, so inherited
            // operations have to be collected from base interfaces separately.
            var methodInfos = new List<MethodInfo>(serviceInterface.GetMethods());
            if (serviceInterface.IsInterface)
            {
                // Only base interfaces that are service contracts themselves add operations.
                foreach (var baseInterface in serviceInterface.GetInterfaces())
                {
                    if (baseInterface.IsDefined(typeof(ServiceContractAttribute), false))
                    {
                        methodInfos.AddRange(baseInterface.GetMethods());
                    }
                }
            }
            // An interface with no methods, and no base service contracts that have methods, is
            // rejected.
            if (methodInfos.Count == 0)
            {
                throw new ArgumentException("no methods in interface", "serviceInterface");
            }

            var wsNamespace = string.Empty;
            Type declaringType = null;
            // The namespace is looked up again each time the declaring type changes. For example,
            // methods of IFoo followed by methods of its base contract IBar are registered under
            // IFoo's namespace and then under IBar's, and each lookup also checks that the
            // implementation implements that type.
            foreach (var mi in methodInfos)
            {
                if (declaringType != mi.DeclaringType)
                {
                    declaringType = mi.DeclaringType;
                    wsNamespace = GetWsNamespace(declaringType, implementation);
                }
                // Every operation of this interface goes to the same handler worker and the same
                // ISyncWorker given by the caller.
                _procedures.AddServiceMethod(mi, wsNamespace, implementation, worker, _handlers[handlerId]);
            }
            #endregion
        }

        /// <summary>
        /// Returns the namespace of the ServiceContractAttribute on declaringType. It throws if the
        /// implementation does not implement declaringType, if the attribute is missing, or if its
        /// namespace is empty or the default placeholder namespace. A unique namespace is required
        /// because requests are matched by element name together with namespace.
        /// </summary>
        private static string GetWsNamespace(Type declaringType, object implementation)
        {
            if (!declaringType.IsInstanceOfType(implementation))
            {
                throw new ArgumentException("interface " + declaringType.Name + " is not implemented", "implementation");
            }
            var serviceContractAttributes = declaringType.GetCustomAttributes(typeof(ServiceContractAttribute), false);
            if (serviceContractAttributes.Length > 0)
            {
                var serviceContractAttribute = (ServiceContractAttribute)serviceContractAttributes[0];
                if (String.IsNullOrEmpty(serviceContractAttribute.Namespace) || serviceContractAttribute.Namespace == "http://tempuri.org")
                {
                    throw new ArgumentException("unique ServiceContractAttribute.Namespace needed on interface", "declaringType");
                }
                return serviceContractAttribute.Namespace;
            }
            throw new ArgumentException("ServiceContractAttribute needed on interface", "declaringType");
        }

        /// <summary>
        /// Registers a new fault contract type.
        /// </summary>
        /// <param name="faultContractType">Type of the fault contract.</param>
        /// <exception cref="ArgumentNullException">If faultContractType is null.</exception>
        /// <exception cref="ArgumentException">If faultContractType is already registered.</exception>
        public void AddKnownFaultContractType(Type faultContractType)
        {
            #region don't move region.
            // Move this region to a non-critical section of start-up if an impact on performance is seen.

            if (IsStarted)
            {
                throw new InvalidOperationException("cannot add known fault contract type on started dispacher.");
            }
            if (faultContractType == null)
            {
                throw new ArgumentNullException("faultContractType");
            }
            // Each type may be registered only once; that includes int and SpectraInstrumentFault,
            // which the constructor adds.
            if (_faultContractTypes.FindIndex(c => c.SerializableType == faultContractType) >= 0)
            {
                throw new ArgumentException("cannot add duplicate type", "faultContractType");
            }
            // Inherited XmlTypeAttribute values are accepted here (inherit is true), and only the
            // first attribute found is used.
            var xmlTypeAttributes = faultContractType.GetCustomAttributes(typeof(XmlTypeAttribute), true);
            if (xmlTypeAttributes.Length == 0)
            {
                throw new ArgumentException("XmlTypeAttribute needed on type", "faultContractType");
            }
            var xmlTypeAttribute = (XmlTypeAttribute)xmlTypeAttributes[0];
            // The namespace must be set and must not be the default placeholder, so that fault
            // details from different types can be told apart in the reply.
            if (String.IsNullOrEmpty(xmlTypeAttribute.Namespace) || xmlTypeAttribute.Namespace == "http://tempuri.org")
            {
                throw new ArgumentException("unique XmlTypeAttribute.Namespace needed on type", "faultContractType");
            }
            _faultContractTypes.Add(
                new WebServiceAnyTypeSerializer.XmlTypeDescription { SerializableType = faultContractType, XmlNamespace = xmlTypeAttribute.Namespace });
            #endregion
        }

        /// <summary>
        /// Parses the received message, handed the request to a corresponding service implementation and
        /// encodes the response data.
        /// </summary>
        /// <param name="channel">Channel used to get HttpServerRequest.</param>
        /// <param name="requestContext">Request context used support LateXandR requests.</param>
        /// <returns>The parsed request.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "forwarded to exception handler")]
        public WebServiceRequest HandleRequest(WebServiceChannel channel, Noemax.WCFX.Channels.RequestContext requestContext)
        {
            // When stopped, no reply is sent and the caller gets null instead of a request object.
            if (!IsStarted)
                return null;

            var webServiceRequest = new WebServiceRequest(channel, requestContext);
            FaultException fault = null;
            ProcedureInfo procedureInfo = null;
            object requestDto = null;

            // An empty message has no body element to identify the operation, so it gets a Client
            // fault straight away without a table lookup.
            if (requestContext.RequestMessage.IsEmpty)
            {
                fault = new FaultException("ERROR while decoding request '{0}' on channel '{1}'.\r\nSoap message = {2}",
                    webServiceRequest.ReceivedTypeName, webServiceRequest.Channel.Name, requestContext.RequestMessage.ToString())
                {
                    Code = SoapFaultCode.Client
                };
                Log.Error("#> " + fault);
            }
            else
            {
                try
                {
                    using (var bodyReader = requestContext.RequestMessage.GetReaderAtBodyContents())
                    {
                        // The body's root element name and namespace are the key used to find the
                        // registered operation.
                        webServiceRequest.ReceivedTypeName = bodyReader.LocalName;
                        webServiceRequest.ReceivedXmlNamespace = bodyReader.NamespaceURI;

                        procedureInfo = _procedures.FindByRequestType(webServiceRequest.ReceivedTypeName, webServiceRequest.ReceivedXmlNamespace);
                        // The response serializer is attached before deserializing, so the request
                        // can later serialize a reply of the procedure's response type.
                        webServiceRequest.SetResponseSerializer(procedureInfo.ResponseSerializer, procedureInfo.ResponseType);

                        // The deserializer reads the rest of the body from the same reader that
                        // supplied the root element name.
                        requestDto = procedureInfo.RequestDeserializer.Deserialize(bodyReader);

                        if (IsDebugLoggingEnabled)
                        {
                            // The full message is dumped only when debug logging was enabled at
                            // type initialization.
                            Log.Debug("-> " + webServiceRequest.Channel.Name + ": Received message:\r\n" + requestContext.RequestMessage.ToString());
                        }
                    }
                }
                catch (System.Collections.Generic.KeyNotFoundException ex)
                {
                    // A KeyNotFoundException here is taken to mean that no operation is registered
                    // for this element name and namespace. It is reported as a Client fault with
                    // the NoInterfaceForRequest detail.
                    fault = new FaultException<SpectraInstrumentFault>(
                        SpectraInstrumentFault.NoInterfaceForRequest,
                        "No interface for request '{0}', namespace '{1}' on channel '{2}'",
                        webServiceRequest.ReceivedTypeName,
                        webServiceRequest.ReceivedXmlNamespace,
                        webServiceRequest.Channel.Name)
                    {
                        Code = SoapFaultCode.Client
                    };
                    Log.Error("#> " + fault, ex);
                }
                // The body has been read here, after which Mono's Message.ToString() throws: these faults carry no Soap message.
                catch (SpectraException ex)
                {
                    fault = new FaultException("ERROR while decoding request '{0}' on channel '{1}'. {2}",
                        webServiceRequest.ReceivedTypeName,
                        webServiceRequest.Channel.Name,
                        ex.GetFullMessage())
                    {
                        Code = SoapFaultCode.Client
                    };
                    Log.Error("#> " + fault);
                }
                catch (Exception ex)
                {
                    // Any other decoding error is a Client fault as well, and it is also raised to
                    // OnUnhandledException subscribers.
                    fault = new FaultException("ERROR while decoding request '{0}' on channel '{1}'. {2}",
                        webServiceRequest.ReceivedTypeName,
                        webServiceRequest.Channel.Name,
                        ex.GetFullMessage())
                    {
                        Code = SoapFaultCode.Client
                    };
                    Log.Error("#> " + fault);
                    // Copying the delegate to a local first means a subscriber removed on another
                    // thread between the null check and the call cannot cause a
                    // NullReferenceException.
                    EventHandler<UnhandledExceptionEventArgs> handler = OnUnhandledExceptionEvent;
                    if (handler != null)
                    {
                        handler(this, new UnhandledExceptionEventArgs(ex));
                    }
                }
            }

            // The message has been read and is not needed anymore
            requestContext.RequestMessage.Close();

            // Fault replies are sent synchronously on the calling thread. A good request is only
            // queued, so this method returns before the application method runs.
            if (fault != null)
            {
                var replyMsg = CreateFaultReply(webServiceRequest, fault);
                // Send a SOAP fault reply to the application
                webServiceRequest.SendReply(replyMsg);
            }
            else
            {
                DispatchRequestToHandler(webServiceRequest, requestDto, procedureInfo);
            }

            // The returned request is the same object that is, or will be, used to send the reply.
            return webServiceRequest;
        }

        private void DispatchRequestToHandler(WebServiceRequest webServiceRequest, object requestDto, ProcedureInfo procedureInfo)
        {
            // DoTask queues the work on the handler's thread. There it blocks on the ISyncWorker
            // call, so a slow method delays later requests bound to the same handler.
            procedureInfo.Handler.DoTask(() =>
            {
                var responseMsg = InvokeApplicationMethod(webServiceRequest, requestDto, procedureInfo);
                // The response message could be null if the method invovation timed out or 
                // if the dispatcher has stopped because LateXandR requests. 
                if (responseMsg == null)
                {
                    // Nothing is sent in this case, so no reply goes out for this request from
                    // here.
                    return;
                }

                // Send a SOAP reply to the application
                webServiceRequest.SendReply(responseMsg);
            });
        }

        /// <summary>
        ///   Invokes the application procedure corresponding to a request on its worker and
        ///   returns the reply message, or a fault reply if the procedure failed or timed out.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#"), SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "rethrown on client side")]
        private Message InvokeApplicationMethod(WebServiceRequest request, object requestDto, ProcedureInfo procedure)
        {
            FaultException fault;
            object responseDto;
            var channel = request.Channel;
            try
            {
                responseDto = procedure.Worker.DoSyncTask(
                                                    () =>
                                                        {
                                                            // Set inside the lambda, on the worker thread, so
                                                            // that application code running there can read the
                                                            // current request from WebServiceRequest.Current.
                                                            WebServiceRequest.Current = request;
                                                            return procedure.Method.Invoke(procedure.ServiceImplementation, new[] { requestDto });
                                                        },
                                                    ServerTimeout);
                // A null result only means no reply when the dispatcher has been stopped. While it
                // is running, a null result still goes to CreateReply.
                if (responseDto == null && IsStarted == false)
                {
                    // When the timeout is rely short and a LateXandR reply has arrived,
                    // it is possible that all other timeouts from the previos lateXandR requests
                    // haven't been invoked yet let them fire, because they will send a 
                    // lateXandR reply and free the request.
                    return null;
                }
                return CreateReply(request, responseDto);
            }
            catch (SpectraTimeoutException ex)
            {
                // A timeout becomes a fault with the default code, and the exception is logged.
                fault = new FaultException(
                    "ERROR: timeout while executing request '{0}' on channel '{1}'.", 
                    request.ReceivedTypeName, request.Channel.Name);
                Log.Error("<# " + fault, ex);
            }
            catch (Exception ex)
            {
                // MethodInfo.Invoke wraps exceptions thrown by the method in
                // TargetInvocationException, so the inner exception is unwrapped before it is
                // classified.
                var innerEx = ex as TargetInvocationException;
                if (innerEx != null && innerEx.InnerException != null)
                {
                    ex = innerEx.InnerException;
                }
                var facutlExpt = ex as FaultException;
                if (facutlExpt != null)
                {
                    // A FaultException thrown by the application is passed through unchanged,
                    // keeping its code and detail, and is logged only at Info level.
                    fault = facutlExpt;
                    Log.Info("<# " + fault);
                }
                else if (ex is SpectraException)
                {
                    // Uses the invariant culture so the log text and the fault string do not
                    // depend on the server's locale.
                    var message = String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "ERROR: service application failed while handling request '{0}' on channel '{1}'. {2}", 
                        request.ReceivedTypeName, channel.Name, ex.GetFullMessage());
                    Log.Error("<# " + message);
                    fault = new FaultException(message);
                }
                else
                {
                    // Unexpected exceptions expose only their Message in the fault and are also
                    // raised to OnUnhandledException subscribers.
                    Log.Error("<# " + ex.Message);
                    fault = new FaultException(ex.Message);
                    EventHandler<UnhandledExceptionEventArgs> handler = OnUnhandledExceptionEvent;
                    if (handler != null)
                    {
                        handler(this, new UnhandledExceptionEventArgs(ex));
                    }
                }
            }
            return CreateFaultReply(request, fault);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "rethrown on client side")]
        private Message CreateReply(WebServiceRequest request, object replyDto)
        {
            // A reply DTO that cannot be serialized is turned into a fault reply, so the client
            // still receives an answer.
            try
            {
                return request.CreateSerializableReply(replyDto);
            }
            catch (Exception ex)
            {
                var fault = new FaultException("ERROR while creating reply for '{0}' on channel '{1}'.", request.ReceivedTypeName, request.Channel.Name);
                Log.Error("<# "+fault, ex);
                return CreateFaultReply(request, fault);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "rethrown on client side")]
        private Message CreateFaultReply(WebServiceRequest request, FaultException fault)
        {
            var channel = request.Channel;
            Message faultMessage = null;
            try
            {
                // Marked before the body is built, so the request is flagged as a fault reply even
                // if serialization below fails.
                request.IsFaultReply = true;
                // For a Client fault on a request named Ping, faultcode becomes "s:Client" and
                // faultactor becomes the local IPv4 address, then the default namespace, then
                // "Ping", joined by slashes.
                var faultBody = new Fault
                {
                    faultcode = "s:" + fault.Code.ToString(),
                    faultactor = Internet.LocalIpV4Address + "/" + Namespaces.DefaultNamespaceV1 + "/" + request.ReceivedTypeName,
                    faultstring = fault.ToString()
                };
                var details = fault.GetDetail();
                // A detail element is written only when the fault carries a detail object.
                if (details != null)
                {
                    faultBody.detail = new SoapFaultDetail { Item = details };
                }

                // Created once, on the first fault reply, from the fault contract types registered
                // at that moment. It lets any registered detail type be written inside the fault
                // body.
                if (_faultReplySerializer == null)
                {
                    _faultReplySerializer = new WebServiceAnyTypeSerializer(typeof(Fault), _faultContractTypes, Namespaces.SoapEnvelopeNamespace);
                }
                faultMessage = Message.CreateMessage(channel.SoapMessageVersion, null, faultBody, _faultReplySerializer);
            }
            catch (Exception ex)
            {
                // If serialization fails the error is logged and null is returned instead of
                // throwing.
                Log.Error("ERROR: cannot serialize fault response", ex);
            }
            return faultMessage;
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer does not need to run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Stop runs on both the Dispose and the finalizer paths; the workers themselves are
            // disposed only when disposing is true.
            Stop();
            if (disposing)
            {
                foreach (var handler in _handlers)
                {
                    handler.Dispose();
                }
            }
            _disposed = true;
        }

        ~MultithreadedWebServiceDispatcher()
        {
            Dispose(false);
        }

        #region Unit Test support

        /// <summary>
        /// Simulates the receive of a request (esp. the WebServiceRequest.Current property) for boundary tests on the current thread.
        /// </summary>
        public static void SimulateRequestOnCurrentThreadForUnitTests()
        {
            // Builds a Soap11 channel and a Ping request, wraps them in a test request context,
            // and sets WebServiceRequest.Current on the calling thread. Code that reads the
            // current request can then run in tests without a dispatcher or a worker.
            var webServiceChannel = new WebServiceChannel("DummyChannelForUnitTest", System.ServiceModel.Channels.MessageVersion.Soap11, null, false);
            var contractDto = new Ping();
            var serializer = new WebServiceAnyTypeSerializer(contractDto.GetType(), Namespaces.DefaultNamespaceV1);
            var requestMessage = Message.CreateMessage(System.ServiceModel.Channels.MessageVersion.Soap11, null, contractDto, serializer);
            var requestContext = TwoWayRequestContext.CreateTestContext(requestMessage);
            var request = new WebServiceRequest(webServiceChannel, requestContext);
            WebServiceRequest.Current = request;
        }

        #endregion
    }
}
