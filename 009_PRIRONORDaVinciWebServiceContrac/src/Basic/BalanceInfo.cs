using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the balance information.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The balance information.")]
    public class BalanceInfo
    {
        /// <summary>Gets or sets the type of the balance.</summary>
        [MultilineDescription("The type of the balance.")]
        public string BalanceType { get; set; }

        /// <summary>Gets or sets the balance identifier.</summary>
        [MultilineDescription("The balance identifier.")]
        public string BalanceId { get; set; }

        /// <summary>Gets or sets the system version.</summary>
        [MultilineDescription("The system version.")]
        public string SystemVersion { get; set; }

        /// <summary>Gets or sets the bridge serial number.</summary>
        [MultilineDescription("The bridge serial number.")]
        public string BridgeSerialNumber { get; set; }

        /// <summary>Gets or sets the terminal serial number.</summary>
        [MultilineDescription("The terminal serial number.")]
        public string TerminalSerialNumber { get; set; }

        /// <summary>Gets or sets the load cell identifier.</summary>
        [MultilineDescription("The load cell identifier.")]
        public string LoadcellId { get; set; }

        /// <summary>Gets or sets the bridge type definition number.</summary>
        [MultilineDescription("The bridge type definition number.")]
        public string BridgeTdnr { get; set; }

        /// <summary>Gets or sets the terminal type definition number.</summary>
        [MultilineDescription("The terminal type definition number.")]
        public string TerminalTdnr { get; set; }

        /// <summary>Gets or sets the date of the last maintenance.</summary>
        [MultilineDescription("The date of the last maintenance.")]
        public string LastService { get; set; }

        /// <summary>Gets or sets the due date of the next maintenance.</summary>
        [MultilineDescription("The due date of the next maintenance.")]
        public string NextService { get; set; }

        /// <summary>Gets or sets the due date of the next battery change.</summary>
        [MultilineDescription("The due date of the next battery change.")]
        public string NextBatteryChange { get; set; }
    }
}
