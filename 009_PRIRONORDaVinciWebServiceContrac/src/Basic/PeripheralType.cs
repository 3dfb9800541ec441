namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The peripheral types.
    /// </summary>
    [XmlType(
        TypeName = "PeripheralType",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The peripheral types." })]
    public enum PeripheralType
    {
        /// <summary>
        ///     An unknown (and unsupported) device type.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An unknown (and unsupported) device type." })]
        Unknown = 0,

        /// <summary>
        ///     An PRIRONOR-SICS client.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An PRIRONOR-SICS client." })]
        MtSicsClient = 1,

        /// <summary>
        ///     A LabX-controlled device.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A LabX-controlled device." })]
        PassThrough = 2,

        /// <summary>
        ///     A printer.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A printer." })]
        Printer = 3,

        /// <summary>
        ///     A barcode scanner.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A bar code scanner." })]
        BarcodeScanner = 4,

        /// <summary>
        ///     A foot switch.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A foot switch." })]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "FootSwitch")]
        FootSwitch = 5,

        /// <summary>
        ///     An ErgoSens.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An ErgoSens." })]
        ErgoSens = 6,

        /// <summary>
        ///     An anti static kit.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An anti static kit." })]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "AntiStatic")]
        AntiStaticKit = 7,

        /// <summary>
        ///     An RFID Reader.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An RFID reader." })]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Rfid")]
        RfidReader = 8,

        /// <summary>
        ///     An automatic feeder.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "An automatic feeder." })]
        Feeder = 9,

        /// <summary>
        ///     A sample changer.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A sample changer." })]
        SampleChanger = 10,

        /// <summary>
        ///     A pump module.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A pump module." })]
        Pump = 11,

        /// <summary>
        ///     A Lightbarrier
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "A light barrier." })]
        LightBarrier = 12,

        [MultilineDescription("A terminal.")]
        Terminal = 13,

        [MultilineDescription("A badge reader.")]
        Badgereader = 14,

        [MultilineDescription("A balance.")]
        Balance = 15,

        [MultilineDescription("A dispenser.")]
        Dispenser = 16,

        [MultilineDescription("An external screen.")]
        Externalscreen = 17,

        [MultilineDescription("A harness controller.")]
        HarnessController = 18,

        [MultilineDescription("A strip printer.")]
        StripPrinter = 19,

        [MultilineDescription("A bar code printer.")]
        BarcodePrinter = 20,

        [MultilineDescription("A stack light.")]
        StackLight = 21,

        [MultilineDescription("A sample bell.")]
        SampleBell = 22,

        [MultilineDescription("A solvent dispenser.")]
        SolventDispenser = 23,
    }
}
