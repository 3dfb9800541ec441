using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
	/// <summary>
	/// Each Notify method forwards to the callback proxy only for clients registered to the
	/// matching mask bit, then logs the notification by callback name.
	/// </summary>
	internal class LabXDataNotifier : LabXNotifier<ILabXDataServiceCallbackProxy>, ILabXDataNotifier
	{
		public void NotifyGetAdjustmentHistory(GetAdjustmentHistoryAnswer notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataGetAdjustmentHistory, proxy => proxy.OnGetAdjustmentHistory(notification));
			// Logging happens whether or not any client was registered for this notification.
			LogNotification(notification, "OnGetAdjustmentHistory");
		}

		public void NotifyProposedStatusLightChanged(ProposedStatusLightChangedNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataProposedStatusLightChange, proxy => proxy.OnProposedStatusLightChanged(notification));
			LogNotification(notification, "OnProposedStatusLightChanged");
		}

		public void NotifySystemStateChanged(SystemStateChangedNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataGetSystemState, proxy => proxy.OnSystemStateChanged(notification));
			LogNotification(notification, "OnSystemStateChanged");
		}

		public void NotifyAdjustmentTrigger(AdjustmentTriggerNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataAdjustmentTrigger, proxy => proxy.OnAdjustmentTrigger(notification));
			LogNotification(notification, "OnAdjustmentTrigger");
		}

		public void NotifyOnInclinometerStateChanged(OnInclinometerStateChangedNotification notification)
		{
			// This mask name has no Data prefix, unlike the others here.
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.OnInclinometerStateChange, proxy => proxy.OnInclinometerStateChanged(notification));
			LogNotification(notification, "OnInclinometerStateChanged");
		}

		public void NotifyOnDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataOnDraftShieldOperationFinished, proxy => proxy.OnDraftShieldOperationFinished(notification));
			LogNotification(notification, "OnDraftShieldOperationFinished");
		}

		public void NotifyOnUserSettingsChanged(OnUserSettingsChangedNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataOnUserSettingsChanged, proxy => proxy.OnUserSettingsChanged(notification));
			LogNotification(notification, "OnUserSettingsChanged");
		}

		public void NotifyDraftShieldStateChanged(DraftShieldStateChangedNotification notification)
		{
			// The proxy callback ends in Notification while the log name does not, so log searches
			// must use the shorter name.
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataDraftShieldStateChanged, proxy => proxy.OnDraftShieldStateChangedNotification(notification));
			LogNotification(notification, "OnDraftShieldStateChanged");
		}
	}
}
