/*
 * Turns door identifiers into readable descriptions and works out the contract opening side from a
 * door's device status. Description reads a fixed table of seven entries and throws for any
 * identifier that the table lacks. OpeningSideForOpenDoors hands a status to
 * DraftShieldTypeConverter.ToContract only after checking the door and its status.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields
{
    internal static class DoorIdentifierExtension
    {
        /// <summary>
        /// The flap entry reads "flap drive" rather than a door wording, so callers that show this
        /// text name the flap as a drive.
        /// </summary>
        private static readonly Dictionary<DoorIdentifier, string> DoorIndentifierToDescriptionMapper =
            new Dictionary<DoorIdentifier, string>
        {
            {DoorIdentifier.LeftInner,"left inner door"},
            {DoorIdentifier.LeftOuter,"left outer door"},
            {DoorIdentifier.RightOuter,"right outer door"},
            {DoorIdentifier.RightInner,"right inner door"},
            {DoorIdentifier.Top ,"top door"},
            {DoorIdentifier.Radial,"radial door"},
            {DoorIdentifier.Flap,"flap drive"}
        };

        public static string Description(this DoorIdentifier doorIdentifier)
        {
            if (DoorIndentifierToDescriptionMapper.ContainsKey(doorIdentifier))
            {
                return DoorIndentifierToDescriptionMapper[doorIdentifier];
            }

            // The message is the enum value's name, so an identifier with no table entry shows up
            // by name in the exception.
            throw new KeyNotFoundException(doorIdentifier.ToString());
        }

        /// <summary>
        /// Only the radial door reports an opening side, and only while it is open to the left or
        /// the right; every other case gives null.
        /// </summary>
        public static OpeningSide? OpeningSideForOpenDoors(this DoorIdentifier doorIdentifier,
                                                           Status doorStatus)
        {
            if (doorIdentifier != DoorIdentifier.Radial)
            {
                return null;
            }

            // Closed and other non-open states stop here, so ToContract only ever receives
            // OpenLeft or OpenRight.
            if (doorStatus != Status.OpenLeft && doorStatus != Status.OpenRight)
            {
                return null;
            }

            return DraftShieldTypeConverter.ToContract(doorStatus);
        }
    }
}
