/*
 * Mirrors push/pull movements of an automated outer door onto the inner door on the same side,
 * moving the inner door the opposite way. An outer door that reports Open closes the inner door.
 * One that reports PartlyOpen opens the inner door to its configured automation aperture, and one
 * that reports Closed opens it to FullOpenPosition. Execute hands the whole decision and move to
 * the business worker as one task: IsMirroringNeeded filters the event, then MoveInnerDoor picks
 * the target door and calls the door service.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    internal class DoorMirroring
    {
        /// <summary>
        /// Position passed to Open when the inner door should open completely, which happens when
        /// the outer door reports Closed.
        /// </summary>
        private const int FullOpenPosition = 100;

        private readonly IDoorService _doorService;
        private readonly IWorker _businessWorker;

        internal DoorMirroring(IDoorService doorService, IWorker businessWorker)
        {
            _doorService = ParameterHelper.ThrowIfNull(doorService, "doorService");
            _businessWorker = ParameterHelper.ThrowIfNull(businessWorker, "businessWorker");
        }

        internal void Execute(DoorStatusChangedEventArgs triggeringDoorEvent, IEnumerable<DoorSettingsAdapter> doorSettings)
        {
            _businessWorker.DoTask(() =>
            {
                // Materialised inside the task, so the settings are enumerated when the worker
                // runs it, not when Execute is called; a passed array is reused, and both helpers
                // share this one snapshot.
                DoorSettingsAdapter[] doorSettingsAdapters = doorSettings as DoorSettingsAdapter[] ?? doorSettings.ToArray();
                if (!IsMirroringNeeded(triggeringDoorEvent, doorSettingsAdapters))
                    return;

                MoveInnerDoor(triggeringDoorEvent, doorSettingsAdapters);
            });
        }

        private static bool IsMirroringNeeded(DoorStatusChangedEventArgs doorStatusChangedEventArgs, DoorSettingsAdapter[] doorSettings)
        {
            if (!doorStatusChangedEventArgs.IsPushPullTriggered)
                return false;

            if (doorStatusChangedEventArgs.DoorIdentifier != DoorIdentifier.RightOuter && doorStatusChangedEventArgs.DoorIdentifier != DoorIdentifier.LeftOuter)
                return false;

            // First throws if no setting exists for the triggering outer door, so the caller's
            // settings must include every outer door that can raise push/pull events.
            DoorSettingsAdapter outerDoorSetting = doorSettings.First(doorSetting => doorSetting.Identifier == doorStatusChangedEventArgs.DoorIdentifier);

            if (outerDoorSetting.DoorMode != AutomaticDoorMode.Automated)
                return false;

            // MoveInnerDoor looks up the inner door on the same side, so that one must be configured.
            if (!doorSettings.Any(s => s.Identifier == (doorStatusChangedEventArgs.DoorIdentifier == DoorIdentifier.RightOuter ? DoorIdentifier.RightInner : DoorIdentifier.LeftInner)))
                return false;

            // Any other status returns false here, so the switch in MoveInnerDoor only ever sees
            // these three values.
            if (doorStatusChangedEventArgs.DoorStatus != Status.Open
                && doorStatusChangedEventArgs.DoorStatus != Status.PartlyOpen
                && doorStatusChangedEventArgs.DoorStatus != Status.Closed)
                return false;

            return true;
        }

        private void MoveInnerDoor(DoorStatusChangedEventArgs triggeringDoorEvent, DoorSettingsAdapter[] doorSettingsAdapters)
        {
            // IsMirroringNeeded admitted only the two outer doors, so any identifier other than
            // RightOuter here is LeftOuter and maps to LeftInner.
            DoorIdentifier innerDoorToBeMoved = triggeringDoorEvent.DoorIdentifier == DoorIdentifier.RightOuter ? DoorIdentifier.RightInner : DoorIdentifier.LeftInner;

            DoorSettingsAdapter doorSettingOfDoorToBeMoved = doorSettingsAdapters.First(doorSetting => doorSetting.Identifier == innerDoorToBeMoved);

            switch (triggeringDoorEvent.DoorStatus)
            {
                case Status.Open:
                    _doorService.Close(new[] { innerDoorToBeMoved });
                    break;
                case Status.PartlyOpen:
                    _doorService.Open(new Dictionary<DoorIdentifier, int> { { innerDoorToBeMoved, doorSettingOfDoorToBeMoved.DoorAutomationAperture } });
                    break;
                case Status.Closed:
                    _doorService.Open(new Dictionary<DoorIdentifier, int> { { innerDoorToBeMoved, FullOpenPosition } });
                    break;
            }
        }
    }
}
