/*
 * Lets a service method send its reply later, outside its own call. The constructor captures the
 * current thread's WebServiceRequest and marks it as an async reply, and SendReply later
 * serializes and sends the reply through that request. The object must be created on a thread
 * where WebServiceRequest.Current is set, or the constructor throws.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;
  using System.ServiceModel.Channels;

  public class WebServiceAsyncReplyChannel
  {
    private readonly WebServiceChannel _channel;

    private readonly WebServiceRequest _request;

    public WebServiceChannel Channel
    {
      get { return _channel; }
    }

    public WebServiceAsyncReplyChannel()
    {
      _request = WebServiceRequest.Current;
      _channel = _request.Channel;
      _request.IsAsyncReply = true;
    }

    public void SendReply(object messageContractDto)
    {
      if (messageContractDto == null)
      {
        throw new ArgumentNullException("messageContractDto");
      }

      // Fails if the request's async flag has been cleared since construction.
      if (!_request.IsAsyncReply)
      {
        throw new InvalidOperationException(
          "WebService method for request '" + _request.ReceivedTypeName +
          "' must return <null>, when creating a " + typeof(WebServiceAsyncReplyChannel).Name + ".");
      }

      Message reply;
      try
      {
        reply = _request.CreateSerializableReply(messageContractDto);
      }
      catch (Exception ex)
      {
        throw new InvalidOperationException(
          "WebService method for request '" + _request.ReceivedTypeName +
          "' has sync or async reply of type '" + _request.ResponseType.FullName + "'",
          ex);
      }

      // The reply is null when the request has no response serializer.
      if (reply == null)
      {
        throw new InvalidOperationException(
          "WebService method for request '" + _request.ReceivedTypeName + "' has no reply.");
      }

      if (!_channel.IsOpen)
      {
        throw new InvalidOperationException("Reply to '" + _request.ReceivedTypeName +
                                            "' cannot be sent, channel has closed.");
      }

      // Throws if a reply has already been sent, so a second SendReply fails here.
      _request.SendReply(reply);
      IDisposable requestMessage = _request.RepliedMessage;
      if (requestMessage != null)
      {
        requestMessage.Dispose();
      }
    }
  }
}
