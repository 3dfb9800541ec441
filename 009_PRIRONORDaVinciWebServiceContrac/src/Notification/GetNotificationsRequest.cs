using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Notification
{
    /// <summary>
    /// Contains the parameters for the INotificationService.GetNotifications request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Contains the parameters for the INotificationService.GetNotifications request.")]
    public class GetNotificationsRequest : BaseRequest
    {
        /// <summary>
        /// As long as no notification message is available, the web service waits a maximum amount of milliseconds.
        /// </summary>
        [MessageBodyMember(Order = 1)]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Refers to 'long polling', not to 'long' as data type.")]
        [MultilineDescription("As long as no notification message is available, the web service waits a maximum amount of milliseconds.")]
        public int? LongPollingTimeout { get; set; }
    }
}
