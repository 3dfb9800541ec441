/*
 * Translates device-side and business-logic enumerations into the enumerations of the tolerance
 * profile web service contract. Each method is a stateless extension that switches on its input
 * and returns the contract member with the same name, so the two enums may use different numeric
 * values without changing the result. A value without a case, such as a member added later to the
 * source enum or an integer cast to it, falls to the default branch and raises
 * NotSupportedException naming the value. A caller therefore gets either a matching contract value
 * or an exception, never a fallback value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.ToleranceProfile
{
    using System;
    using System.Globalization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile;
    using ValueReleaseMode = PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile.ValueReleaseMode;
    using Readability = PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile.Readability;
    using EnvironmentMode = PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile.EnvironmentMode;
    using WeighingMode = PRIRONOR.DaVinci.WebServiceContracts.ToleranceProfile.WeighingMode;

    /// <summary>
    /// Extension methods for the generated web service types.
    /// </summary>
    internal static class ToleranceProfileTypesExtensions
    {
        #region Public methods

        /// <summary>
        /// Converts from the business logic enumeration to the web service contract.
        /// </summary>
        public static ScreenMarkColor ToWebServiceContract(this IndicatorColor indicatorColor)
        {
            // Matching is by member name, not by numeric value: IndicatorColor.Red yields
            // ScreenMarkColor.Red whatever integers stand behind either. The source and target
            // types have different names, but their eight members line up one to one.
            switch (indicatorColor)
            {
                // None has its own case instead of being left to the default branch, so an unset
                // color is passed on to the client rather than throwing.
                case IndicatorColor.None:
                    return ScreenMarkColor.None;
                case IndicatorColor.Neutral:
                    return ScreenMarkColor.Neutral;
                case IndicatorColor.White:
                    return ScreenMarkColor.White;
                case IndicatorColor.Yellow:
                    return ScreenMarkColor.Yellow;
                case IndicatorColor.Red:
                    return ScreenMarkColor.Red;
                case IndicatorColor.Blue:
                    return ScreenMarkColor.Blue;
                case IndicatorColor.Green:
                    return ScreenMarkColor.Green;
                case IndicatorColor.Black:
                    return ScreenMarkColor.Black;

                default:
                    // The text is formatted with the invariant culture so that it reads the same
                    // whatever culture the process runs under; the value appears by its enum name,
                    // or as a number when it matches no defined member.
                    var message = string.Format(CultureInfo.InvariantCulture, "Indicator color {0} is not supported.", indicatorColor);

                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Converts from the generated enumeration to the web service contract.
        /// </summary>
        public static EnvironmentMode ToWebServiceContract(this Devices.Loadcell.Generated.EnvironmentMode environmentMode)
        {
            // Six generated environment modes, from very unstable through very stable plus
            // automatic, each go to the contract member of the same name.
            switch (environmentMode)
            {
                case Devices.Loadcell.Generated.EnvironmentMode.VeryUnstable:
                    return EnvironmentMode.VeryUnstable;
                case Devices.Loadcell.Generated.EnvironmentMode.Unstable:
                    return EnvironmentMode.Unstable;
                case Devices.Loadcell.Generated.EnvironmentMode.Standard:
                    return EnvironmentMode.Standard;
                case Devices.Loadcell.Generated.EnvironmentMode.Stable:
                    return EnvironmentMode.Stable;
                case Devices.Loadcell.Generated.EnvironmentMode.VeryStable:
                    return EnvironmentMode.VeryStable;
                case Devices.Loadcell.Generated.EnvironmentMode.Automatic:
                    return EnvironmentMode.Automatic;

                // Reached by any value of the generated enumeration that has no case here, so a
                // missing case shows up as an exception at the first conversion instead of a wrong
                // mode being sent.
                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Environment mode {0} is not supported.", environmentMode);

                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Converts from the generated enumeration to the web service contract.
        /// </summary>
        public static WeighingMode ToWebServiceContract(this Devices.Loadcell.Generated.WeighingMode weighingMode)
        {
            // Five weighing modes are covered; a generated weighing mode outside these five is
            // never passed on to the web service.
            switch (weighingMode)
            {
                case Devices.Loadcell.Generated.WeighingMode.Universal:
                    return WeighingMode.Universal;
                case Devices.Loadcell.Generated.WeighingMode.Dosing:
                    return WeighingMode.Dosing;
                case Devices.Loadcell.Generated.WeighingMode.SensorMode:
                    return WeighingMode.SensorMode;
                case Devices.Loadcell.Generated.WeighingMode.CheckWeighing:
                    return WeighingMode.CheckWeighing;
                case Devices.Loadcell.Generated.WeighingMode.DynamicWeighing:
                    return WeighingMode.DynamicWeighing;

                default:
                    // Same invariant-culture message pattern as the other converters, so failures
                    // from any of them read alike.
                    var message = string.Format(CultureInfo.InvariantCulture, "Weighing mode {0} is not supported.", weighingMode);

                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Converts from the generated enumeration to the web service contract.
        /// </summary>
        public static ValueReleaseMode ToWebServiceContract(this Devices.Loadcell.Generated.ValueReleaseMode valueReleaseMode)
        {
            // Maps the generated value release mode onto the contract member of the same name,
            // from very reliable to very fast. Each new generated member needs a case here.
            switch (valueReleaseMode)
            {
                case Devices.Loadcell.Generated.ValueReleaseMode.VeryReliable:
                    return ValueReleaseMode.VeryReliable;
                case Devices.Loadcell.Generated.ValueReleaseMode.Reliable:
                    return ValueReleaseMode.Reliable;
                case Devices.Loadcell.Generated.ValueReleaseMode.ReliableAndFast:
                    return ValueReleaseMode.ReliableAndFast;
                case Devices.Loadcell.Generated.ValueReleaseMode.Fast:
                    return ValueReleaseMode.Fast;
                case Devices.Loadcell.Generated.ValueReleaseMode.VeryFast:
                    return ValueReleaseMode.VeryFast;

                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Value release mode {0} is not supported.", valueReleaseMode);

                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Converts from the generated enumeration to the web service contract.
        /// </summary>
        public static Readability ToWebServiceContract(this Devices.Loadcell.Generated.Readability readability)
        {
            // The readability steps follow the series 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000;
            // each of the ten is mapped to the identically named contract member.
            switch (readability)
            {
                case Devices.Loadcell.Generated.Readability.Readability1d:
                    return Readability.Readability1d;
                case Devices.Loadcell.Generated.Readability.Readability2d:
                    return Readability.Readability2d;
                case Devices.Loadcell.Generated.Readability.Readability5d:
                    return Readability.Readability5d;
                case Devices.Loadcell.Generated.Readability.Readability10d:
                    return Readability.Readability10d;
                case Devices.Loadcell.Generated.Readability.Readability20d:
                    return Readability.Readability20d;
                case Devices.Loadcell.Generated.Readability.Readability50d:
                    return Readability.Readability50d;
                case Devices.Loadcell.Generated.Readability.Readability100d:
                    return Readability.Readability100d;
                case Devices.Loadcell.Generated.Readability.Readability200d:
                    return Readability.Readability200d;
                case Devices.Loadcell.Generated.Readability.Readability500d:
                    return Readability.Readability500d;
                case Devices.Loadcell.Generated.Readability.Readability1000d:
                    return Readability.Readability1000d;

                default:
                    // An undefined readability, for example a raw integer cast to the generated
                    // type, ends here and throws instead of being rounded to a nearby step.
                    var message = string.Format(CultureInfo.InvariantCulture, "Readability {0} is not supported.", readability);

                    throw new NotSupportedException(message);
            }
        }

        #endregion
    }
}
