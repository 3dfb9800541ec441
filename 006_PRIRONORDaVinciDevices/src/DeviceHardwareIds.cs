/*
 * Collects device hardware ids as string constants named after the Modulus, Magnus and Precious
 * device families, so code can compare a reported id against a named entry instead of a literal.
 * Because these are const, each value is copied into every calling assembly at compile time, so a
 * changed value here only takes effect once those assemblies are rebuilt.
 */
namespace PRIRONOR.DaVinci.Devices
{
    using global::System.Diagnostics.CodeAnalysis;
  
    /// <summary>
    /// Use to accesss the configured device hardware ids.
    /// </summary>
    public static class DeviceHardwareIds
    {
        public const string ModulusDlcDevice = "77010008";

        [SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lpc")]
        public const string ModulusDlcDeviceLpc1825 = "77010021";

        public const string ModulusPump = "77003019";

        public const string ModulusInclinometer = "77003022";

        public const string ModulusDosingLift = "77003025";

        public const string ModulusSampleCharger = "77003026";

        public const string ModulusPowderDosing = "77003027";

        public const string ModulusLiquidDosing = "77003030";

        public const string ModulusTopDoor = "77003028";

        public const string ModulusFlapDrive = "77003029";

        public const string MagnusDlcDevice = "77010012";

        /// <summary>
        /// MagnusCellConnectorV1 and MagnusCellConnector are separate ids, so both need checking to
        /// recognize either.
        /// </summary>
        public const string MagnusCellConnectorV1 = "77003034";

        public const string MagnusCellConnector = "77003016";

        public const string MagnusWeighingDisplayV1 = "77003037";

        public const string MagnusWeighingDisplay = "77003017";

        public const string PreciousDlcDevice = "77010016";

        [SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lpc")]
        public const string PreciousDlcDeviceLpc1825 = "77010022";

        /// <summary>
        /// The inclinometer entries are paired the same way: the V1 id and the plain id differ.
        /// </summary>
        public const string PreciousInclinometerV1 = "77003035";

        public const string PreciousInclinometer = "77003023";

        public const string ModulusInnerDraftShield = "77003033";

        [SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Peltier")]
        public const string ModulusPeltier = "77003031";

        public const string ModulusRfidSmartSample = "77003032";

        [SuppressMessageAttribute("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mcp")]
        public const string ModulusMcp = "77003038";
    }
}
