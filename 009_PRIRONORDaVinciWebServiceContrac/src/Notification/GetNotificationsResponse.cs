using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.DaVinci.WebServiceContracts.RoutineTest;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;
using PRIRONOR.DaVinci.WebServiceContracts.Weighing;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Notification
{
    /// <summary>
    /// The response to the INotificationService.GetNotifications request.
    /// </summary>
    [MessageContract(WrapperNamespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The response to the INotificationService.GetNotifications request.")]
    public class GetNotificationsResponse : BaseResponse
    {
        /// <summary>
        /// Gets or sets the notifications.
        /// </summary>
        [MessageBodyMember(Order = 2)]
        [MultilineDescription("A list of all available notifications that the server wants to send to this client. 'Null' means: Currently no notifications available.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Only used by serializer.")]
        [XmlArrayItem(typeof(GetWeightAsyncNotification))]
        [XmlArrayItem(typeof(ResultProtocolEventNotification))]
        [XmlArrayItem(typeof(EventNotification))]
        [XmlArrayItem(typeof(GetWeightRepeatedAsyncNotification))]
        [XmlArrayItem(typeof(BufferOverrunEvent))]
        [XmlArrayItem(typeof(StartRoutineTestAsyncNotification))]
        [XmlArrayItem(typeof(StartAdjustmentAsyncNotification))]
        [XmlArrayItem(typeof(RedirectUiKeyPressEventsAsyncNotification))]
        [XmlArrayItem(typeof(StartTestWithBuiltInWeightAsyncNotification))]
        [XmlArrayItem(typeof(DosingAutomationActionAsyncNotification))]
        [XmlArrayItem(typeof(DosingAutomationFinishedAsyncNotification))]
        [XmlArrayItem(typeof(DosingAutomationJobFinishedAsyncNotification))]
        public AsynchronousNotification[] Notifications { get; set; }
    }
}
