namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    using System;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    /// <summary>
    /// Provides data for <see cref="SendingNotificationEventHandler"/>.
    /// </summary>
    public class SendingNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendingNotificationEventArgs"/> class.
        /// </summary>
        /// <param name="methodName">The name of the callback method that was called.</param>
        /// <param name="notification">The notification parameter for the callback method that was called.</param>
        public SendingNotificationEventArgs(string methodName, ICustomSerializable notification)
        {
            // Both values are stored as given, with no null check, so handlers must allow a null
            // method name or a null notification; the parameterless senders pass null here.
            this.MethodName = methodName;
            this.Notification = notification;
        }

        /// <summary>
        /// Gets the name of the callback method that was called.
        /// </summary>
        public string MethodName { get; private set; }

        /// <summary>
        /// Gets the notification parameter for the callback method that was called.
        /// </summary>
        public ICustomSerializable Notification { get; private set; }
    }
}
