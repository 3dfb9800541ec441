namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Body of a SOAP 1.1 fault; the child elements are unqualified as the SOAP 1.1 schema says.
    /// </summary>
    [XmlType(Namespace = Namespaces.SoapEnvelopeNamespace)]
    [XmlRoot(Namespace = Namespaces.SoapEnvelopeNamespace)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "SOAP element names.")]
    public class Fault
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string faultcode { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string faultstring { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public string faultactor { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public SoapFaultDetail detail { get; set; }
    }

    /// <summary>
    /// The detail of a fault; which element types Item may hold is given by the serializer.
    /// </summary>
    [XmlType(Namespace = Namespaces.SoapEnvelopeNamespace)]
    public class SoapFaultDetail
    {
        public object Item { get; set; }
    }
}
