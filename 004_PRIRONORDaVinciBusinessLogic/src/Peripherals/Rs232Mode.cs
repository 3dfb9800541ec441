/*
 * Serial modes, numbered implicitly from No7 as 0 to TransmitData as 11.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public enum Rs232Mode
    {
        No7,
        Even7,
        Odd7,
        No8,
        CashdrawerControl,
        FullFunctionality,
        GrayMarkCtrl,
        Keyboard,
        LibHm,
        RS232,
        RS232_9Bit,
        TransmitData,
    }
}
