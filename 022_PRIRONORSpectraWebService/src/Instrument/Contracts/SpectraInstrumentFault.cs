namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.Xml.Serialization;

    /// <summary>
    /// Detail of the SOAP faults raised by the instrument web service framework.
    /// </summary>
    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public enum SpectraInstrumentFault
    {
        SendCommandFailed,
        NoInterfaceForRequest,
        ClientTypeMissing,
        UnknownClientType,
        CannotOpenSessionFault,
        NoSession,
        UnknownSession,
        StandaloneMode,
    }
}
