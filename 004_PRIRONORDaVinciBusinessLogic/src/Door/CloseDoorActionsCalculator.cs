/*
 * Decides which doors to close. It first picks the doors that may start the decision, and if any
 * of them is in one of six open states, it returns a Close action for every open automated door in
 * the full input. The constructor flag chooses that deciding set: when true, only automated doors
 * with a configured trigger count; when false, the whole input counts as soon as one such door
 * exists.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.Spectra.BaseFramework;

    internal class CloseDoorActionsCalculator : IDoorActionsCalculator
    {
        private readonly bool _configuredDoorHasToBeOpen;

        public CloseDoorActionsCalculator(bool configuredDoorHasToBeOpen)
        {
            _configuredDoorHasToBeOpen = configuredDoorHasToBeOpen;
        }

        public IEnumerable<DoorActionCalculationResult> CalculateDoorActions(IEnumerable<DoorCalculationProperties> doorCalculationProperties)
        {
            doorCalculationProperties.ThrowIfNull(nameof(doorCalculationProperties));

            var filteredCalculationRelevantProperties = FliterCalculationRelevantProperties(
                doorCalculationProperties);
            if (!filteredCalculationRelevantProperties.Any())
            {
                return new List<DoorActionCalculationResult>();
            }

            if (HasOpenDoors(filteredCalculationRelevantProperties))
            {
                // Uses the unfiltered input, so an open automated door without a trigger is closed
                // too. Example with the flag true: A is automated with a trigger and FullOpen, B
                // is automated without a trigger and OpenTimer1, C is manual and FullOpen. A makes
                // the check pass, A and B get Close, and C is left alone.
                return GetCloseDoorActionsForAutomatedOpenDoors(doorCalculationProperties);
            }
            else
            {
                return new List<DoorActionCalculationResult>();
            }
        }

        private IEnumerable<DoorCalculationProperties> FliterCalculationRelevantProperties(IEnumerable<DoorCalculationProperties> doorCalculationProperties)
        {
            IEnumerable<DoorCalculationProperties> filteredDoorCalculationProperties = GetAutomatedDoorsWithConfiguredTrigger(doorCalculationProperties);

            // With the flag false, suppose A is automated with a trigger but closed and C is
            // manual and FullOpen. The set is then all doors and HasOpenDoors is true because of
            // C, yet no Close action results, since C is not automated.
            if (!_configuredDoorHasToBeOpen)
            {
                filteredDoorCalculationProperties = filteredDoorCalculationProperties.Any()
                                                          ? doorCalculationProperties
                                                          : new List<DoorCalculationProperties>();
            }

            return filteredDoorCalculationProperties;
        }

        private static IList<DoorCalculationProperties> GetAutomatedDoorsWithConfiguredTrigger(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            return contributingDoorCalculationProperties.Where(properties =>
                    properties.IsTriggerConfigured &&
                    properties.ConfiguredDoorMode == AutomaticDoorMode.Automated).ToList();
        }

        private static bool HasOpenDoors(IEnumerable<DoorCalculationProperties> automatedDoorsWithEnabledTriggers)
        {
            // Same six open states as GetAllOpenAutomatedDoors but without a mode check, so when
            // the flag is false a manual door can count as open.
            return automatedDoorsWithEnabledTriggers.Any(properties => properties.CurrentDoorStatus == Status.FullOpen
                        || properties.CurrentDoorStatus == Status.PartiallyOpen
                        || properties.CurrentDoorStatus == Status.AutoOpen
                        || properties.CurrentDoorStatus == Status.OpenTimer2
                        || properties.CurrentDoorStatus == Status.OpenTimer1
                        || properties.CurrentDoorStatus == Status.PartiallyOpenClosing);
        }

        private static IEnumerable<DoorActionCalculationResult> GetCloseDoorActionsForAutomatedOpenDoors(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            return GetAllOpenAutomatedDoors(contributingDoorCalculationProperties).Select(door =>
                        new DoorActionCalculationResult(door.AffectedDoorIdentifier, DoorAction.Close)).ToList();
        }

        private static IEnumerable<DoorCalculationProperties> GetAllOpenAutomatedDoors(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            return contributingDoorCalculationProperties.Where(properties =>
                        properties.ConfiguredDoorMode == AutomaticDoorMode.Automated &&
                       (properties.CurrentDoorStatus == Status.FullOpen
                        || properties.CurrentDoorStatus == Status.PartiallyOpen
                        || properties.CurrentDoorStatus == Status.AutoOpen
                        || properties.CurrentDoorStatus == Status.OpenTimer2
                        || properties.CurrentDoorStatus == Status.OpenTimer1
                        || properties.CurrentDoorStatus == Status.PartiallyOpenClosing)).ToList();
        }
    }

}
