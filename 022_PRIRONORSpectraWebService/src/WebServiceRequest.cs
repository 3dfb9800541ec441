/*
 * Carries one incoming request's state through to its reply: the channel, the transport request
 * context and, once set, the serializer for the response. The request is kept in a named
 * thread-local data slot so that code running for it, such as WebServiceAsyncReplyChannel, can
 * reach it through Current. SendReply consumes the context, so a request is answered at most once.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;
  using System.ServiceModel.Channels;
  using System.Threading;
  using System.Xml.Serialization;
  using log4net;
  using RequestContext = Noemax.WCFX.Channels.RequestContext;

  [System.Diagnostics.CodeAnalysis.SuppressMessage(
    "StyleCop.CSharp.LayoutRules", "SA1502:ElementMustNotBeOnSingleLine",
    Justification = "Spectra internal helper class.")]
  public class WebServiceRequest
  {
    private const string TlsSlotName = "Spectra.WS.Req";

    private static readonly ILog Log;

    /// <summary>
    /// Read once when the type loads, so later changes to the logger level do not affect reply
    /// logging.
    /// </summary>
    private static readonly bool IsDebugLoggingEnabled;

    private WebServiceAnyTypeSerializer _serializer;

    private RequestContext _requestContext;

    [System.Diagnostics.CodeAnalysis.SuppressMessage(
      "Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    static WebServiceRequest()
    {
      Log = LogManager.GetLogger(typeof(WebServiceRequest));
      IsDebugLoggingEnabled = Log.IsDebugEnabled;
    }

    public WebServiceChannel Channel { get; private set; }

    public string ReceivedXmlNamespace { get; internal set; }

    public string ReceivedTypeName { get; internal set; }

    internal Type ResponseType { get; private set; }

    public bool IsAsyncReply { get; internal set; }

    public bool IsFaultReply { get; internal set; }

    public Message RepliedMessage { get; private set; }

    internal WebServiceRequest(
      WebServiceChannel channel,
      RequestContext requestContext)
    {
      if (channel == null)
      {
        throw new ArgumentNullException("channel");
      }

      if (requestContext == null)
      {
        throw new ArgumentNullException("requestContext");
      }

      _requestContext = requestContext;
      Channel = channel;
    }

    internal void SetResponseSerializer(XmlSerializer serializer, Type responseType)
    {
      // Without a response type no serializer is created, and CreateSerializableReply then returns
      // null.
      if (responseType != null)
      {
        _serializer = new WebServiceAnyTypeSerializer(serializer);
      }

      ResponseType = responseType;
    }

    internal Message CreateSerializableReply(object replyDto)
    {
      if (_serializer == null)
      {
        return null;
      }

      // Writes the DTO as the message body with an empty action, using the channel's SOAP version.
      return Message.CreateMessage(Channel.SoapMessageVersion, string.Empty, replyDto, _serializer);
    }

    /// <summary>
    /// Takes the context and clears the field first, so a second call finds null: it returns
    /// quietly for a fault reply and throws otherwise. The reply is sent with a 50-second timeout,
    /// then the context is closed and the request message disposed.
    /// </summary>
    internal void SendReply(Message reply)
    {
      RequestContext context = _requestContext;
      _requestContext = null;
      if (context == null)
      {
        if (IsFaultReply)
        {
          return;
        }

        throw new InvalidOperationException(
          @"reply to '" + ReceivedTypeName + @"' on channel '" + Channel.Name + @"' has been sent already.");
      }

      // send reply
      if (reply == null)
      {
        throw new InvalidOperationException(
          @"void reply to '" + ReceivedTypeName + @"' on channel '" + Channel.Name + @"' is not supported for [MessageContract].");
      }

      context.Reply(reply, TimeSpan.FromSeconds(50));
      RepliedMessage = reply;

      if (IsDebugLoggingEnabled)
      {
        Log.Debug("<- " + Channel.Name + ": reply message:\r\n" + (reply == null ? "<null>" : reply.ToString()));
      }

      context.Close();
      IDisposable requestMessage = context.RequestMessage;
      requestMessage.Dispose();
    }

    internal static WebServiceRequest Current
    {
      get
      {
        // Each thread has its own slot value, so requests handled on other threads are not visible
        // here.
        var result = (WebServiceRequest)Thread.GetData(Thread.GetNamedDataSlot(TlsSlotName));
        if (result == null)
        {
          throw new InvalidOperationException("the current thread's local storage does not contain a WebService request.");
        }

        return result;
      }

      set
      {
        // Setting null clears the slot for this thread.
        Thread.SetData(Thread.GetNamedDataSlot(TlsSlotName), value);
      }
    }
  }
}
