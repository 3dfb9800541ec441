namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     Defines for which cases an event (notification) is sent.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue")]
    [XmlType(
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "Defines for which cases an event (notification) is sent." })]
    [System.FlagsAttribute]
    public enum EventTypes
    {
        /// <summary>
        ///     Stop sending events.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Stops sending events." })]
        None = 1,

        /// <summary>
        ///     Standby event.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when the system goes to standby mode." })]
        Standby = 2,

        /// <summary>
        ///     The user has logged out.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when a user has logged out." })]
        UserLoggedOut = 4,

        /// <summary>
        ///     The Zero operation has been executed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when the Zero function was successfully executed." })]
        ZeroExecuted = 8,

        /// <summary>
        ///     The Tare operation has been executed.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when the Tare function was successfully executed." })]
        TareExecuted = 16,

        /// <summary>
        ///     Result protocol entry added or updated.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when a result protocol entry was added." })]
        ResultProtocolEntryAdded = 32,

        /// <summary>
        ///     System memory events.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when the system memory is low or critical." })]
        SystemMemory = 64,

        /// <summary>
        ///     The alibi memory is low or full.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Sends an event when the alibi memory is low or full." })]
        AlibiMemory = 128,
        [XmlIgnore] User = UserLoggedOut,
        [XmlIgnore] Memory = SystemMemory,
        [XmlIgnore] ResultProtocol = ResultProtocolEntryAdded,
        [XmlIgnore] Zero = ZeroExecuted,
        [XmlIgnore] Tare = TareExecuted,
        [XmlIgnore] ZeroTare = ZeroExecuted | TareExecuted,
    }
}
