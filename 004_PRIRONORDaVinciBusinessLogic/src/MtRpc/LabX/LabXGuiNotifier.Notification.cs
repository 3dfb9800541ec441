namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    using System;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    internal partial class LabXGuiNotifier
    {
        /// <summary>
        /// Sends the notification to the attached client (logged under <paramref name="methodName"/>) and, once it
        /// has been sent, raises <see cref="SendingNotification"/> with it; a failed send raises nothing.
        /// </summary>
        private void InvokeWithLogAndNotification(string methodName, ICustomSerializable notification, Action<ILabXGuiServiceCallbackProxy> action)
        {
            InvokeWithLog(methodName, null, proxy =>
            {
                action(proxy);
                var handler = _sendingNotification;
                if (handler != null)
                {
                    handler(new SendingNotificationEventArgs(methodName, notification));
                }
            });
        }
    }
}
