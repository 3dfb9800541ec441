/*
 * Event data that pairs a port listener with a web service channel.
 */
namespace PRIRONOR.Spectra.WebService
{
  using System;

  public class ChannelEventArgs : EventArgs
  {
    public WebServicePortListener Port { get; set; }

    public WebServiceChannel Channel { get; set; }
  }
}
