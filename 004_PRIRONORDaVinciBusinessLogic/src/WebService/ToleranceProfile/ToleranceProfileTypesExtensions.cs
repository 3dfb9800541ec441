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
            // Each IndicatorColor member maps one-to-one onto the contract colour of the same
            // name. A member added to IndicatorColor without a case here fails at run time, not at
            // compile time.
            switch (indicatorColor)
            {
                case IndicatorColor.None:
                    return ScreenMarkColor.none;
                case IndicatorColor.Neutral:
                    return ScreenMarkColor.neutral;
                case IndicatorColor.White:
                    return ScreenMarkColor.white;
                case IndicatorColor.Yellow:
                    return ScreenMarkColor.yellow;
                case IndicatorColor.Red:
                    return ScreenMarkColor.red;
                case IndicatorColor.Blue:
                    return ScreenMarkColor.blue;
                case IndicatorColor.Green:
                    return ScreenMarkColor.green;
                case IndicatorColor.Black:
                    return ScreenMarkColor.black;

                // Reached for any value without a case, including integers cast to the enum that
                // match no named member. The value goes into the message in invariant culture so
                // logs read the same on every locale.
                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Indicator color {0} is not supported.", indicatorColor);

                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Converts from the generated enumeration to the web service contract.
        /// </summary>
        public static EnvironmentMode ToWebServiceContract(this Devices.Loadcell.Generated.EnvironmentMode environmentMode)
        {
            // Each generated environment mode maps onto the contract member of the same name,
            // ordered from least to most stable. Keep this switch in step with the generated type,
            // because a regenerated enum with extra members will throw below.
            switch (environmentMode)
            {
                case Devices.Loadcell.Generated.EnvironmentMode.VeryUnstable:
                    return EnvironmentMode.veryUnstable;
                case Devices.Loadcell.Generated.EnvironmentMode.Unstable:
                    return EnvironmentMode.unstable;
                case Devices.Loadcell.Generated.EnvironmentMode.TolerablyUnstable:
                    return EnvironmentMode.tolerablyUnstable;
                case Devices.Loadcell.Generated.EnvironmentMode.Stable:
                    return EnvironmentMode.stable;
                case Devices.Loadcell.Generated.EnvironmentMode.VeryStable:
                    return EnvironmentMode.veryStable;
                case Devices.Loadcell.Generated.EnvironmentMode.UltraStable:
                    return EnvironmentMode.ultraStable;

                // An unmapped mode is rejected rather than passed on as a default, so the client
                // never sees a stability setting the instrument does not have.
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
            // Maps the generated weighing mode onto the contract member of the same name. Each new
            // generated member needs a case here.
            switch (weighingMode)
            {
                case Devices.Loadcell.Generated.WeighingMode.Precise:
                    return WeighingMode.precise;
                case Devices.Loadcell.Generated.WeighingMode.Standard:
                    return WeighingMode.standard;
                case Devices.Loadcell.Generated.WeighingMode.Smart:
                    return WeighingMode.smart;
                case Devices.Loadcell.Generated.WeighingMode.Swift:
                    return WeighingMode.swift;
                case Devices.Loadcell.Generated.WeighingMode.Dynamic:
                    return WeighingMode.dynamic;

                // Throws instead of falling back to a default mode, so a wrong mode is never
                // reported to the client.
                default:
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
            // from strict to very fast. Each new generated member needs a case here.
            switch (valueReleaseMode)
            {
                case Devices.Loadcell.Generated.ValueReleaseMode.Strict:
                    return ValueReleaseMode.strict;
                case Devices.Loadcell.Generated.ValueReleaseMode.Normal:
                    return ValueReleaseMode.normal;
                case Devices.Loadcell.Generated.ValueReleaseMode.Dynamic:
                    return ValueReleaseMode.dynamic;
                case Devices.Loadcell.Generated.ValueReleaseMode.Fast:
                    return ValueReleaseMode.fast;
                case Devices.Loadcell.Generated.ValueReleaseMode.VeryFast:
                    return ValueReleaseMode.veryFast;

                // Throws instead of guessing, so the client never sees a release mode the device
                // did not report.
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
            // Readability members keep their names unchanged across both enums, d1 through d1000
            // in 1-2-5 steps. Each one needs its own case, because a member with no case lands in
            // the default and throws.
            switch (readability)
            {
                case Devices.Loadcell.Generated.Readability.d1:
                    return Readability.d1;
                case Devices.Loadcell.Generated.Readability.d2:
                    return Readability.d2;
                case Devices.Loadcell.Generated.Readability.d5:
                    return Readability.d5;
                case Devices.Loadcell.Generated.Readability.d10:
                    return Readability.d10;
                case Devices.Loadcell.Generated.Readability.d20:
                    return Readability.d20;
                case Devices.Loadcell.Generated.Readability.d50:
                    return Readability.d50;
                case Devices.Loadcell.Generated.Readability.d100:
                    return Readability.d100;
                case Devices.Loadcell.Generated.Readability.d200:
                    return Readability.d200;
                case Devices.Loadcell.Generated.Readability.d500:
                    return Readability.d500;
                case Devices.Loadcell.Generated.Readability.d1000:
                    return Readability.d1000;

                // Any other readability, including d-values between the listed steps, is rejected
                // with its value in the message.
                default:
                    var message = string.Format(CultureInfo.InvariantCulture, "Readability {0} is not supported.", readability);

                    throw new NotSupportedException(message);
            }
        }

        #endregion
    }
}
