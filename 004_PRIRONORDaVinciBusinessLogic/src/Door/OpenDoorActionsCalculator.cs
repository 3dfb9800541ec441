namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PRIRONOR.DaVinci.Devices.Door;
	using PRIRONOR.Spectra.BaseFramework;
	using G = PRIRONOR.DaVinci.Devices.Door.Generated;

	/// <summary>
	/// Produces only Open actions, never a close; doors that are already open or opening are left
	/// untouched.
	/// </summary>
	internal class OpenDoorActionsCalculator : IDoorActionsCalculator
    {
		/// <summary>
		/// Calculates the door actions.
		/// </summary>
		/// <param name="doorCalculationProperties">The door calculation properties.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">doorCalculationProperties</exception>
		public IEnumerable<DoorActionCalculationResult> CalculateDoorActions(IEnumerable<DoorCalculationProperties> doorCalculationProperties)
        {
            ParameterHelper.ThrowIfNull(doorCalculationProperties, "doorCalculationProperties");

            // Only automated doors whose trigger is configured take part; an empty or all-manual
            // input returns an empty list, never null.
            var frontDoors = GetAutomatedDoorsWithConfiguredTrigger(doorCalculationProperties);
            if (frontDoors.Count == 0)
            {
                return new List<DoorActionCalculationResult>();
            }

            // If every remaining door is already Open or Opening, no action is returned. Example:
            // left Closed and right Open gives one Open, for left only.
            if (HasDoorsToOpen(frontDoors))
            {
                return GetOpenDoorActionsForAutomatedOpenDoors(frontDoors);
            }

            return new List<DoorActionCalculationResult>();
        }

		/// <summary>
		/// Gets the open door actions for automated open doors.
		/// </summary>
		/// <param name="contributingDoorCalculationProperties">The contributing door calculation properties.</param>
		/// <returns></returns>
		private static IEnumerable<DoorActionCalculationResult> GetOpenDoorActionsForAutomatedOpenDoors(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            return GetAllAutomatedDoorsToOpen(contributingDoorCalculationProperties).Select(door => new DoorActionCalculationResult(door.AffectedDoorIdentifier, DoorAction.Open));
        }

		/// <summary>
		/// Gets all automated doors to open.
		/// </summary>
		/// <param name="contributingDoorCalculationProperties">The contributing door calculation properties.</param>
		/// <returns></returns>
		private static IEnumerable<DoorCalculationProperties> GetAllAutomatedDoorsToOpen(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            // The mode test repeats the filter above, so this stays correct even if it is called
            // on an unfiltered list.
            return contributingDoorCalculationProperties
                    .Where(
                        properties =>
                        properties.ConfiguredDoorMode == AutomaticDoorMode.Automated &&
                        (properties.CurrentDoorStatus == G.Status.Closed ||
                         properties.CurrentDoorStatus == G.Status.Closing ||
                         properties.CurrentDoorStatus == G.Status.Moving)).ToList();
        }

		/// <summary>
		/// Determines whether [has doors to open] [the specified automated doors with enabled triggers].
		/// </summary>
		/// <param name="automatedDoorsWithEnabledTriggers">The automated doors with enabled triggers.</param>
		/// <returns></returns>
		private static bool HasDoorsToOpen(IList<DoorCalculationProperties> automatedDoorsWithEnabledTriggers)
        {
            return automatedDoorsWithEnabledTriggers.Any(
                properties =>
                properties.CurrentDoorStatus == G.Status.Closed || properties.CurrentDoorStatus == G.Status.Closing ||
                properties.CurrentDoorStatus == G.Status.Moving);
        }

		/// <summary>
		/// Gets the automated doors with configured trigger.
		/// </summary>
		/// <param name="contributingDoorCalculationProperties">The contributing door calculation properties.</param>
		/// <returns></returns>
		private static IList<DoorCalculationProperties> GetAutomatedDoorsWithConfiguredTrigger(IEnumerable<DoorCalculationProperties> contributingDoorCalculationProperties)
        {
            // ToList runs the filter once, so the Count, Any and Where calls that follow do not
            // walk the input again.
            return
                contributingDoorCalculationProperties.Where(
                    properties =>
                    properties.IsTriggerConfigured &&
                    properties.ConfiguredDoorMode == AutomaticDoorMode.Automated)
                .ToList();
        }
    }
}
