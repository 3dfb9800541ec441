/*
 * Extension methods that map LabX contract enums to what the instrument uses: date and time
 * display enums become .NET custom format strings, disconnect modes become disconnect actions, and
 * build numbers are shortened for official releases. Enum values without a case, including
 * Unspecified, throw ArgumentOutOfRangeException, so callers filter them first.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService
{
    internal static class LabXCommonValueConverter
    {
        public static String ToDateFormatString(this DateDisplayFormat displayFormat)
        {
            switch (displayFormat)
            {
                case DateDisplayFormat.DdMMmmmmyyyy: return "d.MMM.yyyy";
                case DateDisplayFormat.MMmmmmDdyyyy: return "MMM d yyyy";
                case DateDisplayFormat.DDmmMMyyyy: return "dd.MM.yyyy";
                case DateDisplayFormat.MMddyyyy: return "MM/dd/yyyy";
                case DateDisplayFormat.yyyyMMdd: return "yyyy-MM-dd";
                case DateDisplayFormat.yyyyMMdd2: return "yyyy/MM/dd";
            }
            throw new ArgumentOutOfRangeException("displayFormat");
        }

        /// <summary>
        /// In these patterns hh is the 12-hour clock with the tt AM/PM designator and HH the
        /// 24-hour clock: 14:05 gives "02.05 PM" with "hh.mm tt" under an English culture, and
        /// "14.05" with "HH.mm".
        /// </summary>
        public static String ToTimeFormatString(this TimeDisplayFormat displayFormat)
        {
            switch (displayFormat)
            {
                case TimeDisplayFormat.HHdotMMdotssAP: return "hh.mm tt";
                case TimeDisplayFormat.HHdotMM: return "HH.mm";
                case TimeDisplayFormat.hhcolonMMcolonssAP: return "hh:mm tt";
                case TimeDisplayFormat.HHcolonMM: return "HH:mm";
            }
            throw new ArgumentOutOfRangeException("displayFormat");
        }

        public static DisconnectAction ToDisconnectAction(this DisconnectMode mode)
        {
            switch (mode)
            {
                case DisconnectMode.PowerOff: return DisconnectAction.PowerOff;
                case DisconnectMode.Restart: return DisconnectAction.Restart;
            }
            throw new ArgumentOutOfRangeException("mode");
        }

        public static string ToShortBuildNumber(this string buildNumber)
        {
            if (string.IsNullOrEmpty(buildNumber))
            {
                return string.Empty;
            }

            var parts = buildNumber.Split('.').ToList();
            return (ReleaseFlags.IsOfficialRelease || ReleaseFlags.IsLabXInterfaceOnlyOfficialRelease)
                       ? (parts.Count > 3) ? string.Join(".", parts.GetRange(0, 3).ToArray()) : buildNumber
                       : buildNumber;
        }
    }
}
