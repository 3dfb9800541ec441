namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     Defines the type of the event notification.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue")]
    [XmlType(
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "Defines the type of the event notification." })]
    public enum EventNotificationType
    {
        /// <summary>
        ///     Standby event.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The system went to standby." })]
        Standby = 0,

        /// <summary>
        ///     The user has logged out.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The user has logged out." })]
        UserLoggedOut = 1,

        /// <summary>
        ///     The system memory is low.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The system memory is low." })]
        SystemMemoryLow = 2,

        /// <summary>
        ///     The system memory is critical.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The system memory is in a critical state." })]
        SystemMemoryCritical = 3,

        /// <summary>
        ///     The alibi memory is low.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The alibi memory is low." })]
        AlibiMemoryLow = 4,

        /// <summary>
        ///     The alibi memory is full.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The alibi memory is full." })]
        AlibiMemoryFull = 5,

        /// <summary>
        ///     Tare executed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The tare function was executed." })]
        TareExecuted = 6,

        /// <summary>
        ///     Zero executed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "The zero function was executed." })]
        ZeroExecuted = 7,

        /// <summary>
        ///     Result protocol entry added or updated.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A new entry was added to the result protocol." })]
        ResultProtocolEntryAdded = 8,

        [MultilineDescription("The alibi memory is not working.")]
        AlibiMemoryNotWorking = 9,
        [XmlIgnore] MemoryHigh = SystemMemoryLow,
        [XmlIgnore] MemoryCritical = SystemMemoryCritical,
        [XmlIgnore] Zero = ZeroExecuted,
        [XmlIgnore] Tare = TareExecuted,
    }
}
