/*
 * Forwards data-service events to LabX clients through the callback proxy. Each Send method passes
 * its notification to ExecuteIfClientRegisteredToNotification together with one notification mask
 * flag and a lambda that calls the matching proxy method. It then calls LogNotification with the
 * notification and a name string. Logging sits after the dispatch call and outside the lambda, so
 * it runs whether or not the proxy call was made, unless the dispatch throws.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
	internal partial class LabXDataNotifier : LabXNotifier<ILabXDataServiceCallbackProxy>, ILabXDataNotifier
	{
		public void SendOnGetAdjustmentHistoryNotification(GetAdjustmentHistoryAnswer notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataGetAdjustmentHistory, proxy => proxy.OnGetAdjustmentHistory(notification));
			LogNotification(notification, "OnGetAdjustmentHistory");
		}

		public void SendOnProposedStatusLightChanged(ProposedStatusLightChangedNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataProposedStatusLightChange, proxy => proxy.OnProposedStatusLightChanged(notification));
			LogNotification(notification, "OnProposedStatusLightChanged");
		}

		public void SendOnSystemStateChangedNotification(SystemStateChangedNotification notification)
		{
			// The mask flag here is DataGetSystemState rather than a flag named after the
			// state-changed event, so clients must register for that flag to receive this
			// notification.
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataGetSystemState, proxy => proxy.OnSystemStateChanged(notification));
			LogNotification(notification, "OnSystemStateChanged");
		}

		public void SendOnAdjustmentTriggerNotification(AdjustmentTriggerNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataAdjustmentTrigger, proxy => proxy.OnAdjustmentTrigger(notification));
			LogNotification(notification, "OnAdjustmentTrigger");
		}

		public void SendOnInclinometerStateChanged(OnInclinometerStateChangedNotification notification)
		{
			// This mask flag lacks the Data prefix that the other flags in this class carry.
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.OnInclinometerStateChange, proxy => proxy.OnInclinometerStateChanged(notification));
			LogNotification(notification, "OnInclinometerStateChanged");
		}

		public void SendDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataOnDraftShieldOperationFinished, proxy => proxy.OnDraftShieldOperationFinished(notification));
			LogNotification(notification, "OnDraftShieldOperationFinished");
		}

		public void SendOnUserSettingsChanged(OnUserSettingsChangedNotification notification)
		{
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataOnUserSettingsChanged, proxy => proxy.OnUserSettingsChanged(notification));
			LogNotification(notification, "OnUserSettingsChanged");
		}

		public void SendOnDraftShieldStateChanged(DraftShieldStateChangedNotification notification)
		{
			// The proxy method is OnDraftShieldStateChangedNotification, while the logged name
			// leaves out the Notification suffix.
			ExecuteIfClientRegisteredToNotification(LabXNotificationMask.DataDraftShieldStateChanged, proxy => proxy.OnDraftShieldStateChangedNotification(notification));
			LogNotification(notification, "OnDraftShieldStateChanged");
		}
	}
}
