namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Net;

    /// <summary>
    /// Arguments that are passed as parameters to the <see cref="INetworkServiceInternal.IpAddressChanged">IpAddressChanged</see> event.    
    /// </summary>
    public class IpAddressChangedEventArgs : EventArgs
    {
        /// <summary>Gets or sets the ip address which has changed</summary>
        public IPAddress IpAddress
        {
            // The address can be set after the event args are built; it stays null until it is
            // set.
            get;
            set;
        }
    }
}
