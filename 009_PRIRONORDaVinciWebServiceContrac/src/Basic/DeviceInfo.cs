using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.Basic
{
    /// <summary>Represents the device information.</summary>
    [XmlType(Namespace = "http://balance.example/Laboratory/Balance/XprXsr/V03")]
    [MultilineDescription("The device information.")]
    public class DeviceInfo
    {
        /// <summary>Gets or sets the balance information.</summary>
        [MessageBodyMember]
        [MultilineDescription("The balance information.")]
        public BalanceInfo BalanceInfo { get; set; }

        /// <summary>Gets or sets the maximum capacity of the balance .</summary>
        [MessageBodyMember]
        [MultilineDescription("The maximum capacity of the balance .")]
        public decimal MaximumBalanceCapacity { get; set; }

        /// <summary>Gets or sets the readabilities.</summary>
        [MessageBodyMember]
        [MultilineDescription("The readabilities.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public string[] Readabilities { get; set; }

        /// <summary>Gets or sets the type of the terminal.</summary>
        [MessageBodyMember]
        [MultilineDescription("The type of the terminal.")]
        public string TerminalKind { get; set; }

        /// <summary>Gets or sets the number of verified legal-for-trade digits.</summary>
        [MessageBodyMember]
        [MultilineDescription("The number of verified legal-for-trade digits.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public int[] NumberOfVerifiedLftDigits { get; set; }

        /// <summary>Gets or sets the available draft shields.</summary>
        [MessageBodyMember]
        [XmlArrayItem(typeof(DraftShield))]
        [MultilineDescription("The available draft shields.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
             Justification = "Only used by serializer.")]
        public DraftShield[] DraftShields { get; set; }

        /// <summary>Gets or sets the licenses.</summary>
        [MessageBodyMember]
        [MultilineDescription("The licenses.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
             Justification = "Only used by serializer.")]
        public string[] Licenses { get; set; }

        /// <summary>Gets or sets the attached peripherals.</summary>
        [MessageBodyMember]
        [XmlArrayItem(typeof(PeripheralInfo))]
        [MultilineDescription("The attached peripherals.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
             Justification = "Only used by serializer.")]
        public PeripheralInfo[] Peripherals { get; set; }

        /// <summary>Gets or sets the attached modules.</summary>
        [MessageBodyMember]
        [XmlArrayItem(typeof(ModuleInfo))]
        [MultilineDescription("The attached modules.")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays",
             Justification = "Only used by serializer.")]
        public ModuleInfo[] Modules { get; set; }
    }
}
