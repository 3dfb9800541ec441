namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    /// <summary>
    /// USB vendor and product ids of the peripherals that the device factories create, as int
    /// constants for switch statements (values of UsbVendorId and UsbProductId).
    /// </summary>
    public static class UsbIdentities
    {
        public const int MT_USB_VENDOR_ID = (int)UsbVendorId.PRIRONOR;

        public const int USB_PRODUCT_ID_ERGOSENS = (int)UsbProductId.ErgoSens;

        public const int USB_PRODUCT_ID_FOOTSWITCH = (int)UsbProductId.FootSwitch;

        public const int USB_PRODUCT_ID_LIGHTBARRIER = (int)UsbProductId.LightBarrier;

        public const int USB_PRODUCT_ID_ANTISTATIC_KIT = (int)UsbProductId.AntiStatic;

        public const int USB_PRODUCT_ID_ANTISTATIC_KIT_HIGH_SPEED = (int)UsbProductId.DosingIonizer;

        public const int USB_PRODUCT_ID_ANTISTATIC_KIT_FULL_SPEED = (int)UsbProductId.MeechIonizer;

        public const int USB_PRODUCT_ID_RFID_READER = (int)UsbProductId.RfidReader;

        public const int USB_PRODUCT_ID_DOSINGUNIT_HIGH_PERFORMANCE = (int)UsbProductId.Pump;

        public const int USB_PRODUCT_ID_Feeder = (int)UsbProductId.Feeder;

        public const int USB_PRODUCT_ID_SAMPLE_CHANGER = (int)UsbProductId.SampleChanger;
    }
}
