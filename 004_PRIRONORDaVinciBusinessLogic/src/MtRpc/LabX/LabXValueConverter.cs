/*
 * Converts values between the business-logic, database and device enums and the Midl contract
 * types, in both directions where a reverse overload exists. It also turns locale strings into
 * cultures, start times into RpcDateTime arrays and numbers into contract decimals. Every method
 * is a stateless extension method, so calls need no order. The only shared state is the static
 * logger, which many default branches write to before throwing ArgumentOutOfRangeException. Many
 * enum pairs map one to one, but some fold several inputs into one output, so a value sent out and
 * read back need not come back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.Inclinometer;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using AdjustmentTrigger = PRIRONOR.DaVinci.Database.AdjustmentTrigger;
using AdjustmentType = PRIRONOR.DaVinci.Base.AdjustmentType;
using MidlAdjustmentTrigger = PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentTrigger;
using MidlAdjustmentType = PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentType;
using MidlDetectWeightResult = PRIRONOR.DaVinci.LabXContracts.Midl.DetectWeightResult;
using MidlDoorMode = PRIRONOR.DaVinci.LabXContracts.Midl.DoorMode;
using MidlDoorState = PRIRONOR.DaVinci.LabXContracts.Midl.DoorState;
using MidlInclinometerState = PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerState;
using MidlInclinometerType = PRIRONOR.DaVinci.LabXContracts.Midl.InclinometerType;
using MidlLevellingWarningModeEnum = PRIRONOR.DaVinci.LabXContracts.Midl.LevellingWarningModeEnum;
using MidlMassUnit = PRIRONOR.DaVinci.LabXContracts.Midl.MassUnit;
using MidlMinWeighType = PRIRONOR.DaVinci.LabXContracts.Midl.MinWeighType;
using MidlReadabilitySetting = PRIRONOR.DaVinci.LabXContracts.Midl.ReadabilitySetting;
using MidlRpcDecimal = PRIRONOR.DaVinci.LabXContracts.Midl.RpcDecimal;
using MidlTareType = PRIRONOR.DaVinci.LabXContracts.Midl.TareType;
using MidlTestScheduleType = PRIRONOR.DaVinci.LabXContracts.Midl.TestScheduleType;
using MidlValueRelease = PRIRONOR.DaVinci.LabXContracts.Midl.ValueRelease;
using MidlWeighingEnvironment = PRIRONOR.DaVinci.LabXContracts.Midl.WeighingEnvironment;
using MidlWeighingMode = PRIRONOR.DaVinci.LabXContracts.Midl.WeighingMode;
using MidlWeighingResult = PRIRONOR.DaVinci.LabXContracts.Midl.WeighingResult;
using MidlWeightClass = PRIRONOR.DaVinci.LabXContracts.Midl.WeightClass;
using MidlWeightDetectionMode = PRIRONOR.DaVinci.LabXContracts.Midl.WeightDetectionMode;
using MidlWeightState = PRIRONOR.DaVinci.LabXContracts.Midl.WeightState;
using MinWeighType = PRIRONOR.DaVinci.Devices.QualityManagement.MinWeighType;
using WeighingMode = PRIRONOR.DaVinci.Devices.Loadcell.Generated.WeighingMode;
using WeightDetectionMode = PRIRONOR.DaVinci.BusinessLogic.Loadcell.WeightDetectionMode;
using AutomaticDoorMode = PRIRONOR.DaVinci.BusinessLogic.Door.AutomaticDoorMode;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Static so that each conversion can be called as an extension method on the value being
    /// converted, and so that no instance state exists to share between calls.
    /// </summary>
    public static class LabXValueConverter
    {
        /// <summary>
        /// Used by the conversions that log an unexpected value before throwing; the log line
        /// carries the enum type name and the value. The exception usually carries only the
        /// parameter name, except in ToMinWeighType and ToEnvironmentMode, whose messages also
        /// include the value.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXValueConverter));

        /// <summary>
        /// Picks a supported culture by the first two characters of the locale. For example,
        /// "de-CH" gives "de", and the method returns the first culture, in the order
        /// EnumHelper.GetValues yields the Language values, whose name starts with those letters
        /// ignoring case. A null or one-character locale falls back to "en", and a prefix that
        /// matches no supported culture falls back to the English mapping instead of returning
        /// null.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public static CultureInfo ToCultureInfo(this string labXLocale)
        {
            // Default language code, used when the locale is too short to hold one.
            var languageCode = "en";

            // The length check also guards Substring, which throws for a string shorter than two
            // characters; a locale such as "x" therefore resolves through "en".
            if (labXLocale != null && labXLocale.Length >= 2)
            {
                // Only the language part is kept and any region or script suffix is dropped, so
                // "pt-BR" and "pt-PT" both search for "pt" and resolve to the same culture.
                languageCode = labXLocale.Substring(0, 2);
            }

            // When two supported cultures share the prefix, the first one in enumeration order
            // wins. Because the comparison ignores case, "DE" matches as well as "de". If
            // FirstOrDefault finds nothing, the ?? operator supplies the English culture.
            var value = EnumHelper.GetValues<Language>()
                                  .Select(LanguageHelper.MapLanguageToCulture)
                                  .FirstOrDefault(ci => ci.Name.StartsWith(languageCode, StringComparison.OrdinalIgnoreCase)) ??
                        LanguageHelper.MapLanguageToCulture(Language.English);

            return value;
        }

        /// <summary>
        /// One-to-one translation of an incoming detection mode into the business-logic enum by
        /// member name. Undefined passes through rather than being rejected. Any other numeric
        /// value, such as an int cast to the enum that the switch does not list, throws
        /// ArgumentOutOfRangeException without a log entry.
        /// </summary>
        public static WeightDetectionMode ToWeightDetectionMode(this MidlWeightDetectionMode weightDetectionMode)
        {
            switch (weightDetectionMode)
            {
                case MidlWeightDetectionMode.Undefined:
                    return WeightDetectionMode.Undefined;
                case MidlWeightDetectionMode.AboveOrEqual:
                    return WeightDetectionMode.AboveOrEqual;
                case MidlWeightDetectionMode.BelowOrEqual:
                    return WeightDetectionMode.BelowOrEqual;
                case MidlWeightDetectionMode.PositiveTransition:
                    return WeightDetectionMode.PositiveTransition;
                case MidlWeightDetectionMode.NegativeTransition:
                    return WeightDetectionMode.NegativeTransition;
                case MidlWeightDetectionMode.AnyTransition:
                    return WeightDetectionMode.AnyTransition;
                case MidlWeightDetectionMode.PositiveDelta:
                    return WeightDetectionMode.PositiveDelta;
                case MidlWeightDetectionMode.NegativeDelta:
                    return WeightDetectionMode.NegativeDelta;
                case MidlWeightDetectionMode.AnyDelta:
                    return WeightDetectionMode.AnyDelta;
                default:
                    throw new ArgumentOutOfRangeException("weightDetectionMode");
            }
        }

        /// <summary>
        /// Outgoing translation of the detection outcome in which each value keeps its own contract
        /// member, so Overload and Underload stay distinct here. ToResultState, by contrast, folds
        /// both into UNDEFINED. Unlisted values throw without being logged.
        /// </summary>
        public static MidlDetectWeightResult ToDetectWeightResult(this BusinessLogic.Loadcell.DetectWeightResult detectWeightResult)
        {
            switch (detectWeightResult)
            {
                case BusinessLogic.Loadcell.DetectWeightResult.Ok:
                    return MidlDetectWeightResult.Ok;

                case BusinessLogic.Loadcell.DetectWeightResult.Error:
                    return MidlDetectWeightResult.Error;

                case BusinessLogic.Loadcell.DetectWeightResult.Canceled:
                    return MidlDetectWeightResult.Canceled;

                case BusinessLogic.Loadcell.DetectWeightResult.Overload:
                    return MidlDetectWeightResult.Overload;

                case BusinessLogic.Loadcell.DetectWeightResult.Underload:
                    return MidlDetectWeightResult.Underload;

                case BusinessLogic.Loadcell.DetectWeightResult.Undefined:
                    return MidlDetectWeightResult.Undefined;

                default:
                    throw new ArgumentOutOfRangeException("detectWeightResult");
            }
        }

        /// <summary>
        /// Lets callers pass a unit that may be unset. Null becomes MidlMassUnit.Undefined instead
        /// of throwing, and a present value goes to the non-nullable overload, which does throw for
        /// unknown units.
        /// </summary>
        public static MidlMassUnit ToMassUnit(this WeightUnit? value)
        {
            if (value.HasValue)
            {
                // The non-nullable overload handles every present value, including
                // WeightUnit.Undefined, which it also sends to MidlMassUnit.Undefined.
                return value.Value.ToMassUnit();
            }

            return MidlMassUnit.Undefined;
        }

        /// <summary>
        /// Maps every listed unit, WeightUnit.Undefined included, to the contract member of the
        /// same name. The reverse is ToNullableWeightUnit, so a new unit must be added to both
        /// switches, or it will log and throw in one direction.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static MidlMassUnit ToMassUnit(this WeightUnit value)
        {
            switch (value)
            {
                case WeightUnit.Undefined:
                    return MidlMassUnit.Undefined;
                case WeightUnit.Milligram:
                    return MidlMassUnit.Milligram;
                case WeightUnit.Microgram:
                    return MidlMassUnit.Microgram;
                case WeightUnit.Gram:
                    return MidlMassUnit.Gram;
                case WeightUnit.Kilogram:
                    return MidlMassUnit.Kilogram;
                case WeightUnit.MilliEntier:
                    return MidlMassUnit.MilliEntier;
                case WeightUnit.MicroEntier:
                    return MidlMassUnit.MicroEntier;
                case WeightUnit.Ounce:
                    return MidlMassUnit.Ounce;
                case WeightUnit.Pound:
                    return MidlMassUnit.Pound;
                case WeightUnit.PoundOunce:
                    return MidlMassUnit.PoundOunce;
                case WeightUnit.TroyOunce:
                    return MidlMassUnit.TroyOunce;
                case WeightUnit.Carat:
                    return MidlMassUnit.Carat;
                case WeightUnit.MesghalOfficial:
                    return MidlMassUnit.MesghalOfficial;
                case WeightUnit.MesghalCommercial:
                    return MidlMassUnit.MesghalCommercial;
                case WeightUnit.Momme:
                    return MidlMassUnit.Momme;
                case WeightUnit.Tael:
                    return MidlMassUnit.Tael;
                case WeightUnit.HongKongTael:
                    return MidlMassUnit.HongKongTael;
                case WeightUnit.SingaporeTael:
                    return MidlMassUnit.SingaporeTael;
                case WeightUnit.TaiwanTael:
                    return MidlMassUnit.TaiwanTael;
                case WeightUnit.Baht:
                    return MidlMassUnit.Baht;
                case WeightUnit.Covan:
                    return MidlMassUnit.Covan;
                case WeightUnit.Tola:
                    return MidlMassUnit.Tola;
                case WeightUnit.Don:
                    return MidlMassUnit.Don;
                case WeightUnit.TontokOrMun:
                    return MidlMassUnit.TontokOrMun;
                case WeightUnit.Tical:
                    return MidlMassUnit.Tical;
                case WeightUnit.Percent:
                    return MidlMassUnit.Percent;
                case WeightUnit.Grain:
                    return MidlMassUnit.Grain;
                case WeightUnit.Pennyweight:
                    return MidlMassUnit.Pennyweight;
                case WeightUnit.Custom1:
                    return MidlMassUnit.Custom1;
                default:
                    // Logged before throwing so that the unsupported value appears in the log,
                    // because the exception itself names only the parameter.
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Strict form of ToNullableWeightUnit. MidlMassUnit.Undefined yields null there and is
        /// turned into ArgumentOutOfRangeException here without a log entry; other unknown values
        /// already throw, after logging, inside ToNullableWeightUnit. As a result,
        /// WeightUnit.Undefined sent out through ToMassUnit cannot be read back with this method.
        /// </summary>
        public static WeightUnit ToWeightUnit(this MidlMassUnit value)
        {
            WeightUnit? result = value.ToNullableWeightUnit();

            // This branch is reached only for MidlMassUnit.Undefined, since every other input
            // either returns a unit or has already thrown.
            if (!result.HasValue)
            {
                throw new ArgumentOutOfRangeException("value");
            }

            return result.Value;
        }

        /// <summary>
        /// Undefined maps to null rather than to WeightUnit.Undefined, so callers can treat it as
        /// "no unit given". Every other listed member maps to the WeightUnit of the same name, and
        /// unknown values are logged and rejected.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static WeightUnit? ToNullableWeightUnit(this MidlMassUnit value)
        {
            switch (value)
            {
                case MidlMassUnit.Undefined:
                    return null;
                case MidlMassUnit.Milligram:
                    return WeightUnit.Milligram;
                case MidlMassUnit.Microgram:
                    return WeightUnit.Microgram;
                case MidlMassUnit.Gram:
                    return WeightUnit.Gram;
                case MidlMassUnit.Kilogram:
                    return WeightUnit.Kilogram;
                case MidlMassUnit.MilliEntier:
                    return WeightUnit.MilliEntier;
                case MidlMassUnit.MicroEntier:
                    return WeightUnit.MicroEntier;
                case MidlMassUnit.Ounce:
                    return WeightUnit.Ounce;
                case MidlMassUnit.Pound:
                    return WeightUnit.Pound;
                case MidlMassUnit.PoundOunce:
                    return WeightUnit.PoundOunce;
                case MidlMassUnit.TroyOunce:
                    return WeightUnit.TroyOunce;
                case MidlMassUnit.Carat:
                    return WeightUnit.Carat;
                case MidlMassUnit.MesghalOfficial:
                    return WeightUnit.MesghalOfficial;
                case MidlMassUnit.MesghalCommercial:
                    return WeightUnit.MesghalCommercial;
                case MidlMassUnit.Momme:
                    return WeightUnit.Momme;
                case MidlMassUnit.Tael:
                    return WeightUnit.Tael;
                case MidlMassUnit.HongKongTael:
                    return WeightUnit.HongKongTael;
                case MidlMassUnit.SingaporeTael:
                    return WeightUnit.SingaporeTael;
                case MidlMassUnit.TaiwanTael:
                    return WeightUnit.TaiwanTael;
                case MidlMassUnit.Baht:
                    return WeightUnit.Baht;
                case MidlMassUnit.Covan:
                    return WeightUnit.Covan;
                case MidlMassUnit.Tola:
                    return WeightUnit.Tola;
                case MidlMassUnit.Don:
                    return WeightUnit.Don;
                case MidlMassUnit.TontokOrMun:
                    return WeightUnit.TontokOrMun;
                case MidlMassUnit.Tical:
                    return WeightUnit.Tical;
                case MidlMassUnit.Percent:
                    return WeightUnit.Percent;
                case MidlMassUnit.Grain:
                    return WeightUnit.Grain;
                case MidlMassUnit.Pennyweight:
                    return WeightUnit.Pennyweight;
                case MidlMassUnit.Custom1:
                    return WeightUnit.Custom1;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Translates the minimum-weight method for the contract. StaticMT is renamed Static, and
        /// the three Iso variants and Dynamic keep their names. This class has no reverse mapping
        /// for this enum.
        /// </summary>
        public static MidlMinWeighType ToMinWeighType(this MinWeighType value)
        {
            switch (value)
            {
                // User has no contract counterpart and shares Undefined with the unset value, so
                // the receiving side cannot tell the two apart.
                case MinWeighType.Undefined:
                case MinWeighType.User:
                    return MidlMinWeighType.Undefined;
                case MinWeighType.StaticMT:
                    return MidlMinWeighType.Static;
                case MinWeighType.StaticThirdParty:
                    return MidlMinWeighType.StaticThirdParty;
                case MinWeighType.Dynamic:
                    return MidlMinWeighType.Dynamic;
                case MinWeighType.IsoGold:
                    return MidlMinWeighType.IsoGold;
                case MinWeighType.IsoSilver:
                    return MidlMinWeighType.IsoSilver;
                case MinWeighType.IsoMercury:
                    return MidlMinWeighType.IsoMercury;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value", "Unknown value: " + value);
            }
        }

        /// <summary>
        /// Only three behaviours are accepted. AutomaticLeveling and Automatic both report
        /// Automatic, so the contract cannot distinguish them, and OnDemand reports OnDemand. Any
        /// other behaviour is logged and rejected.
        /// </summary>
        public static MidlInclinometerType ToInclinometerType(this InclinationControlBehavior value)
        {
            switch (value)
            {
                case InclinationControlBehavior.AutomaticLeveling:
                case InclinationControlBehavior.Automatic:
                    return MidlInclinometerType.Automatic;
                case InclinationControlBehavior.OnDemand:
                    return MidlInclinometerType.OnDemand;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Outgoing weighing mode; the five modes map by name. The overload below mirrors this
        /// mapping exactly, so a mode sent out and read back comes back unchanged.
        /// </summary>
        public static MidlWeighingMode ToWeighingMode(this WeighingMode value)
        {
            switch (value)
            {
                case WeighingMode.Universal:
                    return MidlWeighingMode.Universal;
                case WeighingMode.Dosing:
                    return MidlWeighingMode.Dosing;
                case WeighingMode.SensorMode:
                    return MidlWeighingMode.SensorMode;
                case WeighingMode.CheckWeighing:
                    return MidlWeighingMode.CheckWeighing;
                case WeighingMode.DynamicWeighing:
                    return MidlWeighingMode.DynamicWeighing;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Reverse of the overload above, chosen by the parameter type. The two switches must list
        /// the same five modes, or a round trip will throw.
        /// </summary>
        public static WeighingMode ToWeighingMode(this MidlWeighingMode value)
        {
            switch (value)
            {
                case MidlWeighingMode.Universal:
                    return WeighingMode.Universal;
                case MidlWeighingMode.Dosing:
                    return WeighingMode.Dosing;
                case MidlWeighingMode.SensorMode:
                    return WeighingMode.SensorMode;
                case MidlWeighingMode.CheckWeighing:
                    return WeighingMode.CheckWeighing;
                case MidlWeighingMode.DynamicWeighing:
                    return WeighingMode.DynamicWeighing;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Six environment levels map by name. ToEnvironmentMode is the inverse; it lists the cases
        /// in the opposite order but keeps the same pairs, so each level round-trips.
        /// </summary>
        public static MidlWeighingEnvironment ToWeighingEnvironment(this EnvironmentMode value)
        {
            switch (value)
            {
                case EnvironmentMode.Unstable:
                    return MidlWeighingEnvironment.Unstable;
                case EnvironmentMode.VeryUnstable:
                    return MidlWeighingEnvironment.VeryUnstable;
                case EnvironmentMode.Standard:
                    return MidlWeighingEnvironment.Standard;
                case EnvironmentMode.Automatic:
                    return MidlWeighingEnvironment.Automatic;
                case EnvironmentMode.Stable:
                    return MidlWeighingEnvironment.Stable;
                case EnvironmentMode.VeryStable:
                    return MidlWeighingEnvironment.VeryStable;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Inverse of ToWeighingEnvironment. Besides the log entry, its exception message includes
        /// the rejected value.
        /// </summary>
        public static EnvironmentMode ToEnvironmentMode(this MidlWeighingEnvironment value)
        {
            switch (value)
            {
                case MidlWeighingEnvironment.VeryStable:
                    return EnvironmentMode.VeryStable;
                case MidlWeighingEnvironment.Stable:
                    return EnvironmentMode.Stable;
                case MidlWeighingEnvironment.Automatic:
                    return EnvironmentMode.Automatic;
                case MidlWeighingEnvironment.Standard:
                    return EnvironmentMode.Standard;
                case MidlWeighingEnvironment.VeryUnstable:
                    return EnvironmentMode.VeryUnstable;
                case MidlWeighingEnvironment.Unstable:
                    return EnvironmentMode.Unstable;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value", "Unknown value " + value);
            }
        }

        /// <summary>
        /// Maps by name except for ReliableAndFast, which the contract calls ReliableFast; the
        /// overload below reverses that pair.
        /// </summary>
        public static MidlValueRelease ToValueRelease(this ValueReleaseMode value)
        {
            switch (value)
            {
                case ValueReleaseMode.Fast:
                    return MidlValueRelease.Fast;
                case ValueReleaseMode.VeryReliable:
                    return MidlValueRelease.VeryReliable;
                case ValueReleaseMode.Reliable:
                    return MidlValueRelease.Reliable;
                case ValueReleaseMode.ReliableAndFast:
                    return MidlValueRelease.ReliableFast;
                case ValueReleaseMode.VeryFast:
                    return MidlValueRelease.VeryFast;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Shares its method name with the outgoing overload, so the parameter type picks the
        /// direction. ReliableFast turns back into ReliableAndFast, and all five values round-trip.
        /// </summary>
        public static ValueReleaseMode ToValueRelease(this MidlValueRelease value)
        {
            switch (value)
            {
                case MidlValueRelease.Fast:
                    return ValueReleaseMode.Fast;
                case MidlValueRelease.VeryReliable:
                    return ValueReleaseMode.VeryReliable;
                case MidlValueRelease.Reliable:
                    return ValueReleaseMode.Reliable;
                case MidlValueRelease.ReliableFast:
                    return ValueReleaseMode.ReliableAndFast;
                case MidlValueRelease.VeryFast:
                    return ValueReleaseMode.VeryFast;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Two groups are mapped. The ten ReadabilityNd steps map by name, and the ten lowercase
        /// max members map to contract members with different names in the listed pairs, for
        /// example max1u to ZERO_MICROGRAMS. The overload below reverses each pair, so a change
        /// here must be made there too.
        /// </summary>
        public static MidlReadabilitySetting ToReadabilitySetting(this Readability value)
        {
            switch (value)
            {
                case Readability.Readability1d:
                    return MidlReadabilitySetting.Readability1d;
                case Readability.Readability2d:
                    return MidlReadabilitySetting.Readability2d;
                case Readability.Readability5d:
                    return MidlReadabilitySetting.Readability5d;
                case Readability.Readability10d:
                    return MidlReadabilitySetting.Readability10d;
                case Readability.Readability20d:
                    return MidlReadabilitySetting.Readability20d;
                case Readability.Readability50d:
                    return MidlReadabilitySetting.Readability50d;
                case Readability.Readability100d:
                    return MidlReadabilitySetting.Readability100d;
                case Readability.Readability200d:
                    return MidlReadabilitySetting.Readability200d;
                case Readability.Readability500d:
                    return MidlReadabilitySetting.Readability500d;
                case Readability.Readability1000d:
                    return MidlReadabilitySetting.Readability1000d;
                // From here on, the names differ between the two enums, so each pairing is fixed
                // only by this switch and the matching case in the reverse overload.
                case Readability.max01u:
                    return MidlReadabilitySetting.MINUS_1_MICROGRAMS;
                case Readability.max1u:
                    return MidlReadabilitySetting.ZERO_MICROGRAMS;
                case Readability.max10u:
                    return MidlReadabilitySetting.PLUS_1_MICROGRAMS;
                case Readability.max100u:
                    return MidlReadabilitySetting.PLUS_2_MICROGRAMS;
                case Readability.max1mg:
                    return MidlReadabilitySetting.PLUS_3_MICROGRAMS;
                case Readability.max10mg:
                    return MidlReadabilitySetting.PLUS_4_MICROGRAMS;
                case Readability.max1us:
                    return MidlReadabilitySetting.Max1us;
                case Readability.max10us:
                    return MidlReadabilitySetting.Max10us;
                case Readability.max100us:
                    return MidlReadabilitySetting.Max100us;
                case Readability.max1mgus:
                    return MidlReadabilitySetting.Max1mgus;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Inverse of the overload above, chosen by the parameter type. As long as both switches
        /// stay in step, each of the twenty settings round-trips unchanged.
        /// </summary>
        public static Readability ToReadabilitySetting(this MidlReadabilitySetting value)
        {
            switch (value)
            {
                case MidlReadabilitySetting.Readability1d:
                    return Readability.Readability1d;
                case MidlReadabilitySetting.Readability2d:
                    return Readability.Readability2d;
                case MidlReadabilitySetting.Readability5d:
                    return Readability.Readability5d;
                case MidlReadabilitySetting.Readability10d:
                    return Readability.Readability10d;
                case MidlReadabilitySetting.Readability20d:
                    return Readability.Readability20d;
                case MidlReadabilitySetting.Readability50d:
                    return Readability.Readability50d;
                case MidlReadabilitySetting.Readability100d:
                    return Readability.Readability100d;
                case MidlReadabilitySetting.Readability200d:
                    return Readability.Readability200d;
                case MidlReadabilitySetting.Readability500d:
                    return Readability.Readability500d;
                case MidlReadabilitySetting.Readability1000d:
                    return Readability.Readability1000d;
                case MidlReadabilitySetting.MINUS_1_MICROGRAMS:
                    return Readability.max01u;
                case MidlReadabilitySetting.ZERO_MICROGRAMS:
                    return Readability.max1u;
                case MidlReadabilitySetting.PLUS_1_MICROGRAMS:
                    return Readability.max10u;
                case MidlReadabilitySetting.PLUS_2_MICROGRAMS:
                    return Readability.max100u;
                case MidlReadabilitySetting.PLUS_3_MICROGRAMS:
                    return Readability.max1mg;
                case MidlReadabilitySetting.PLUS_4_MICROGRAMS:
                    return Readability.max10mg;
                case MidlReadabilitySetting.Max1us:
                    return Readability.max1us;
                case MidlReadabilitySetting.Max10us:
                    return Readability.max10us;
                case MidlReadabilitySetting.Max100us:
                    return Readability.max100us;
                case MidlReadabilitySetting.Max1mgus:
                    return Readability.max1mgus;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Each class maps to the contract class of the same name (None to Undefined). The reverse
        /// overload must keep the same pairing.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static MidlWeightClass ToWeightClass(this Database.WeightClass value)
        {
            switch (value)
            {
                case Database.WeightClass.None:
                    return MidlWeightClass.Undefined;
                case Database.WeightClass.E1:
                    return MidlWeightClass.E1;
                case Database.WeightClass.E2:
                    return MidlWeightClass.E2;
                case Database.WeightClass.F1:
                    return MidlWeightClass.F1;
                case Database.WeightClass.F2:
                    return MidlWeightClass.F2;
                case Database.WeightClass.M1:
                    return MidlWeightClass.M1;
                case Database.WeightClass.M2:
                    return MidlWeightClass.M2;
                case Database.WeightClass.M3:
                    return MidlWeightClass.M3;
                case Database.WeightClass.ASTM000:
                    return MidlWeightClass.ASTM000;
                case Database.WeightClass.ASTM00:
                    return MidlWeightClass.ASTM00;
                case Database.WeightClass.ASTM0:
                    return MidlWeightClass.ASTM0;
                case Database.WeightClass.ASTM1:
                    return MidlWeightClass.ASTM1;
                case Database.WeightClass.ASTM2:
                    return MidlWeightClass.ASTM2;
                case Database.WeightClass.ASTM3:
                    return MidlWeightClass.ASTM3;
                case Database.WeightClass.ASTM4:
                    return MidlWeightClass.ASTM4;
                case Database.WeightClass.ASTM5:
                    return MidlWeightClass.ASTM5;
                case Database.WeightClass.ASTM6:
                    return MidlWeightClass.ASTM6;
                case Database.WeightClass.ASTM7:
                    return MidlWeightClass.ASTM7;
                case Database.WeightClass.Own:
                    return MidlWeightClass.Own;
                // Values outside the nineteen listed classes are logged and rejected.
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Reverse of the overload above. Undefined comes back as None, so a class of None survives
        /// a round trip through the contract.
        /// </summary>
        public static Database.WeightClass ToWeightClass(this MidlWeightClass value)
        {
            switch (value)
            {
                case MidlWeightClass.Undefined:
                    return Database.WeightClass.None;
                case MidlWeightClass.E1:
                    return Database.WeightClass.E1;
                case MidlWeightClass.E2:
                    return Database.WeightClass.E2;
                case MidlWeightClass.F1:
                    return Database.WeightClass.F1;
                case MidlWeightClass.F2:
                    return Database.WeightClass.F2;
                case MidlWeightClass.M1:
                    return Database.WeightClass.M1;
                case MidlWeightClass.M2:
                    return Database.WeightClass.M2;
                case MidlWeightClass.M3:
                    return Database.WeightClass.M3;
                case MidlWeightClass.ASTM000:
                    return Database.WeightClass.ASTM000;
                case MidlWeightClass.ASTM00:
                    return Database.WeightClass.ASTM00;
                case MidlWeightClass.ASTM0:
                    return Database.WeightClass.ASTM0;
                case MidlWeightClass.ASTM1:
                    return Database.WeightClass.ASTM1;
                case MidlWeightClass.ASTM2:
                    return Database.WeightClass.ASTM2;
                case MidlWeightClass.ASTM3:
                    return Database.WeightClass.ASTM3;
                case MidlWeightClass.ASTM4:
                    return Database.WeightClass.ASTM4;
                case MidlWeightClass.ASTM5:
                    return Database.WeightClass.ASTM5;
                case MidlWeightClass.ASTM6:
                    return Database.WeightClass.ASTM6;
                case MidlWeightClass.ASTM7:
                    return Database.WeightClass.ASTM7;
                case MidlWeightClass.Own:
                    return Database.WeightClass.Own;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Six scheduling frequencies map by name, and ToSchedulingFrequency is the inverse.
        /// </summary>
        public static MidlTestScheduleType ToTestScheduleType(this SchedulingFrequency value)
        {
            switch (value)
            {
                case SchedulingFrequency.Once:
                    return MidlTestScheduleType.Once;
                case SchedulingFrequency.Daily:
                    return MidlTestScheduleType.Daily;
                case SchedulingFrequency.Weekly:
                    return MidlTestScheduleType.Weekly;
                case SchedulingFrequency.Monthly:
                    return MidlTestScheduleType.Monthly;
                case SchedulingFrequency.Annually:
                    return MidlTestScheduleType.Annually;
                case SchedulingFrequency.Custom:
                    return MidlTestScheduleType.Custom;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Inverse of ToTestScheduleType with the cases in reverse order. The pairs are the same,
        /// so each frequency round-trips.
        /// </summary>
        public static SchedulingFrequency ToSchedulingFrequency(this MidlTestScheduleType value)
        {
            switch (value)
            {
                case MidlTestScheduleType.Custom:
                    return SchedulingFrequency.Custom;
                case MidlTestScheduleType.Annually:
                    return SchedulingFrequency.Annually;
                case MidlTestScheduleType.Monthly:
                    return SchedulingFrequency.Monthly;
                case MidlTestScheduleType.Weekly:
                    return SchedulingFrequency.Weekly;
                case MidlTestScheduleType.Daily:
                    return SchedulingFrequency.Daily;
                case MidlTestScheduleType.Once:
                    return SchedulingFrequency.Once;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Outgoing only: five adjustment kinds map by name, and this class has no reverse
        /// overload. The parameter is the base-layer AdjustmentType selected by the using alias,
        /// not the contract one.
        /// </summary>
        public static MidlAdjustmentType ToAdjustmentType(this AdjustmentType value)
        {
            switch (value)
            {
                case AdjustmentType.Internal:
                    return MidlAdjustmentType.Internal;
                case AdjustmentType.External:
                    return MidlAdjustmentType.External;
                case AdjustmentType.Abort:
                    return MidlAdjustmentType.Abort;
                case AdjustmentType.Recalibration:
                    return MidlAdjustmentType.Recalibration;
                case AdjustmentType.Adjustment:
                    return MidlAdjustmentType.Adjustment;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Converts each time of day into an RpcDateTime through the TimeSpan extension
        /// ToRpcDateTime and returns the results as an array in input order. An empty sequence
        /// gives an empty array, and a null sequence makes Select throw ArgumentNullException
        /// before anything is converted.
        /// </summary>
        public static RpcDateTime[] ToRpcStartTimes(this IEnumerable<TimeSpan> startTimes)
        {
            var rpcStartTimes = new List<RpcDateTime>();

            // Select is lazy, so each TimeSpan is converted only when the loop reaches it. An
            // exception from ToRpcDateTime ends the loop, and no partial array is returned.
            foreach (var rpcTime in startTimes.Select(timeSpan => timeSpan.ToRpcDateTime()))
            {
                rpcStartTimes.Add(rpcTime);
            }

            return rpcStartTimes.ToArray();
        }

        /// <summary>
        /// Derives a weight state from how an adjustment step ended. It never throws: unlisted
        /// states such as Done or Stable fall to ZeroRange, and so do Started and
        /// ZeroPointCheckError. Only the taring, error and abort cases give anything else; for
        /// example, TaringError becomes ExceededTaringCapacity and AbortedUndefined becomes
        /// Underload.
        /// </summary>
        public static WeightState ToWeightState(this AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.ZeroPointSettingSuccessful:
                case AdjustmentState.ZeroPointCheckSuccessful:
                    return WeightState.ZeroRange;
                case AdjustmentState.TaringSuccessful:
                case AdjustmentState.TaringSuccessfulSwitchToInactive:
                    return WeightState.InclusiveTaringRange;
                case AdjustmentState.ZeroPointSettingError:
                    return WeightState.ExceededZeroSettingCapacity;
                case AdjustmentState.TaringError:
                    return WeightState.ExceededTaringCapacity;
                case AdjustmentState.ZeroPointCheckError:
                    return WeightState.ZeroRange;
                case AdjustmentState.Started:
                    return WeightState.ZeroRange;
                case AdjustmentState.AbortedUndefined:
                    return WeightState.Underload;
                default:
                    return WeightState.ZeroRange;
            }
        }

        /// <summary>
        /// Reports how a zeroing ended. Done and both successful zero-point states give Done, and a
        /// successful tare gives Imbalanced. The setting, taring and check errors give
        /// AboveMaximumRange, BelowMinimumRange and OutOfZeroRange. Every other state ends as
        /// Undefined, so the method never throws.
        /// </summary>
        public static ZeroingResult ToZeroingResult(this AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.Done:
                case AdjustmentState.ZeroPointSettingSuccessful:
                case AdjustmentState.ZeroPointCheckSuccessful:
                    return ZeroingResult.Done;
                case AdjustmentState.TaringSuccessful:
                    return ZeroingResult.Imbalanced;
                case AdjustmentState.ZeroPointSettingError:
                    return ZeroingResult.AboveMaximumRange;
                case AdjustmentState.TaringError:
                    return ZeroingResult.BelowMinimumRange;
                case AdjustmentState.ZeroPointCheckError:
                    return ZeroingResult.OutOfZeroRange;
                case AdjustmentState.Started:
                    return ZeroingResult.Undefined;
                case AdjustmentState.AbortedUndefined:
                    return ZeroingResult.Canceled;
                // These states share the default branch and therefore also yield Undefined.
                case AdjustmentState.Stable:
                case AdjustmentState.StillNotStableAfterCancelling:
                case AdjustmentState.TaringSuccessfulSwitchToInactive:
                default:
                    return ZeroingResult.Undefined;
            }
        }

        /// <summary>
        /// Taring counterpart of ToZeroingResult, built on the same adjustment states. It separates
        /// the two taring successes: TaringSuccessful means stable and
        /// TaringSuccessfulSwitchToInactive means the weight is changing. It maps
        /// ZeroPointCheckError to OutOfRange rather than OutOfZeroRange, and it never throws.
        /// ZeroPointSettingSuccessful, which counts as Done for zeroing, gives Undefined here.
        /// </summary>
        public static TaringResult ToTaringResult(this AdjustmentState adjustmentState)
        {
            switch (adjustmentState)
            {
                case AdjustmentState.Done:
                    return TaringResult.Done;

                case AdjustmentState.TaringSuccessful:
                    return TaringResult.TaringSucceededAndWeightStable;

                case AdjustmentState.TaringSuccessfulSwitchToInactive:
                    return TaringResult.TaringSucceededAndWeightChanging;

                case AdjustmentState.ZeroPointSettingError:
                    return TaringResult.AboveMaximumRange;

                case AdjustmentState.TaringError:
                    return TaringResult.BelowMinimumRange;

                case AdjustmentState.Started:
                    return TaringResult.Undefined;

                case AdjustmentState.AbortedUndefined:
                    return TaringResult.Canceled;

                case AdjustmentState.ZeroPointCheckError:
                    return TaringResult.OutOfRange;

                case AdjustmentState.Stable:
                case AdjustmentState.StillNotStableAfterCancelling:
                default:
                    return TaringResult.Undefined;
            }
        }

        /// <summary>
        /// The mapping of each status is fixed by the switch. An inexact weight is reported as
        /// available, and the stable and not-stable variants of the taring range collapse into one
        /// protocol state, so stability is not carried in the result.
        /// </summary>
        public static MidlWeightState ToWeightState(this WeightStatus weightStatus)
        {
            switch (weightStatus)
            {
                case WeightStatus.Overload:
                    return MidlWeightState.Overload;
                case WeightStatus.Available:
                case WeightStatus.Inexact:
                    return MidlWeightState.Available;
                case WeightStatus.InclusiveTaringRangeNotStable:
                case WeightStatus.InclusiveTaringRangeStable:
                    return MidlWeightState.InclusiveTaringRange;
                case WeightStatus.Underload:
                    return MidlWeightState.Underload;
                // The contract member for a weight below the minimum is named BelowMinWeigh.
                case WeightStatus.BelowMinWeight:
                    return MidlWeightState.BelowMinWeigh;
                case WeightStatus.Startup:
                    return MidlWeightState.Startup;
                case WeightStatus.Undefined:
                    return MidlWeightState.Undefined;
                // Any status outside the nine listed is logged with its type name and rejected.
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", weightStatus.GetType().Name, weightStatus);
                    throw new ArgumentOutOfRangeException("weightStatus");
            }
        }

        /// <summary>
        /// Translates a result state for the contract and renames several members: NOT_STABLE to
        /// WeightNotStable, OVERLOAD to Overrange and UNDEFINED to NotYetWeighed. Both
        /// ToResultState overloads send failures such as Error, Exception or Cleared to UNDEFINED,
        /// so those reach the contract as NotYetWeighed, not as Failed.
        /// </summary>
        public static MidlWeighingResult ToWeighingResult(this ResultState resultState)
        {
            switch (resultState)
            {
                case ResultState.Ok:
                    return MidlWeighingResult.Ok;
                case ResultState.NOT_STABLE:
                    return MidlWeighingResult.WeightNotStable;
                case ResultState.OVERLOAD:
                    return MidlWeighingResult.Overrange;
                case ResultState.UNDEFINED:
                    return MidlWeighingResult.NotYetWeighed;
                case ResultState.Cancel:
                    return MidlWeighingResult.Cancel;
                case ResultState.Failed:
                    return MidlWeighingResult.Failed;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", resultState.GetType().Name, resultState);
                    throw new ArgumentOutOfRangeException("resultState");
            }
        }

        /// <summary>
        /// Folds the detection outcome into three result states: Ok, Cancel, and UNDEFINED for
        /// Error, Overload, Underload and Undefined. For example, an Overload detection becomes
        /// UNDEFINED here and then NotYetWeighed through ToWeighingResult, whereas
        /// ToDetectWeightResult keeps it as Overload. Unlisted values are logged and rejected.
        /// </summary>
        public static ResultState ToResultState(this BusinessLogic.Loadcell.DetectWeightResult detectWeightResult)
        {
            switch (detectWeightResult)
            {
                case BusinessLogic.Loadcell.DetectWeightResult.Ok:
                    return ResultState.Ok;
                case BusinessLogic.Loadcell.DetectWeightResult.Error:
                case BusinessLogic.Loadcell.DetectWeightResult.Overload:
                case BusinessLogic.Loadcell.DetectWeightResult.Underload:
                case BusinessLogic.Loadcell.DetectWeightResult.Undefined:
                    return ResultState.UNDEFINED;
                case BusinessLogic.Loadcell.DetectWeightResult.Canceled:
                    return ResultState.Cancel;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", detectWeightResult.GetType().Name, detectWeightResult);
                    throw new ArgumentOutOfRangeException("detectWeightResult");
            }
        }

        /// <summary>
        /// Success gives Ok and Canceled gives Cancel. An Exception outcome and a Cleared one both
        /// give UNDEFINED, so the result cannot tell a failed process from a cleared one. Other
        /// outcomes are logged and rejected.
        /// </summary>
        public static ResultState ToResultState(this ProcessOutcome processOutcome)
        {
            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    return ResultState.Ok;
                case ProcessOutcome.Canceled:
                    return ResultState.Cancel;
                case ProcessOutcome.Exception:
                case ProcessOutcome.Cleared:
                    return ResultState.UNDEFINED;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", processOutcome.GetType().Name, processOutcome);
                    throw new ArgumentOutOfRangeException("processOutcome");
            }
        }

        /// <summary>
        /// Encodes the weekday occurrence as an integer: 0 for All and 1 to 4 for First through
        /// Fourth. ToWeekdayOccurrence decodes it. An unlisted enum value throws here after
        /// logging.
        /// </summary>
        public static int ToOccurrenceOfWeekday(this SchedulingWeekdayOccurrences weekdayOccurrence)
        {
            switch (weekdayOccurrence)
            {
                case SchedulingWeekdayOccurrences.All:
                    return 0;
                case SchedulingWeekdayOccurrences.First:
                    return 1;
                case SchedulingWeekdayOccurrences.Second:
                    return 2;
                case SchedulingWeekdayOccurrences.Third:
                    return 3;
                case SchedulingWeekdayOccurrences.Fourth:
                    return 4;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", weekdayOccurrence.GetType().Name, weekdayOccurrence);
                    throw new ArgumentOutOfRangeException("weekdayOccurrence");
            }
        }

        /// <summary>
        /// Decodes the number produced by ToOccurrenceOfWeekday. Unlike the encoder, it never
        /// throws: any number outside 0 to 4, such as 5 or -1, is treated the same as 0 and becomes
        /// All.
        /// </summary>
        public static SchedulingWeekdayOccurrences ToWeekdayOccurrence(this int value)
        {
            switch (value)
            {
                case 0:
                    return SchedulingWeekdayOccurrences.All;
                case 1:
                    return SchedulingWeekdayOccurrences.First;
                case 2:
                    return SchedulingWeekdayOccurrences.Second;
                case 3:
                    return SchedulingWeekdayOccurrences.Third;
                case 4:
                    return SchedulingWeekdayOccurrences.Fourth;
                default:
                    return SchedulingWeekdayOccurrences.All;
            }
        }

        /// <summary>
        /// Collapses the level status into three contract states. Plain OutOfRange reports
        /// NotLeveled, the three directional out-of-range statuses report Leveling, and InRange
        /// reports Leveled. Other statuses are logged and rejected.
        /// </summary>
        public static MidlInclinometerState ToInclinometerState(this LevelStatus value)
        {
            switch (value)
            {
                case LevelStatus.OutOfRange:
                    return MidlInclinometerState.NotLeveled;
                case LevelStatus.OutOfRangeOverLevel:
                case LevelStatus.OutOfRangeToRight:
                case LevelStatus.OutOfRangeToTheTop:
                    return MidlInclinometerState.Leveling;
                case LevelStatus.InRange:
                    return MidlInclinometerState.Leveled;
                default:
                    Log.ErrorFormat("Invalid {0} '{1}' received.", value.GetType().Name, value);
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Translates an incoming trigger into the database enum, renaming where the vocabularies
        /// differ: Load becomes BeforeWeighing, Hour becomes Hourly and Start becomes
        /// WeighingStart. Day and Daily are both accepted and both give Daily. Unknown values throw
        /// without a log entry.
        /// </summary>
        public static AdjustmentTrigger ToAdjustmentTrigger(this MidlAdjustmentTrigger value)
        {
            switch (value)
            {
                case MidlAdjustmentTrigger.Day:
                case MidlAdjustmentTrigger.Daily:
                    return AdjustmentTrigger.Daily;
                case MidlAdjustmentTrigger.Load:
                    return AdjustmentTrigger.BeforeWeighing;
                case MidlAdjustmentTrigger.Hour:
                    return AdjustmentTrigger.Hourly;
                case MidlAdjustmentTrigger.Start:
                    return AdjustmentTrigger.WeighingStart;
                case MidlAdjustmentTrigger.Minute:
                    return AdjustmentTrigger.Minute;
                case MidlAdjustmentTrigger.Never:
                    return AdjustmentTrigger.Never;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Outgoing reverse of the overload above. Daily always goes out as Day, never as Daily, so
        /// a trigger received as Daily comes back as Day; the other five pairs round-trip
        /// unchanged.
        /// </summary>
        public static MidlAdjustmentTrigger ToAdjustmentTrigger(this AdjustmentTrigger value)
        {
            switch (value)
            {
                case AdjustmentTrigger.Never:
                    return MidlAdjustmentTrigger.Never;
                case AdjustmentTrigger.Minute:
                    return MidlAdjustmentTrigger.Minute;
                case AdjustmentTrigger.Hourly:
                    return MidlAdjustmentTrigger.Hour;
                case AdjustmentTrigger.Daily:
                    return MidlAdjustmentTrigger.Day;
                case AdjustmentTrigger.WeighingStart:
                    return MidlAdjustmentTrigger.Start;
                case AdjustmentTrigger.BeforeWeighing:
                    return MidlAdjustmentTrigger.Load;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Maps the three warning modes to the contract's shorter names: OptionalLeveling to
        /// Optional and ForcedLeveling to Forced, with Off unchanged. ToLevelingWarningMode is the
        /// inverse, and the two method names are spelled differently, Levelling here and Leveling
        /// there.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Levelling")]
        public static MidlLevellingWarningModeEnum ToLevellingWarningMode(
            this LevelingWarningMode value)
        {
            switch (value)
            {
                case LevelingWarningMode.Off:
                    return MidlLevellingWarningModeEnum.Off;
                case LevelingWarningMode.OptionalLeveling:
                    return MidlLevellingWarningModeEnum.Optional;
                case LevelingWarningMode.ForcedLeveling:
                    return MidlLevellingWarningModeEnum.Forced;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Inverse of ToLevellingWarningMode; all three modes round-trip, and any other value
        /// throws without being logged.
        /// </summary>
        public static LevelingWarningMode ToLevelingWarningMode(
            this MidlLevellingWarningModeEnum value)
        {
            switch (value)
            {
                case MidlLevellingWarningModeEnum.Forced:
                    return LevelingWarningMode.ForcedLeveling;
                case MidlLevellingWarningModeEnum.Optional:
                    return LevelingWarningMode.OptionalLeveling;
                case MidlLevellingWarningModeEnum.Off:
                    return LevelingWarningMode.Off;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// No tare is reported as None. There is no reverse mapping in this class.
        /// </summary>
        public static MidlTareType ToTareType(this TareStatus value)
        {
            switch (value)
            {
                case TareStatus.TareDone:
                    return MidlTareType.Tare;
                case TareStatus.Pretared:
                    return MidlTareType.Pretare;
                case TareStatus.TareNo:
                    return MidlTareType.None;
                // Any other tare status throws without a log entry.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Eight indicator colours map by name onto the tolerance profile colour; unknown colours
        /// throw without logging.
        /// </summary>
        public static ToleranceProfileIndicatorColor ToToleranceProfileIndicatorColor(this IndicatorColor color)
        {
            switch (color)
            {
                case IndicatorColor.None:
                    return ToleranceProfileIndicatorColor.None;
                case IndicatorColor.Neutral:
                    return ToleranceProfileIndicatorColor.Neutral;
                case IndicatorColor.White:
                    return ToleranceProfileIndicatorColor.White;
                case IndicatorColor.Yellow:
                    return ToleranceProfileIndicatorColor.Yellow;
                case IndicatorColor.Red:
                    return ToleranceProfileIndicatorColor.Red;
                case IndicatorColor.Blue:
                    return ToleranceProfileIndicatorColor.Blue;
                case IndicatorColor.Green:
                    return ToleranceProfileIndicatorColor.Green;
                case IndicatorColor.Black:
                    return ToleranceProfileIndicatorColor.Black;
                default:
                    throw new ArgumentOutOfRangeException("color");
            }
        }

        /// <summary>
        /// Reverse of ToToleranceProfileIndicatorColor, with one extra input.
        /// UnchangedSinceLastPrint has no IndicatorColor of its own and becomes None, so after
        /// conversion it cannot be told apart from None and does not survive a round trip.
        /// </summary>
        public static IndicatorColor ToIndicatorColor(this ToleranceProfileIndicatorColor color)
        {
            switch (color)
            {
                case ToleranceProfileIndicatorColor.Black:
                    return IndicatorColor.Black;
                case ToleranceProfileIndicatorColor.Green:
                    return IndicatorColor.Green;
                case ToleranceProfileIndicatorColor.Blue:
                    return IndicatorColor.Blue;
                case ToleranceProfileIndicatorColor.Red:
                    return IndicatorColor.Red;
                case ToleranceProfileIndicatorColor.Yellow:
                    return IndicatorColor.Yellow;
                case ToleranceProfileIndicatorColor.White:
                    return IndicatorColor.White;
                case ToleranceProfileIndicatorColor.Neutral:
                    return IndicatorColor.Neutral;
                case ToleranceProfileIndicatorColor.UnchangedSinceLastPrint:
                case ToleranceProfileIndicatorColor.None:
                    return IndicatorColor.None;
                default:
                    throw new ArgumentOutOfRangeException("color");
            }
        }

        /// <summary>
        /// Reduces the device door status to four contract states. All three open variants report
        /// Open. Closing, ClosedWithFault and Ready all report Closing, so only Status.Closed
        /// yields Closed, and OpenedVirtually passes through. Unlisted statuses throw without
        /// logging.
        /// </summary>
        public static MidlDoorState ToDoorState(this Status doorStatus)
        {
            switch (doorStatus)
            {
                case Status.Open:
                case Status.OpenWithPassive:
                case Status.OpenWithActive:
                    return MidlDoorState.Open;
                case Status.Closed:
                    return MidlDoorState.Closed;
                case Status.Closing:
                case Status.ClosedWithFault:
                case Status.Ready:
                    return MidlDoorState.Closing;
                case Status.OpenedVirtually:
                    return MidlDoorState.OpenedVirtually;
                default:
                    throw new ArgumentOutOfRangeException("doorStatus");
            }
        }

        /// <summary>
        /// Two door modes map by name; any other value throws without a log entry.
        /// </summary>
        public static MidlDoorMode ToDoorMode(this AutomaticDoorMode doorMode)
        {
            switch (doorMode)
            {
                case AutomaticDoorMode.Automated:
                    return MidlDoorMode.Automated;
                case AutomaticDoorMode.Manual:
                    return MidlDoorMode.Manual;
                default:
                    throw new ArgumentOutOfRangeException("doorMode");
            }
        }

        /// <summary>
        /// Casts to decimal so that NumberHelper rounds a decimal value to decimalPlaces, then
        /// builds the contract number from the rounded result. The explicit cast throws
        /// OverflowException for NaN, infinities and magnitudes beyond the decimal range. A value
        /// too small for decimal, such as 1e-30, becomes 0 before any rounding happens.
        /// </summary>
        public static MidlRpcDecimal ToRpcDecimal(this double value, int decimalPlaces)
        {
            return NumberHelper.RoundAndAddUnwantedTrailingZeros((decimal)value, decimalPlaces).ToRpcDecimal();
        }

        /// <summary>
        /// Follows the same path as the double overload. The float is cast straight to decimal, so
        /// NaN, infinities and out-of-range values throw OverflowException here as well.
        /// </summary>
        public static MidlRpcDecimal ToRpcDecimal(this float value, int decimalPlaces)
        {
            return NumberHelper.RoundAndAddUnwantedTrailingZeros((decimal)value, decimalPlaces).ToRpcDecimal();
        }

        /// <summary>
        /// Needs no cast, so the value reaches the rounding step unchanged. The rounded result is
        /// then turned into the contract value by its own parameterless ToRpcDecimal extension.
        /// </summary>
        public static MidlRpcDecimal ToRpcDecimal(this decimal value, int decimalPlaces)
        {
            return NumberHelper.RoundAndAddUnwantedTrailingZeros(value, decimalPlaces).ToRpcDecimal();
        }

        /// <summary>
        /// Lets an absent value travel as a null contract number instead of zero. Null returns
        /// null, and a present value goes through the decimal overload with the same decimalPlaces.
        /// </summary>
        public static MidlRpcDecimal ToRpcDecimal(this decimal? value, int decimalPlaces)
        {
            if (!value.HasValue)
            {
                return null;
            }

            return value.Value.ToRpcDecimal(decimalPlaces);
        }
    }
}
