namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.Xml.Serialization;

    /// <summary>
    /// Information about the instrument that serves the web service, as sent to clients.
    /// </summary>
    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class InstrumentInfo
    {
    }
}
