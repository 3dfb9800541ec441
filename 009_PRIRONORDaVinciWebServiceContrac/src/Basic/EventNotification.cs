using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Notification;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Indicates that a registered event occurred.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Indicates that a registered event occurred.")]
    public class EventNotification : AsynchronousNotification
    {
        /// <summary>Gets or sets the event notification type.</summary>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The event notification type.")]
        public EventNotificationType NotificationType { get; set; }
    }
}
