/*
 * Result transfer destinations with explicit numbers, so stored values do not depend on member
 * order.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    public enum ResultTransferTarget
    {
        Hid = 0,
        MtSics = 1,
        MtSicsCustom = 2,
        Both = 100,
        UsbHidPlusFakeKeyboard = 101,
        ComPort = 103,
    }
}
