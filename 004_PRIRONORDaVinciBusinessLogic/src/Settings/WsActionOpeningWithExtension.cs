/*
 * Converts between WsActionOpeningWith values and their whole-number percentages in both
 * directions, so 75 becomes Percent75 and Percent75 becomes 75 again. The two switches mirror each
 * other, and any value outside the four mapped pairs throws ArgumentException.
 */
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    internal static class WsActionOpeningWithExtension
    {
        internal static int ConvertToInt(this WsActionOpeningWith openingWith)
        {
            switch (openingWith)
            {
                case WsActionOpeningWith.Percent100:
                    return 100;

                case WsActionOpeningWith.Percent75:
                    return 75;

                case WsActionOpeningWith.Percent50:
                    return 50;

                case WsActionOpeningWith.Percent25:
                    return 25;

                // An enum value outside the four mapped members, such as an integer cast to the
                // enum, ends up here, so there is no fallback percentage.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown value: {0}", openingWith));
            }
        }

        internal static WsActionOpeningWith ConvertToWsActionOpeningWith(this int openingWith)
        {
            switch (openingWith)
            {
                case 100:
                    return WsActionOpeningWith.Percent100;

                case 75:
                    return WsActionOpeningWith.Percent75;

                case 50:
                    return WsActionOpeningWith.Percent50;

                case 25:
                    return WsActionOpeningWith.Percent25;

                // Only exact matches convert: 30 or 0 throws here rather than rounding to the
                // nearest step.
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown value: {0}", openingWith));
            }
        }
    }
}
