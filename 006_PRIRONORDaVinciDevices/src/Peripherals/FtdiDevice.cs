namespace PRIRONOR.DaVinci.Devices.Peripherals {
    /// <summary>
    /// Enumeration of known recommandations for FTDI
    /// serial numbers assigned by Spectra.
    /// </summary>
    public enum FtdiDevice {
        /// <summary>
        /// Not determined yet.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// A device that supports the PRIRONOR-SICS (Standard Interface Command Set) protocol.
        /// </summary>
        MtSics = 1,

        /// <summary>
        /// A device that passes every data exchanged over a PRIRONOR-SICS line to an internal device like a balance or sample changer.
        /// </summary>
        PassThrough = 2,

        /// <summary>
        /// A device to control a pump with Spectra.
        /// </summary>
        P42 = 42,

        /// <summary>
        /// A device for a reference scale with Spectra.
        /// </summary>
        P52 = 52,

        /// <summary>
        /// A device for a powder and weighing stand with Spectra.
        /// </summary>
        P56 = 56,

        /// <summary>
        /// A device for a sonifier with Spectra.
        /// </summary>
        P58 = 58,
        // values read by 004 BusinessLogic
        TM_U295 = 59,
        TM_U220 = 60,
        TM_T88V = 61,
        TM_T20 = 62,
        Default = 63,
        DavinciRmPrinter = 64,
        DavinciRePrinter = 65,
        EpsonP58 = P58,
        EpsonP56 = P56,
        UsbHostP52 = 66,
        UsbHostP56 = 67,
        UsbHostP58 = 68,
        UsbRsP42 = 69,
        UsbRsSics = 70,
    }
}
