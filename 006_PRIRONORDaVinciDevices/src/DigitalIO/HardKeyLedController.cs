/*
 * Drives the tare and zero hard-key LEDs through two GPIO controls, requested at construction by
 * fixed output ids 1 and 3. Each switch call writes 1 for on or 0 for off under one lock shared by
 * both LEDs.
 */
using log4net;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.Devices.DigitalIO
{
    public class HardKeyLedController : IHardKeyLedController
    {
        /// <summary>
        /// These ids are the only arguments passed to RequestGpioControl, so changing them makes
        /// the constructor request different controls.
        /// </summary>
        private const int TareHardKeyLedOutputId = 1;
        private const int ZeroHardKeyLedOutputId = 3;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(HardKeyLedController));

        private readonly IGpioControl _tareHardKeyLed;
        private readonly IGpioControl _zeroHardKeyLed;
        private readonly object _lock = new object();

        /// <summary>
        /// The service is not checked for null and is not kept after both controls are obtained.
        /// </summary>
        public HardKeyLedController(IGpioControlService pinControlService)
        {
            _tareHardKeyLed = pinControlService.RequestGpioControl(TareHardKeyLedOutputId);
            _zeroHardKeyLed = pinControlService.RequestGpioControl(ZeroHardKeyLedOutputId);
        }

        public void SwitchTareLed(bool switchOn)
        {
            lock (_lock)
            {
                Logger.DebugFormat("Switching tare hard key LED to '{0}'.", (switchOn ? "on" : "off"));
                // Write exceptions are not caught here, unlike in DigitalOutputDevice, so they
                // reach the caller.
                _tareHardKeyLed.Value = switchOn ? 1 : 0;
            }
        }

        public void SwitchZeroLed(bool switchOn)
        {
            lock (_lock)
            {
                Logger.DebugFormat("Switching zero hard key LED to '{0}'.", (switchOn ? "on" : "off"));
                _zeroHardKeyLed.Value = switchOn ? 1 : 0;
            }
        }
    }
}
