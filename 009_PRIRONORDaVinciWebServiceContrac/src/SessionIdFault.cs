namespace PRIRONOR.DaVinci.WebServiceContracts
{
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     Specifies why a given session ID is invalid.
    /// </summary>
    [XmlType(
        TypeName = "SessionIdFault",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "Specifies why a given session ID is invalid." })]
    public enum SessionIdFault
    {
        /// <summary>
        ///     No session ID provided.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No session ID provided." })]
        NoSessionId,

        /// <summary>
        ///     The session ID is not valid.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The session ID is not valid. (Was the session closed because of a time-out?)." })]
        NoValidSessionId,
        [XmlIgnore] NullSessionId = NoSessionId,
        [XmlIgnore] InvalidSessionId = NoValidSessionId,
    }
}
