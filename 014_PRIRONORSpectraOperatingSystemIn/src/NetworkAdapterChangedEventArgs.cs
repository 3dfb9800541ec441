namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Arguments that are passed as parameters to the 
    /// <see cref="INetworkServiceInternal.NetworkAdapterChanged">NetworkAdapterChanged</see> event.
    /// <para>It is recommended to query network information before responding to this notification.</para>
    /// </summary>
    public class NetworkAdapterChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both fields are set once in the constructor, so an instance never changes after it is
        /// raised with the event.
        /// </summary>
        private readonly string _name;
        private readonly NetworkNotificationTypes _notifications;

        /// <summary>Initializes a new instance of the NetworkAdapterChangedEventArgs class.</summary>
        /// <param name="name">Network adapter name, which is unique.</param>
        /// <param name="notifications">Notification flags, which indicate the type of notification.</param>
        public NetworkAdapterChangedEventArgs(string name, NetworkNotificationTypes notifications)
        {
            // The name is stored as given; no null or empty check is made here.
            _name = name;
            // The flags are stored unchanged, so several notification types can arrive together in
            // one instance.
            _notifications = notifications;
        }

        /// <summary>Gets the network adapter name, which is unique.</summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>Gets the notification flags, which indicate the type of notification.</summary>        
        public NetworkNotificationTypes Notifications
        {
            get { return _notifications; }
        }
    }
}
