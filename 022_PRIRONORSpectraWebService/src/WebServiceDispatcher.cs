/*
 * Routes decoded SOAP requests to service methods found by reflection and turns their results or
 * failures into SOAP replies or faults. Setup happens while stopped: AddServiceInterface registers
 * each contract method in a WebServiceProcedures map keyed by request type and contract namespace,
 * and AddKnownFaultContractType collects the types the fault serializer may write as detail. Once
 * Start sets the volatile flag, HandleRequest reads the body's root element, looks up the
 * procedure and deserializes the DTO. It then runs the method through its ISyncWorker with
 * ServerTimeout and builds the reply in CreateReply. Failures along that path become a
 * FaultException that is serialized back to the client instead of propagating, and exceptions of
 * no known kind are also raised through OnUnhandledException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using log4net;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.WebService.Instrument.Contracts;
using Noemax.WCFX.Channels;
using RequestContext = Noemax.WCFX.Channels.RequestContext;

namespace PRIRONOR.Spectra.WebService
{
  /// <summary>
  /// Dispatches incoming web service requests to the registered service implementations.
  /// </summary>
  public class WebServiceDispatcher : IWebServiceDispatcher
  {
    #region fields
    private static readonly ILog Log;
    /// <summary>
    /// Read once when the type is initialized, so a log level changed later does not switch the
    /// per-request message dump on or off.
    /// </summary>
    private static readonly bool IsDebugLoggingEnabled;
    /// <summary>
    /// Types the fault serializer may emit as fault detail, each with its XML namespace; it is only
    /// changed while stopped, and a type can appear once.
    /// </summary>
    private readonly List<WebServiceAnyTypeSerializer.XmlTypeDescription> _faultContractTypes;
    /// <summary>
    /// Created on the first fault reply and reused for all later fault replies.
    /// </summary>
    private WebServiceAnyTypeSerializer _faultReplySerializer;
    /// <summary>
    /// Volatile so request threads see Start and Stop without locking; the registration methods
    /// throw while it is set, and HandleRequest ignores requests while it is clear.
    /// </summary>
    private volatile bool _started;
    private readonly WebServiceProcedures _procedures = new WebServiceProcedures();

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static WebServiceDispatcher()
    {
      Log = LogManager.GetLogger(typeof(WebServiceDispatcher));
      IsDebugLoggingEnabled = Log.IsDebugEnabled;
    }
    #endregion

    #region constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="WebServiceDispatcher"/> class.
    /// </summary>
    public WebServiceDispatcher()
    {
      // Passed as the timeout to ISyncWorker.DoSyncTask for each invoked service method.
      ServerTimeout = 50000;
      // int is placed in the list directly; AddKnownFaultContractType would reject it, since int
      // carries no XmlTypeAttribute.
      _faultContractTypes = new List<WebServiceAnyTypeSerializer.XmlTypeDescription>
      {
        new WebServiceAnyTypeSerializer.XmlTypeDescription
          {
            SerializableType = typeof(int),
            XmlNamespace = "http://PRIRONOR.com/Spectra/V1"
          }
      };
      // Runs the same checks as any caller's registration, so SpectraInstrumentFault must carry an
      // XmlTypeAttribute with a specific namespace or construction throws.
      AddKnownFaultContractType(typeof(SpectraInstrumentFault));
    }
    #endregion

    #region properties
    /// <summary>
    /// Do we include the exception?
    /// </summary>
    /// <value>true - exceptio included in faults, false - otherwise</value>
    public bool IncludeExceptionDetailInFaults { get; set; }

    /// <summary>
    /// Gets or sets the server timeout.
    /// </summary>
    /// <value>The server timeout.</value>
    public int ServerTimeout { get; set; }
    #endregion

    #region Events
    /// <summary>
    /// Message dispatcher will call this event if exception is 
    /// raised by event handler.
    /// </summary>
    public event EventHandler<UnhandledExceptionEventArgs> OnUnhandledException;
    #endregion

    #region public methods
    /// <summary>
    /// Opens the dispatcher for reception of web service requests
    /// </summary>
    public void Start()
    {
      // Only flips the flag that HandleRequest and the registration methods check.
      if (!IsStarted)
      {
        IsStarted = true;
      }
    }

    /// <summary>
    /// Closes the dispatcher to stop any further reception of incoming web service requests
    /// </summary>
    public void Stop()
    {
      if (IsStarted)
      {
        IsStarted = false;
      }
    }

    /// <summary>
    /// Is the dispatcher opened for service?
    /// </summary>
    /// <value><c>true</c> if started; otherwise, <c>false</c>.</value>
    public bool IsStarted
    {
      get
      {
        return _started;
      }
      set
      {
        _started = value;
      }
    }

    /// <summary>
    /// Adds a service interface to dispatcher
    /// accepted by the web service.
    /// </summary>
    /// <param name="serviceInterface">Type of            
    /// service interface. e.g. typeof(IFederate)</param>
    /// <param name="implementation">Implementation 
    /// object that implements the service operations 
    /// as declared by the service interface 
    /// (see <paramref name="serviceInterface"/>).
    /// The object must be unique for the implemented
    /// service interface.</param>
    /// <param name="worker">worker</param>
    public void AddServiceInterface(
      Type serviceInterface, object implementation, ISyncWorker worker)
    {
      AddServiceInterface(serviceInterface, implementation, worker, 0);
    }

    /// <summary>
    /// Adds a service interface to dispatcher
    /// accepted by the web service.
    /// </summary>
    /// <param name="serviceInterface">Type of            
    /// service interface. e.g. typeof(IFederate)</param>
    /// <param name="implementation">Implementation 
    /// object that implements the service operations 
    /// as declared by the service interface 
    /// (see <paramref name="serviceInterface"/>).
    /// The object must be unique for the implemented
    /// service interface.</param>
    /// <param name="worker">worker</param>
    /// <param name="handlerId"> </param>
    public void AddServiceInterface(
      Type serviceInterface, object implementation, ISyncWorker worker, int handlerId)
    {
      // Registration is refused while started; the procedure map has no locking and is read by
      // HandleRequest.
      if (_started)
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

      // Type.GetMethods on an interface returns only the methods it declares, not those of
      // inherited interfaces, so base contracts are collected separately below.
      var methods = new List<MethodInfo>(serviceInterface.GetMethods());
      if (serviceInterface.IsInterface)
      {
        // Only base interfaces that are service contracts themselves add operations.
        foreach (var baseInterface in serviceInterface.GetInterfaces())
        {
          // A base interface without its own ServiceContractAttribute is skipped, so its methods
          // are not exposed.
          if (baseInterface.IsDefined(typeof(ServiceContractAttribute), false))
          {
            methods.AddRange(baseInterface.GetMethods());
          }
        }
      }
      // Checked after base contracts are merged, so an interface that only inherits its operations
      // is accepted.
      if (methods.Count == 0)
      {
        throw new ArgumentException("no methods in interface", "serviceInterface");
      }

      string wsNamespace = string.Empty;
      Type lastInterface = null;
      foreach (var method in methods)
      {
        // Methods arrive grouped by declaring type, so the namespace is resolved once per group.
        // Example: IA deriving from contract IB registers IA's methods under IA's namespace, then
        // IB's methods under IB's namespace.
        if (lastInterface != method.DeclaringType)
        {
          lastInterface = method.DeclaringType;
          wsNamespace = GetWsNamespace(lastInterface, implementation);
        }

        // Throws if a method with a same-named DTO type is already registered under this
        // namespace.
        _procedures.AddServiceMethod(
          method, wsNamespace, implementation, worker, null);
      }
    }

    private static string GetWsNamespace(Type declaringType, object implementation)
    {
      // This also covers base contracts: the implementation must implement every declaring type,
      // not only the interface passed in.
      if (!declaringType.IsInstanceOfType(implementation))
      {
        throw new ArgumentException(
          "interface " + declaringType.Name + " is not implemented", "implementation");
      }

      var serviceContractAttributes = declaringType.GetCustomAttributes(
        typeof(ServiceContractAttribute), false);
      if (serviceContractAttributes.Length > 0)
      {
        var serviceContractAttribute = (ServiceContractAttribute)serviceContractAttributes[0];
        // An empty namespace or the bare tempuri placeholder is rejected; request lookup keys on
        // the namespace, so such values would let different contracts share keys.
        if (string.IsNullOrEmpty(serviceContractAttribute.Namespace) ||
          serviceContractAttribute.Namespace == "http://tempuri.org")
        {
          throw new ArgumentException(
            "unique ServiceContractAttribute.Namespace needed on interface", "declaringType");
        }

        return serviceContractAttribute.Namespace;
      }

      throw new ArgumentException(
        "ServiceContractAttribute needed on interface", "declaringType");
    }

    /// <summary>
    /// Adds a type that will returned on a web service fault by <c>throw new FaultException</c>.
    /// </summary>
    /// <param name="faultContractType">Type of as described by <c>FaultContractAttribute(Type)</c> on
    /// the service interface</param>
    public void AddKnownFaultContractType(Type faultContractType)
    {
      if (_started)
      {
        throw new InvalidOperationException("cannot add known fault contract type on started dispacher.");
      }
      if (faultContractType == null)
      {
        throw new ArgumentNullException("faultContractType");
      }

      // Duplicates are detected by exact type, including the int entry seeded by the constructor.
      if (_faultContractTypes.FindIndex(c => c.SerializableType == faultContractType) >= 0)
      {
        throw new ArgumentException("cannot add duplicate type", "faultContractType");
      }

      var xmlTypeAttributes = faultContractType.GetCustomAttributes(
        typeof(System.Xml.Serialization.XmlTypeAttribute), true);
      if (xmlTypeAttributes.Length == 0)
      {
        throw new ArgumentException(
          "XmlTypeAttribute needed on type", "faultContractType");
      }

      // Only the first XmlTypeAttribute found, searched with inheritance enabled, supplies the
      // namespace.
      var xmlTypeAttribute = (System.Xml.Serialization.XmlTypeAttribute)xmlTypeAttributes[0];
      if (string.IsNullOrEmpty(xmlTypeAttribute.Namespace)
        || xmlTypeAttribute.Namespace == "http://tempuri.org")
      {
        throw new ArgumentException(
          "unique XmlTypeAttribute.Namespace needed on type", "faultContractType");
      }

      _faultContractTypes.Add(
        new WebServiceAnyTypeSerializer.XmlTypeDescription
          {
            SerializableType = faultContractType,
            XmlNamespace = xmlTypeAttribute.Namespace
          });
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "forwarded to exception handler")]
    public WebServiceRequest HandleRequest(
      WebServiceChannel channel, RequestContext requestContext)
    {
      // While stopped, nothing is decoded or replied and the caller receives null.
      if (!_started)
      {
        return null;
      }

      var request = new WebServiceRequest(channel, requestContext);
      // Cleared per request so these fields only ever describe the current request's failure.
      channel.LatestFaultMessageToClient = null;
      channel.LatestExceptionInFramework = null;
      Message soapMessage;
      FaultException fault = null;
      ProcedureInfo procedureInfo = null;

      object requestDto = null;

      // decode incoming message
      if (requestContext.RequestMessage.IsEmpty)
      {
        // An empty body cannot be dispatched, so it becomes a client fault without any procedure
        // lookup.
        fault = new FaultException(
            "ERROR while decoding request '{0}' on channel '{1}'." +
            "\r\nSoap message = {2}",
            request.ReceivedTypeName,
            request.Channel.Name,
            requestContext.RequestMessage.ToString());
        fault.Code = SoapFaultCode.Client;
        Log.Error("#> " + fault);
      }
      else
      {
        try
        {
          // The reader stands at the body's first element, whose local name and namespace identify
          // the procedure.
          var reader = requestContext.RequestMessage.GetReaderAtBodyContents();
          try
          {
            // Recorded before the lookup so every fault below can report them; FindByRequestType
            // then throws KeyNotFoundException when no procedure matches.
            request.ReceivedTypeName = reader.LocalName;
            request.ReceivedXmlNamespace = reader.NamespaceURI;

            // find the handler for this message
            procedureInfo = _procedures.FindByRequestType(
              request.ReceivedTypeName, request.ReceivedXmlNamespace);
            request.SetResponseSerializer(
              procedureInfo.ResponseSerializer, procedureInfo.ResponseType);

            // decode and create event object
            requestDto = DeserializeRequest(requestDto, procedureInfo, reader);
            // The full message text is built only when debug logging was enabled at type
            // initialization.
            if (IsDebugLoggingEnabled)
            {
              Log.Debug("-> " + request.Channel.Name + ": Received message:\r\n" + requestContext.RequestMessage.ToString());
            }
          }
          finally
          {
            if (reader != null)
            {
              reader.Dispose();
            }
          }
        }
        catch (KeyNotFoundException e)
        {
          // No procedure is registered for this element name and namespace; this is reported as an
          // instrument fault with SendCommandFailed, and the lookup exception is kept on the
          // channel.
          fault = new FaultException<SpectraInstrumentFault>(
            SpectraInstrumentFault.SendCommandFailed,
            "No interface for request '{0}', namespace '{1}' on channel '{2}'",
            request.ReceivedTypeName,
            request.ReceivedXmlNamespace,
            request.Channel.Name);
          fault.Code = SoapFaultCode.Client;
          channel.LatestFaultMessageToClient = e;
          Log.Error("#> " + fault);
        }
        catch (SpectraException e)
        {
          fault = new FaultException(
            "ERROR while decoding request '{0}' on channel '{1}'. {2}" +
            "\r\nSoap message = {3}",
            request.ReceivedTypeName,
            request.Channel.Name,
            e.GetFullMessage(),
            requestContext.RequestMessage.ToString());
          fault.Code = SoapFaultCode.Client;
          channel.LatestFaultMessageToClient = e;
          Log.Error("#> " + fault);
        }
        catch (Exception e)
        {
          // Unexpected decode errors also raise OnUnhandledException after the client fault is
          // prepared; copying the handler to a local keeps the null check and the call consistent.
          fault = new FaultException(
            "ERROR while decoding request '{0}' on channel '{1}'. {2}" +
            "\r\nSoap message = {3}",
            request.ReceivedTypeName,
            request.Channel.Name,
            e.GetFullMessage(),
            requestContext.RequestMessage.ToString());
          fault.Code = SoapFaultCode.Client;
          channel.LatestFaultMessageToClient = e;
          Log.Error("#> " + fault);
          var h = OnUnhandledException;
          if (h != null)
          {
            h(this, new UnhandledExceptionEventArgs(e));
          }
        }
      }
      // The request message is closed on each path before the application runs, so nothing
      // downstream reads it again.
      requestContext.RequestMessage.Close();

      // relay event to the event handler (application)
      if (fault == null)
      {
        // active event descriptor -> send event to application
        var responseDto = InvokeApplicationMethod(request, requestDto, procedureInfo, ref fault);
        // With IsAsyncReply set and no fault, no reply is sent here and the request is returned
        // for later completion; a fault during invocation still goes out immediately.
        if (request.IsAsyncReply && fault == null)
        {
          // asynchronous reply expected -> return handled event
          return request;
        }
        // CreateReply may still turn this into a fault reply if responseDto cannot be serialized.
        soapMessage = CreateReply(request, responseDto, fault);
      }
      else
      {
        // forward the fault event to the client
        soapMessage = CreateReply(request, null, fault);
      }

      // soapMessage is null when even the fault could not be serialized.
      request.SendReply(soapMessage);

      return request;
    }

    private static object DeserializeRequest(
      object requestDto, ProcedureInfo procedureInfo, XmlDictionaryReader reader)
    {
      // XmlSerializer reads the element at the reader's position, which is the body root whose
      // name selected the procedure.
      requestDto = procedureInfo.RequestDeserializer.Deserialize(reader);
      return requestDto;
    }

    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "rethrown on client side")]
    private object InvokeApplicationMethod(
      WebServiceRequest request, object requestDto, ProcedureInfo procedure, ref FaultException fault)
    {
      try
      {
        // The delegate runs through the procedure's worker with ServerTimeout as its limit;
        // WebServiceRequest.Current is set inside the delegate so it refers to this request on
        // whichever thread executes the method.
        var result = procedure.Worker.DoSyncTask(() =>
        {
          WebServiceRequest.Current = request;
          // Exactly one DTO argument is passed; WebServiceProcedures enforced the single-parameter
          // signature at registration.
          return procedure.Method.Invoke(procedure.ServiceImplementation, new object[] { requestDto });
        }, ServerTimeout);

        return result;
      }
      catch (SpectraTimeoutException e)
      {
        fault = new FaultException(
          "ERROR: timeout while executing request '{0}' on channel '{1}'.",
          request.ReceivedTypeName,
          request.Channel.Name);
        Log.Error("<# " + fault, e);
      }
      catch (Exception e)
      {
        var channel = request.Channel;
        // Reflection wraps exceptions thrown by the service method in TargetInvocationException;
        // unwrapping lets the checks below see the real type.
        if (e is TargetInvocationException && e.InnerException != null)
        {
          e = e.InnerException;
        }
        var faultException = e as FaultException;
        if (faultException != null)
        {
          // A FaultException thrown by the service is forwarded unchanged and logged only at Info
          // level.
          fault = faultException;
          Log.Info("<# " + fault);
        }
        else if (e is SpectraException)
        {
          var message = String.Format(CultureInfo.InvariantCulture,
            "ERROR: service application failed while handling request '{0}' on channel '{1}'. {2}",
            request.ReceivedTypeName, channel.Name, e.GetFullMessage());
          Log.Error("<# " + message);
          fault = new FaultException(message);
        }
        else
        {
          // Any other exception type reaches the client only as its message text and is also
          // raised through OnUnhandledException.
          Log.Error("<# " + e.Message);
          fault = new FaultException(e.Message);
          var h = OnUnhandledException;
          if (h != null)
          {
            h(this, new UnhandledExceptionEventArgs(e));
          }
        }
      }
      // Reached only after a fault was set; callers must test fault rather than the null return,
      // since a void method also returns null.
      return null;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "rethrown on client side")]
    private Message CreateReply(
      WebServiceRequest request, object replyDto, FaultException fault)
    {
      var channel = request.Channel;
      Message returnMessage =null;

      // create the web-service reply message
      if (fault == null)
      {
        try
        {
          // Uses the response serializer that HandleRequest attached from the procedure's response
          // type.
          returnMessage = request.CreateSerializableReply(replyDto);
        }
        catch (Exception e)
        {
          // A failure here falls through to the fault block below, so the client still gets a
          // reply.
          fault = new FaultException(
            "ERROR while creating reply for '{0}' on channel '{1}'.",
              request.ReceivedTypeName,
            request.Channel.Name);
          channel.LatestFaultMessageToClient = e;
          Log.Error("<# " + fault);
        }
      }

      // create the web-service fault message
      if (fault != null)
      {
        try
        {
          request.IsFaultReply = true;
          // faultcode is the fault's code behind the s: envelope prefix; faultactor joins the
          // local IPv4 address, the service namespace and the received element name.
          var faultContent = new Instrument.Contracts.Fault
            {
              faultcode = "s:" + fault.Code,
              faultactor =
                Internet.LocalIpV4Address + "/" +
                "http://PRIRONOR.com/Spectra/V1" + "/" + request.ReceivedTypeName,
              faultstring = fault.ToString()
            };

          var faultDetail = fault.GetDetail();
          if (faultDetail != null)
          {
            faultContent.detail = new SoapFaultDetail { Item = faultDetail };
          }

          // Built lazily with the fault contract types known at that moment.
          if (_faultReplySerializer == null)
          {
            _faultReplySerializer = new WebServiceAnyTypeSerializer(
              typeof(Instrument.Contracts.Fault),
              _faultContractTypes,
              @"http://schemas.xmlsoap.org/soap/envelope/");
          }

          // Written in the channel's SOAP version with no action header.
          returnMessage = Message.CreateMessage(
            channel.SoapMessageVersion, null, faultContent, _faultReplySerializer);
        }
        catch (Exception e)
        {
          // If the fault itself cannot be serialized, null is returned and the exception is kept
          // on the channel.
          channel.LatestExceptionInFramework = e;
          Log.Error("ERROR: cannot serialize fault response", e);
        }
      }
      return returnMessage;
    }
    #endregion

    /// <summary>
    /// Builds a request around a Ping DTO on a dummy SOAP 1.1 channel and only sets
    /// WebServiceRequest.Current; nothing is dispatched or replied, so code that reads the current
    /// request can run in tests on this thread.
    /// </summary>
    public static void SimulateRequestOnCurrentThreadForUnitTests()
    {
      var channel = new WebServiceChannel("DummyChannelForUnitTest", MessageVersion.Soap11, null, false);
      var dto = new Ping();
      var serializer = new WebServiceAnyTypeSerializer(dto.GetType(), "http://PRIRONOR.com/Spectra/V1");
      var soapMessage = Message.CreateMessage(MessageVersion.Soap11, null, dto, serializer);
      var requestContext = TwoWayChannel.TwoWayRequestContext.CreateTestContext(soapMessage);
      var request = new WebServiceRequest(channel, requestContext);

      WebServiceRequest.Current = request;
    }
  }
}
