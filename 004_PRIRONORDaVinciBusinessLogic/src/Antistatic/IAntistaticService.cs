/*
 * Antistatic service contract with property-change notification that also provides an optional
 * module. Discharging runs on an external or an internal path. It can be timed by a maximum
 * duration in seconds, or, on the external path only, started by a call with no duration.
 * Overloads accept an Action with the internal timed start and with each stop.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices;

namespace PRIRONOR.DaVinci.BusinessLogic.Antistatic
{
    public interface IAntistaticService : IOptionalModuleProvider, INotifyPropertyChanged
    {
        bool IsAntistaticKitConnected { get; }
        bool IsAntistaticModuleAvailable { get; }
        bool IsDischargingExternal { get; }
        bool IsDischargingInternal { get; }

        void StartTimedDischargingExternal(int maxDurationInSeconds);
        void StartTimedDischargingInternal(int maxDurationInSeconds);
        void StartTimedDischargingInternal(int maxDurationInSeconds, Action onDischargingInternalFinished);

        void StartDischargingExternal();

        void StopDischarging();
        void StopDischargingExternal();
        void StopDischargingExternal(Action onStopDischargingExternalFinished);
        void StopDischargingInternal();
        void StopDischargingInternal(Action onStopDischargingInternalFinished);
    }
}
