/*
 * Switches the tare and zero key LEDs on or off.
 */
namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public interface IHardKeyLedController
    {
        void SwitchTareLed(bool switchOn);

        void SwitchZeroLed(bool switchOn);
    }
}
