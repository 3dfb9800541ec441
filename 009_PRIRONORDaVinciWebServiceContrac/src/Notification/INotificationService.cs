using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Notification
{
	/// <summary>The notification service.</summary>
	[MultilineDescription("The notification service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface INotificationService
	{
		/// <summary>Retrieves all available notifications.</summary>
		/// <param name="getNotificationsRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "GetNotifications", ReplyAction = "")]
		[MultilineDescription("Retrieves all available notifications.")]
		GetNotificationsResponse GetNotifications(GetNotificationsRequest getNotificationsRequest);
	}
}
