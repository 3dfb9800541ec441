namespace PRIRONOR.Spectra.WebService.Instrument.Contracts
{
    using System.Xml.Serialization;

    // Request and reply messages of ISpectraInstrumentWebService and ISpectraLoginWebService. The
    // element name of a request is its class name, which selects the service method.

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class Ping
    {
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class PingReply
    {
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class GetInstrumentInfo
    {
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class GetInstrumentInfoReply
    {
        public InstrumentInfo Result { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class OpenSession
    {
        public string ClientType { get; set; }

        public string ClientName { get; set; }

        public string ClientVersion { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class OpenSessionReply
    {
        public string SessionId { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class KeepSessionAlive
    {
        public string ClientType { get; set; }

        public string SessionId { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class KeepSessionAliveReply
    {
        public int UserInactivitySeconds { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class CloseSession
    {
        public string ClientType { get; set; }

        public string SessionId { get; set; }

        public bool SwitchToStandaloneMode { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class CloseSessionReply
    {
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class RegisterClientPublicKey
    {
        public string ClientType { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class RegisterClientPublicKeyReply
    {
    }

    /// <summary>
    /// Asks the instrument to show its login screen for the client that wants a session.
    /// </summary>
    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class ShowLoginScreen
    {
        public OpenSession Request { get; set; }
    }

    [XmlType(Namespace = Namespaces.DefaultNamespaceV1)]
    public class ShowLoginScreenReply
    {
    }
}
