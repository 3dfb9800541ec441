using System;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    internal partial class LabXDataNotifier
    {
        /// <summary>
        /// Calls the attached client for the given notification. The LabX contracts have no request by which a
        /// client picks notifications, so an attached client counts as registered to all of them.
        /// </summary>
        private void ExecuteIfClientRegisteredToNotification(LabXNotificationMask notification, Action<ILabXDataServiceCallbackProxy> action)
        {
            InvokeWithLog(notification.ToString(), null, action);
        }

        private void LogNotification(object notification, string callbackName)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("{0}({1})", callbackName, notification);
            }
        }
    }
}
