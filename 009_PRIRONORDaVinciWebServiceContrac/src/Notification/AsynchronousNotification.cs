using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Notification
{
    /// <summary>Represents the base for asynchronous notifications.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The base for asynchronous notifications.")]
    public class AsynchronousNotification
    {
        /// <summary>Gets or sets the command ID.</summary>
        [MessageBodyMember(Order = 0)]
        [MultilineDescription("The command ID.")]
        public int CommandId { get; set; }
    }
}
