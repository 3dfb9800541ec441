/*
 * Maps hardware id strings to DeviceType values and classifies device types. The lookup table is
 * filled once in the static constructor and is only read afterwards. FromHardwareId returns
 * DeviceType.Unknown for a null or unmapped id instead of throwing. IsDlc and
 * IsMetrologicalRelevant are extension methods that test the enum value directly and don't use the
 * table.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Devices;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    public static class DeviceTypes
    {
        /// <summary>
        /// RPC interface id of the device state service (read by 004's device state lookup).
        /// </summary>
        public const short DeviceState = RpcDeviceType.DeviceState;

        /// <summary>
        /// Uses the default ordinal, case-sensitive string comparer. Several ids share one type;
        /// for example, both "77003016" and "77003034" give MagnusCellConnector.
        /// </summary>
        private static readonly IDictionary<string, DeviceType> HardwareIdToDeviceTypeMap;
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so a repeated id would make the type
        /// initializer fail. Every later use of DeviceTypes would then throw
        /// TypeInitializationException.
        /// </summary>
        static DeviceTypes()
        {
            var dict = new Dictionary<string, DeviceType>();
            dict.Add("77010012", DeviceType.MagnusDlc);
            dict.Add("77003016", DeviceType.MagnusCellConnector);
            dict.Add("77003034", DeviceType.MagnusCellConnector);
            dict.Add("77003017", DeviceType.MagnusWeighingDisplay);
            dict.Add("77003037", DeviceType.MagnusWeighingDisplay);
            dict.Add("77010016", DeviceType.PreciousDlc);
            dict.Add("77010022", DeviceType.PreciousDlc);
            dict.Add("77003023", DeviceType.PreciousInclinometer);
            dict.Add("77003035", DeviceType.PreciousInclinometer);
            dict.Add("77010008", DeviceType.ModulusDlc);
            dict.Add("77010021", DeviceType.ModulusDlc);
            dict.Add("77003022", DeviceType.ModulusCalDoorInclino);
            dict.Add("77003019", DeviceType.Pump);
            dict.Add("77003025", DeviceType.ModulusDosingLift);
            dict.Add("77003029", DeviceType.ModulusFlapDrive);
            dict.Add("77003027", DeviceType.ModulusPowderDosing);
            dict.Add("77003030", DeviceType.ModulusLiquidDosing);
            dict.Add("77003026", DeviceType.ModulusSampleChanger);
            dict.Add("77003028", DeviceType.ModulusTopDoor);
            dict.Add("77003033", DeviceType.ModulusInnerDoor);
            dict.Add("77003031", DeviceType.ModulusPeltier);
            dict.Add("77003032", DeviceType.ModulusRfidSmartSample);
            dict.Add("77003038", DeviceType.ModulusMcp);
            HardwareIdToDeviceTypeMap = dict;
        }

        public static DeviceType FromHardwareId(string hardwareId)
        {
            // TryGetValue throws ArgumentNullException for a null key, so null must be caught
            // before the lookup.
            if (hardwareId == null)
            {
                return DeviceType.Unknown;
            }

            // An exact match is required: " 77010012" with a leading space is not trimmed and
            // yields Unknown.
            if (!HardwareIdToDeviceTypeMap.TryGetValue(hardwareId, out DeviceType deviceType))
            {
                return DeviceType.Unknown;
            }

            return deviceType;
        }

        public static bool IsDlc(this DeviceType deviceType)
        {
            return deviceType == DeviceType.MagnusDlc ||
                   deviceType == DeviceType.ModulusDlc ||
                   deviceType == DeviceType.PreciousDlc;
        }

        /// <summary>
        /// True for exactly six types: the three DLCs, the Magnus cell connector, the Precious
        /// inclinometer and the Modulus cal door inclinometer. Every other value, Unknown included,
        /// gives false.
        /// </summary>
        public static bool IsMetrologicalRelevant(this DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.MagnusDlc:
                case DeviceType.MagnusCellConnector:
                case DeviceType.PreciousDlc:
                case DeviceType.PreciousInclinometer:
                case DeviceType.ModulusDlc:
                case DeviceType.ModulusCalDoorInclino:
                    return true;
                default:
                    return false;
            }
        }
    }
}
