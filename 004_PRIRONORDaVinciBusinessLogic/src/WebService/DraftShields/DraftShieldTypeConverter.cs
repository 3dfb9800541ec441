/*
 * Converts identifiers and opening sides in both directions between the web-service contract enums
 * and the door-device enums, as extension methods. The identifier mappings pair members of the
 * same name. The opening-side mappings cover only left and right. A value with no mapping throws
 * instead of falling back to a default: ArgumentOutOfRangeException for identifiers,
 * NotSupportedException for opening sides.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.WebServiceContracts.DraftShields;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DraftShields
{
    internal static class DraftShieldTypeConverter
    {
        /// <summary>
        /// Maps each of the seven contract draft shield identifiers to the door identifier of the
        /// same name. Any other value, such as an integer cast to the enum, throws
        /// ArgumentOutOfRangeException with the parameter name and the value's text.
        /// </summary>
        public static DoorIdentifier ToBlLogic(this DraftShieldIdentifier draftShieldIdentifier)
        {
            switch (draftShieldIdentifier)
            {
                case DraftShieldIdentifier.PrimaryMassSpec:
                    return DoorIdentifier.PrimaryMassSpec;
                case DraftShieldIdentifier.SecondaryMassSpec:
                    return DoorIdentifier.SecondaryMassSpec;
                case DraftShieldIdentifier.Weighing:
                    return DoorIdentifier.Weighing;
                case DraftShieldIdentifier.WeighingRef:
                    return DoorIdentifier.WeighingRef;
                case DraftShieldIdentifier.LightRefA:
                    return DoorIdentifier.LightRefA;
                case DraftShieldIdentifier.LightRefB:
                    return DoorIdentifier.LightRefB;
                case DraftShieldIdentifier.MidRange:
                    return DoorIdentifier.MidRange;
                default:
                    throw new ArgumentOutOfRangeException("draftShieldIdentifier", draftShieldIdentifier.ToString());
            }
        }

        /// <summary>
        /// Inverse of the identifier mapping above. For the seven listed members, converting to the
        /// device enum and back returns the original value.
        /// </summary>
        public static DraftShieldIdentifier ToContract(this DoorIdentifier doorIdentifier)
        {
            switch (doorIdentifier)
            {
                case DoorIdentifier.PrimaryMassSpec:
                    return DraftShieldIdentifier.PrimaryMassSpec;
                case DoorIdentifier.SecondaryMassSpec:
                    return DraftShieldIdentifier.SecondaryMassSpec;
                case DoorIdentifier.Weighing:
                    return DraftShieldIdentifier.Weighing;
                case DoorIdentifier.WeighingRef:
                    return DraftShieldIdentifier.WeighingRef;
                case DoorIdentifier.LightRefA:
                    return DraftShieldIdentifier.LightRefA;
                case DoorIdentifier.LightRefB:
                    return DraftShieldIdentifier.LightRefB;
                case DoorIdentifier.MidRange:
                    return DraftShieldIdentifier.MidRange;
                default:
                    throw new ArgumentOutOfRangeException("doorIdentifier", doorIdentifier.ToString());
            }
        }

        /// <summary>
        /// Only OpenLeft and OpenRight have a contract counterpart. Other statuses, such as
        /// HalfOpen, CompletelyOpen or RepairStatus, throw NotSupportedException, so callers must
        /// pass only a status that already names a side.
        /// </summary>
        public static OpeningSide ToContract(this Status status)
        {
            switch (status)
            {
                case Status.OpenLeft:
                    return OpeningSide.OpenLeft;
                case Status.OpenRight:
                    return OpeningSide.OpenRight;
                default:
                    // Formatting with the invariant culture keeps the message text the same
                    // whatever the current thread culture is.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "status: {0}", status));
            }
        }

        /// <summary>
        /// Inverse of the status mapping above, with the same two-value limit and the same
        /// exception for anything else.
        /// </summary>
        public static Status ToBlLogic(this OpeningSide openingSide)
        {
            switch (openingSide)
            {
                case OpeningSide.OpenRight:
                    return Status.OpenRight;
                case OpeningSide.OpenLeft:
                    return Status.OpenLeft;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "openingSide: {0}", openingSide));
            }
        }
    }
}
