/*
 * Chooses which automatic door values from an imported source can be applied to the target
 * balance. The inner door aperture is taken from the source only when both sides have one. The
 * door settings type is mapped to a type the target actually offers, or to null when there is
 * none.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Door;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    internal class DoorAutomationSettingsImport
    {
        /// <summary>
        /// Example: (30, 50) gives 30, (30, null) gives null and (null, 50) gives 50. The target's
        /// own value is kept unless both values are present.
        /// </summary>
        public static Int32? GetTargetInnerDoorAperture(Int32? sourceAperture, Int32? targetAperture)
        {
            if (sourceAperture.HasValue && targetAperture.HasValue)
            {
                return sourceAperture;
            }
            return targetAperture;
        }

        public static AutomaticDoorSettingsType? GetTargetSettingsType(AutomaticDoorSettingsType sourceSettingsType,
            IList<AutomaticDoorSettingsType> availableSettingsTypes)
        {
            // The list is passed to Contains for every case except Flap, so a null list fails
            // there.
            switch (sourceSettingsType)
            {
                case AutomaticDoorSettingsType.Radial:
                case AutomaticDoorSettingsType.Top:
                    if (availableSettingsTypes.Contains(sourceSettingsType) == false)
                    {
                        return null;
                    }
                    return sourceSettingsType;
                // Left sources are mapped by side only: either left type yields LeftWithInner when
                // it is available, and LeftWithoutInner otherwise. Right sources are mapped the
                // same way.
                case AutomaticDoorSettingsType.LeftWithInner:
                case AutomaticDoorSettingsType.LeftWithoutInner:
                    if (availableSettingsTypes.Contains(AutomaticDoorSettingsType.LeftWithInner))
                    {
                        return AutomaticDoorSettingsType.LeftWithInner;
                    }
                    if (availableSettingsTypes.Contains(AutomaticDoorSettingsType.LeftWithoutInner))
                    {
                        return AutomaticDoorSettingsType.LeftWithoutInner;
                    }
                    return null;
                case AutomaticDoorSettingsType.RightWithInner:
                case AutomaticDoorSettingsType.RightWithoutInner:
                    if (availableSettingsTypes.Contains(AutomaticDoorSettingsType.RightWithInner))
                    {
                        return AutomaticDoorSettingsType.RightWithInner;
                    }
                    if (availableSettingsTypes.Contains(AutomaticDoorSettingsType.RightWithoutInner))
                    {
                        return AutomaticDoorSettingsType.RightWithoutInner;
                    }
                    return null;
                // Flap is never carried over, even when the target offers it.
                case AutomaticDoorSettingsType.Flap:
                    return null;
                // Any enum value not handled above throws, so a new door type must be added to
                // this switch.
                default:
                    throw new ArgumentOutOfRangeException("sourceSettingsType");
            }
        }
    }
}
