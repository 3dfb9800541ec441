namespace PRIRONOR.DaVinci.WebServiceContracts.Notification
{
    using System.Xml.Serialization;
    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    /// Notifies about an overrun of the queue.
    /// </summary>
    [XmlType(Namespace = @"http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("Notifies about an overrun of the queue.")]
    public class BufferOverrunEvent : AsynchronousNotification
    {
    }
}
