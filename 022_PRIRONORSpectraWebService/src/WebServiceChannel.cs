/*
 * Describes one open connection to the web service layer, with its SOAP version and a send
 * callback that may be null. The open flag and the latest exceptions can be updated only from
 * within this assembly.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;
  using System.ServiceModel.Channels;

  public class WebServiceChannel
  {
    public string Name { get; private set; }

    public MessageVersion SoapMessageVersion { get; private set; }

    internal Action<Message> SendCallbackMessage { get; private set; }

    public bool IsOpen { get; internal set; }

    public bool IsTransportEncrypted { get; private set; }

    public Exception LatestFaultMessageToClient { get; internal set; }

    public Exception LatestExceptionInFramework { get; internal set; }

    public WebServiceChannel(string channelName, MessageVersion soapMessageVersion, Action<Message> callback, bool encrypted)
    {
      if (channelName == null)
      {
        throw new ArgumentNullException("channelName");
      }

      if (soapMessageVersion == null)
      {
        throw new ArgumentNullException("soapMessageVersion");
      }

      Name = channelName;
      SoapMessageVersion = soapMessageVersion;
      SendCallbackMessage = callback;
      // A channel starts open; only code in this assembly can close it, through the internal
      // setter.
      IsOpen = true;
      IsTransportEncrypted = encrypted;
    }

    /// <summary>
    /// The base class never asks to close the channel after a client timeout.
    /// </summary>
    public virtual bool CloseChannelAfterClientTimeout()
    {
      return false;
    }
  }
}
