/*
 * A USB antistatic kit with an activation setting, a discharging flag, an after-door-closed
 * duration, and calls to start timed or open-ended discharging and to stop it.
 */
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.AntistaticKit
{
    public interface IAntistaticKit : IUsbPeripheral
    {
        AntistaticKitActivation Activation { get; set; }

        bool IsDischarging { get; }

        int AfterDoorClosedDuration { get; set; }

        /// <summary>
        /// The timed variant takes its limit in milliseconds.
        /// </summary>
        void StartTimedDischarging(int maxDurationInMilliseconds);

        void StartDischarging();

        void StopDischarging();
    }
}
