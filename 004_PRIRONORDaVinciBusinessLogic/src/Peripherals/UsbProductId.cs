/*
 * USB product ids for device types, given in hexadecimal, with Unknown as 0.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum UsbProductId
    {
        Unknown = 0,

        ClS631 = 0x2036,

        ErgoSens = 0x2103,
        FootSwitch = 0x2104,
        /// <summary>
        /// Pump (0x2107) comes before Production (0x2106), and the members are not in numeric
        /// order, so check every value when adding an id.
        /// </summary>
        Pump = 0x2107,
        Production = 0x2106,
        Terminal = 0x2102,
        Dlc = 0x2100,
        AntiStatic = 0x2105,
        RfidReader = 0x2109,
        SampleChanger = 0x210C,
        Feeder = 0x210A,
        LightBarrier = 0x210B,
        DosingIonizer = 0x210D,
        MeechIonizer = 0x210F,
        Spectra = 0x2301,
        /// <summary>
        /// FtdiDefault 0x6001 sits apart from the 0x21xx, 0x22xx and 0x23xx ids.
        /// </summary>
        FtdiDefault = 0x6001,
        Gd4130 = 0x2206,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Gd")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Gd")]
        Gd4230 = 0x2236,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Gm")]
        Gm4100 = 0x220B
    }
}
