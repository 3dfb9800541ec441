using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Sequoia.ValueSystem;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public static class WeightUnitExtensions
    {
        private static decimal GetReadability(this WeightUnit unit, CustomUnitDefinition customUnitData)
        {
            decimal readability;
            if (unit == WeightUnit.Custom1)
            {
                readability = NumberHelper.ParseDecimalNormalized(customUnitData.Step) ?? 1m;
            }
            else
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "WeightUnit must be '{0}'.", WeightUnit.Custom1));
            }

            return readability;
        }

        /// <summary>
        /// The collected precision offsets for units (for caching).
        /// </summary>
        private static Dictionary<string, int> _precisionOffsets = new Dictionary<string, int>();

        /// <summary>
        /// Gets the precision of a unit, i.e. the balance precision plus the precision offset of the unit.
        /// </summary>
        /// <param name="unit">The unit to get the precision for.</param>
        /// <param name="customUnit">The custom unit definition or null if custom units are not used.</param>
        /// <returns>The precision of the passed unit.</returns>
        public static int GetPrecision(this WeightUnit unit, CustomUnitDefinition customUnit = null)
        {
            ILoadcellSettings settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            return settings.BalancePrecision + unit.GetPrecisionOffset(customUnit);
        }

        /// <summary>
        /// Gets the precision offset of a unit to the smallest gram value (<see cref="MassUnit.Gram"/>). This value can be used to adjust
        /// values obtained directly from a balance weight to fit correctly into a certain unit.
        /// </summary>
        /// <param name="unit">The unit to get the precision offset for.</param>
        /// <returns>The offset of the passed units precision compared to gram units.</returns>
        public static int GetPrecisionOffset(this WeightUnit unit)
        {
            return unit.GetPrecisionOffset(null);
        }

        /// <summary>
        /// Gets the precision offset of a unit to the smallest gram value (<see cref="MassUnit.Gram"/>). This value can be used to adjust
        /// values obtained directly from a balance weight to fit correctly into a certain unit.
        /// </summary>
        /// <param name="unit">The unit to get the precision offset for.</param>
        /// <param name="customUnit">The custom unit definition or null if custom units are not used.</param>
        /// <returns>The offset of the passed units precision compared to gram units.</returns>
        public static int GetPrecisionOffset(this WeightUnit unit, CustomUnitDefinition customUnit)
        {
            // Create cache key
            string unitString = unit.ToString();
            if (unit == WeightUnit.Custom1 && customUnit != null)
            {
                unitString = string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}", customUnit.Name, (int)customUnit.Formula, customUnit.Factor, customUnit.Step);
            }

            // Return value from cache
            int precision;
            lock (_precisionOffsets)
            {
                if (_precisionOffsets.TryGetValue(unitString, out precision))
                {
                    return precision;
                }
            }

            // calculate precision
            if (!CanConvert(WeightUnit.Gram, unit, customUnit))
            {
                precision = 0;
            }
            else if (unit == WeightUnit.Custom1)
            {
                decimal decimalStep = WeightHelper.GetWeightValueNormalized(ParameterHelper.ThrowIfNull(customUnit, "customUnit").Step) ?? 0m;
                int decimalOffset = 0;

                // greater 1
                if (decimalStep > 1)
                {
                    while (decimalStep % 10 == 0)
                    {
                        decimalStep /= 10;
                        decimalOffset--;
                    }
                }

                // less 1
                else
                {
                    // normalize decimal
                    while (decimalStep > 0 && decimalStep < 1)
                    {
                        decimalStep *= 10;
                        decimalOffset++;
                    }
                }

                // get balance precision and calculate total offset
                ILoadcellSettings settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                precision = 0 - settings.BalancePrecision + decimalOffset;
            }
            else
            {
                // We can't get the precision offsets for the custom unit, because these depends on the definition.
                // So, we request the unit once for 1 gram.
                MassValue mv1g = new MassValue(1, default(MassUnit), 0);

                mv1g = (MassValue)mv1g.Convert(unit.ToMassUnit());
                precision = mv1g.Precision;
            }

            // cache procedure result
            lock (_precisionOffsets)
            {
                if (!_precisionOffsets.ContainsKey(unitString))
                {
                    _precisionOffsets.Add(unitString, precision);
                }
            }

            return precision;
        }

        /// <summary>
        /// Converts a device unit to a mass unit.
        /// </summary>
        /// <param name="unit">The unit to convert.</param>
        /// <returns>The corresponding <see cref="MassUnit"/> for the device unit passed.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the unit is not convertible.</exception>
        private static MassUnit ToMassUnit(this WeightUnit unit)
        {
            return unit.ToMassUnit(true);
        }

        /// <summary>
        /// Converts a device unit to a mass unit.
        /// </summary>
        /// <param name="unit">The unit to convert.</param>
        /// <param name="throwIfInvalid">Indicates whether the method should throw an exception if the passed unit is not convertible.</param>
        /// <returns>The corresponding <see cref="MassUnit"/> for the device unit passed or <see cref="MassUnit.None"/> if the passed unit is not convertible.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the passed unit is not a member of <see cref="WeightUnit"/>.</exception>
        /// <exception cref="ArgumentException">Thrown if the passed unit is <see cref="WeightUnit.None"/>, <see cref="WeightUnit.Percent"/>, <see cref="WeightUnit.PercentCode"/>, <see cref="WeightUnit.CustomUnit"/>, <see cref="WeightUnit.Accumulated"/>, <see cref="WeightUnit.CustomUnitCode"/>, <see cref="WeightUnit.Net"/>, <see cref="WeightUnit.Gross"/> or <see cref="WeightUnit.Tare"/>.</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static MassUnit ToMassUnit(this WeightUnit unit, bool throwIfInvalid)
        {
            switch (unit)
            {
                case WeightUnit.Gram:
                    return MassUnit.Gram;

                case WeightUnit.Kilogram:
                    return MassUnit.Kilogram;

                case WeightUnit.Ounce:
                    return MassUnit.OunceAvdp;

                case WeightUnit.Pound:
                    return MassUnit.PoundAvdp;

                case WeightUnit.Carat:
                    return MassUnit.Carat;

                case WeightUnit.Tola:
                    return MassUnit.Tola;

                case WeightUnit.Microgram:
                    return MassUnit.Microgram;

                case WeightUnit.Milligram:
                    return MassUnit.Milligram;

                case WeightUnit.Grain:
                    return MassUnit.Grain;

                case WeightUnit.TroyPoung:
                    return MassUnit.TroyPound;

                case WeightUnit.TroyGrain:
                    return MassUnit.Grain;

                case WeightUnit.Tonne:
                    return MassUnit.Ton;

                case WeightUnit.ShortTonne:
                    return MassUnit.ShortTonne;

                case WeightUnit.LongTonne:
                    return MassUnit.LongTonne;

                case WeightUnit.Pennyweight:
                    return MassUnit.Pennyweight;

                case WeightUnit.Quintal:
                    return MassUnit.Quintal;

                case WeightUnit.Slug:
                    return MassUnit.Slug;

                case WeightUnit.Momme:
                    return MassUnit.Momme;

                case WeightUnit.Pieces:
                    return MassUnit.Undefined;

                // Following enum members have no value representation at the moment.
                // In general, the Value system should be completed by this, as we seem to use such units.
                // Invalid values annotated as 'None' for now.
                case WeightUnit.None:
                case WeightUnit.Percent:
                case WeightUnit.Custom1:
                case WeightUnit.Accumulated:
                case WeightUnit.PercentCode:
                case WeightUnit.CustomUnitCode:
                case WeightUnit.Net:
                case WeightUnit.Gross:
                case WeightUnit.Tare:
                    if (throwIfInvalid)
                    {
                        throw new ArgumentException(unit.ToString(), "unit");
                    }

                    return MassUnit.Undefined;

                default:
                    if (throwIfInvalid)
                    {
                        throw new ArgumentOutOfRangeException("unit");
                    }

                    return MassUnit.Undefined;
            }
        }

        /// <summary>
        /// Converts a percent value.
        /// </summary>
        /// <param name="sourceUnit">The sourceUnit for the value in percent.</param>
        /// <param name="percent">The percent value.</param>
        /// <param name="value">The value in percent or non-percent value if the targetUnit is the source unit.</param>
        /// <param name="customUnitData">The "custom unit" data.</param>
        /// <param name="round">True if the value should be rounded</param>
        /// <returns>The converted value.</returns>
        public static decimal? CalculatePercent(this WeightUnit sourceUnit, decimal? percent, decimal? value, CustomUnitDefinition customUnitData, bool round)
        {
            if (sourceUnit == WeightUnit.Percent)
            {
                throw new ArgumentException("Percent unit is not allowed as source unit");
            }

            value = value * percent / 100;

            if (!round)
            {
                return value;
            }

            if (value != null)
            {
                if (sourceUnit == WeightUnit.Custom1)
                {
                    MassValue mv = new MassValue(value.Value, default(MassUnit), GetReadability(WeightUnit.Custom1, customUnitData));
                    value = mv.RoundedValue;
                }
                else
                {
                    MassUnit massUnit = sourceUnit.ToMassUnit(true);
                    MassValue mv = new MassValue(value.Value, massUnit, GetPrecision(sourceUnit, null));
                    PhysicalValue<MassUnit> pv = mv.Convert(massUnit);
                    value = pv.RoundedValue;
                }
            }

            return value;
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the passed unit is not convertible.</exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, bool round = false)
        {
            return sourceUnit.ConvertTo(targetUnit, value, null, round);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <param name="throwIfInvalid">
        /// Indicates whether the method should throw a <see cref="ArgumentOutOfRangeException"/>
        /// if one the passed units is not valid or should just return the original value.
        /// </param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if one of the passed units is not valid and the parameter <paramref name="throwIfInvalid"/> is set to true.</exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, bool round, bool throwIfInvalid)
        {
            return sourceUnit.ConvertTo(targetUnit, value, null, round, throwIfInvalid);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="customUnit">The current custom unit or null if custom units not used.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the passed unit is not convertible.</exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, CustomUnitDefinition customUnit, bool round = false)
        {
            return sourceUnit.ConvertTo(targetUnit, value, customUnit, round, false);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="sourceCustomUnit">The current source custom unit or null if custom units not used.</param>
        /// <param name="targetCustomUnit">The current targt custom unit or null if custom units not used.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the passed unit is not convertible.
        /// </exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, CustomUnitDefinition sourceCustomUnit, CustomUnitDefinition targetCustomUnit, bool round)
        {
            int sourcePrecision = sourceUnit.GetPrecision(sourceCustomUnit);

            return sourceUnit.ConvertTo(targetUnit, value, sourcePrecision, sourceCustomUnit, targetCustomUnit, round);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="sourcePrecision">The source precision of the value (with offset for unit).</param>
        /// <param name="customUnit">The current custom unit or null if custom units not used.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <param name="throwIfInvalid">
        /// Indicates whether the method should throw a <see cref="ArgumentOutOfRangeException"/>
        /// if one the passed units is not valid or should just return the original value.
        /// </param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the passed unit is not convertible.
        /// </exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, int sourcePrecision, CustomUnitDefinition customUnit, bool round, bool throwIfInvalid)
        {
            MassValue convertedValue = ConvertToMassValue(sourceUnit, targetUnit, value, sourcePrecision, customUnit, customUnit, throwIfInvalid);

            if (convertedValue == null)
            {
                return value;
            }
            else if (!round)
            {
                return convertedValue.Value;
            }

            // the MassValue.Convert method seems to be buggy. The RoundedValue returns incorrect(ly rounded) values if the ConvertedValue.Precision
            // is not the correct precision for the target unit.
            return RemoveTrailingZerosToPrecision(convertedValue.RoundedValue, convertedValue.Precision);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="customUnit">The current custom unit or null if custom units not used.</param>
        /// <param name="round">Indicates whether to round the result.</param>
        /// <param name="throwIfInvalid">
        /// Indicates whether the method should throw a <see cref="ArgumentOutOfRangeException"/>
        /// if one the passed units is not valid or should just return the original value.
        /// </param>
        /// <returns>The converted value in target unit.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the passed unit is not convertible.
        /// </exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, CustomUnitDefinition customUnit, bool round, bool throwIfInvalid)
        {
            int sourcePrecision = sourceUnit.GetPrecision(customUnit);
            MassValue convertedValue = ConvertToMassValue(sourceUnit, targetUnit, value, sourcePrecision, customUnit, customUnit, throwIfInvalid);

            if (convertedValue == null)
            {
                return value;
            }
            else if (!round)
            {
                return convertedValue.Value;
            }

            // the MassValue.Convert method seems to be buggy. The RoundedValue returns incorrect(ly rounded) values if the ConvertedValue.Precision
            // is not the correct precision for the target unit.
            return RemoveTrailingZerosToPrecision(convertedValue.RoundedValue, convertedValue.Precision);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="sourcePrecision">The source precision.</param>
        /// <param name="sourceCustomUnitDefinition">The source custom unit definition.</param>
        /// <param name="targetCustomUnitDefinition">The target custom unit definition.</param>
        /// <param name="round">Indicates whether the result should be rounded.</param>
        /// <returns>
        /// The converted value in target unit.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the passed unit is not convertible.
        /// </exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, int sourcePrecision, CustomUnitDefinition sourceCustomUnitDefinition, CustomUnitDefinition targetCustomUnitDefinition, bool round)
        {
            return sourceUnit.ConvertTo(targetUnit, value, sourcePrecision, sourceCustomUnitDefinition, targetCustomUnitDefinition, round, false);
        }

        /// <summary>
        /// Converts a mass value from a unit to another without further information (no catom, source precision e.g.).
        /// </summary>
        /// <param name="sourceUnit">The source unit.</param>
        /// <param name="targetUnit">The target unit.</param>
        /// <param name="value">The value in source unit.</param>
        /// <param name="sourcePrecision">The source precision.</param>
        /// <param name="sourceCustomUnitDefinition">The source custom unit definition.</param>
        /// <param name="targetCustomUnitDefinition">The target custom unit definition.</param>
        /// <param name="round">Indicates whether the result should be rounded.</param>
        /// <param name="throwIfInvalid">
        /// Indicates whether the method should throw a <see cref="ArgumentOutOfRangeException"/>
        /// if one the passed units is not valid or should just return the original value.
        /// </param>
        /// <returns>
        /// The converted value in target unit.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown if the passed unit is not convertible.
        /// </exception>
        public static decimal? ConvertTo(this WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, int sourcePrecision, CustomUnitDefinition sourceCustomUnitDefinition, CustomUnitDefinition targetCustomUnitDefinition, bool round, bool throwIfInvalid)
        {
            MassValue convertedValue = ConvertToMassValue(sourceUnit, targetUnit, value, sourcePrecision, sourceCustomUnitDefinition, targetCustomUnitDefinition, throwIfInvalid);

            if (convertedValue == null)
            {
                return value;
            }
            else if (!round)
            {
                return convertedValue.Value;
            }

            // the MassValue.Convert method seems to be buggy. The RoundedValue returns incorrect(ly rounded) values if the ConvertedValue.Precision
            // is not the correct precision for the target unit.
            return RemoveTrailingZerosToPrecision(convertedValue.RoundedValue, convertedValue.Precision);
        }

        /// <summary>
        /// Removes the trailing zeros to precision.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="newPrecision">The new precision.</param>
        /// <returns>
        /// The value without trailing zeros to newPrecision
        /// </returns>
        private static decimal? RemoveTrailingZerosToPrecision(decimal value, int newPrecision)
        {
            int currentPrecision = NumberHelper.GetPrecision(value);
            for (int i = 0; i < (currentPrecision - newPrecision); i++)
            {
                value /= 1.0m;
            }

            return value;
        }

        /// <summary>
        /// Determines whether the unit is a unit of mass that the value system converts (not pieces, percent, custom...).
        /// </summary>
        /// <param name="unit">The unit to check.</param>
        /// <returns>True if the unit has a <see cref="MassUnit"/>, otherwise false.</returns>
        public static bool IsPhysicalUnit(this WeightUnit unit)
        {
            return unit.ToMassUnit(false) != MassUnit.Undefined;
        }

        /// <summary>
        /// Determines whether one unit can be converted to another.
        /// </summary>
        /// <param name="sourceUnit">The unit which should be checked for convertibility.</param>
        /// <param name="targetUnit">The unit to which the passed unit should be converted.</param>
        /// <returns>True if the passed unit is convertible to the target unit, otherwise false.</returns>
        public static bool CanConvert(this WeightUnit sourceUnit, WeightUnit targetUnit)
        {
            return sourceUnit.CanConvert(targetUnit, null);
        }

        /// <summary>
        /// Determines whether one unit can be converted to another.
        /// </summary>
        /// <param name="sourceUnit">The unit which should be checked for convertibility.</param>
        /// <param name="targetUnit">The unit to which the passed unit should be converted.</param>
        /// <param name="customUnit">The custom used unit (null if no custom unit set).</param>
        /// <returns>True if the passed unit is convertible to the target unit, otherwise false.</returns>
        public static bool CanConvert(this WeightUnit sourceUnit, WeightUnit targetUnit, CustomUnitDefinition customUnit)
        {
            return sourceUnit.CanConvert(targetUnit, customUnit, customUnit);
        }

        /// <summary>
        /// Determines whether one unit can be converted to another.
        /// </summary>
        /// <param name="sourceUnit">The unit which should be checked for convertibility.</param>
        /// <param name="targetUnit">The unit to which the passed unit should be converted.</param>
        /// <param name="sourceCustomUnit">The current source custom unit (null if unit is not custom unit).</param>
        /// <param name="targetCustomUnit">The current target custom unit (null if unit is not custom unit).</param>
        /// <returns>
        /// True if the passed unit is convertible to the target unit, otherwise false.
        /// </returns>
        public static bool CanConvert(this WeightUnit sourceUnit, WeightUnit targetUnit, CustomUnitDefinition sourceCustomUnit, CustomUnitDefinition targetCustomUnit)
        {
            try
            {
                // Custom units are convertible, if the custom unit is defined and if the target is also convertible.
                if (sourceUnit == WeightUnit.Custom1)
                {
                    if ((sourceCustomUnit == null) || (sourceCustomUnit.Formula == CustomUnitFormula.UnitDeactivated))
                    {
                        return false;
                    }

                    if (targetUnit == WeightUnit.Custom1)
                    {
                        return (targetCustomUnit != null) && (targetCustomUnit.Formula != CustomUnitFormula.UnitDeactivated);
                    }

                    return CanConvert(targetUnit, WeightUnit.Gram);
                }

                if (targetUnit == WeightUnit.Custom1)
                {
                    if ((targetCustomUnit == null) || (targetCustomUnit.Formula == CustomUnitFormula.UnitDeactivated))
                    {
                        return false;
                    }

                    return CanConvert(sourceUnit, WeightUnit.Gram);
                }

                // get the units
                MassUnit source = sourceUnit.ToMassUnit(false);
                MassUnit target = targetUnit.ToMassUnit(false);

                // to check the convertible-method, we need to have a mass-value of 1 in the source unit
                MassValue value1g = new MassValue(1, source, 1);
                if (value1g.CanConvert(target))
                {
                    value1g.Convert(target);
                    return true;
                }
            }
            catch (NotImplementedException)
            {
                // A not implemented exception is thrown if one of the passed units is not convertible (like percent)
                // In this cases, just return false.
            }

            return false;
        }

        /// <summary>
        /// Converts a value from a source unit to a mass value in the target unit.
        /// </summary>
        /// <param name="sourceUnit">The unit to convert from.</param>
        /// <param name="targetUnit">The unit to convert to.</param>
        /// <param name="value">The value.</param>
        /// <param name="sourcePrecision">The source precision.</param>
        /// <param name="sourceCustomUnitDefinition">The data of the source custom unit.</param>
        /// <param name="targetCustomUnitDefinition">The data of the target custom unit.</param>
        /// <param name="throwIfInvalid">Indicates whether to throw if the units are not convertible.</param>
        /// <returns>A mass value object or null if the value cannot be converted.</returns>
        private static MassValue ConvertToMassValue(WeightUnit sourceUnit, WeightUnit targetUnit, decimal? value, int sourcePrecision, CustomUnitDefinition sourceCustomUnitDefinition, CustomUnitDefinition targetCustomUnitDefinition, bool throwIfInvalid)
        {
            if (value == null)
            {
                return null;
            }

            if ((sourceUnit == WeightUnit.Custom1) && (targetUnit != WeightUnit.Custom1) && sourceUnit.CanConvert(targetUnit, sourceCustomUnitDefinition))
            {
                return ConvertFromCustomUnit(targetUnit, value, sourceCustomUnitDefinition);
            }

            if ((sourceUnit != WeightUnit.Custom1) && (targetUnit == WeightUnit.Custom1) && sourceUnit.CanConvert(targetUnit, null, targetCustomUnitDefinition))
            {
                return ConvertToCustomUnit(sourceUnit, value, targetCustomUnitDefinition);
            }

            if ((sourceUnit == WeightUnit.Custom1) && (targetUnit == WeightUnit.Custom1) && sourceUnit.CanConvert(targetUnit, sourceCustomUnitDefinition, targetCustomUnitDefinition))
            {
                return ConvertCustomUnit(value, sourceCustomUnitDefinition, targetCustomUnitDefinition);
            }

            if (sourceUnit.CanConvert(targetUnit))
            {
                MassUnit massSourceUnit = sourceUnit.ToMassUnit(throwIfInvalid);
                MassUnit massTargetUnit = targetUnit.ToMassUnit(throwIfInvalid);
                MassValue mv = new MassValue(value.Value, massSourceUnit, sourcePrecision);
                return (MassValue)mv.Convert(massTargetUnit);
            }

            if (throwIfInvalid)
            {
                throw new ArgumentOutOfRangeException("targetUnit");
            }

            return null;
        }

        /// <summary>
        /// Converts a value of a given custom unit to a mass value.
        /// </summary>
        /// <param name="targetUnit">The unit to convert to.</param>
        /// <param name="value">The value.</param>
        /// <param name="customUnit">The data of the source custom unit.</param>
        /// <returns>A mass value object.</returns>
        private static MassValue ConvertFromCustomUnit(WeightUnit targetUnit, decimal? value, CustomUnitDefinition customUnit)
        {
            decimal source = value ?? 0m;

            // Custom unit to custom unit does make no sense, use bare weight value instead.
            if (targetUnit == WeightUnit.Custom1)
            {
                return new MassValue(source, 0, WeightHelper.GetWeightValueNormalized(customUnit.Step) ?? 0m);
            }

            switch (customUnit.Formula)
            {
                case CustomUnitFormula.Multiplicative:
                    source /= WeightHelper.GetWeightValueNormalized(customUnit.Factor) ?? 1m;
                    break;
                case CustomUnitFormula.Divisive:
                    source = source == 0 ? 0m : (WeightHelper.GetWeightValueNormalized(customUnit.Factor) ?? 1m) / source;
                    break;
            }

            // Use device unit readability as "source precision".
            int sourcePrecision = WeightUnit.Gram.GetPrecision(customUnit);

            // Use Gram here, works better with the kernel calculation.
            return ConvertToMassValue(WeightUnit.Gram, targetUnit, source, sourcePrecision, customUnit, null, false);
        }

        /// <summary>
        /// Converts the given weight value to a mass value with custom unit.
        /// </summary>
        /// <param name="sourceUnit">Source unit.</param>
        /// <param name="value">Source weight value.</param>
        /// <param name="customUnit">Target custom unit.</param>
        /// <returns>Weight value as custom unit value.</returns>
        private static MassValue ConvertToCustomUnit(WeightUnit sourceUnit, decimal? value, CustomUnitDefinition customUnit)
        {
            decimal source = value ?? 0m;
            if (sourceUnit != WeightUnit.Custom1)
            {
                // Use device unit readability as "source precision"
                int sourcePrecision = sourceUnit.GetPrecision(customUnit);

                // Use Gram here, works better with the kernel calculation.
                MassValue massValue = ConvertToMassValue(sourceUnit, WeightUnit.Gram, value, sourcePrecision, null, customUnit, false);
                source = massValue == null ? source : massValue.RoundedValue;

                switch (customUnit.Formula)
                {
                    case CustomUnitFormula.Multiplicative:
                        source *= WeightHelper.GetWeightValueNormalized(customUnit.Factor) ?? 1m;
                        break;
                    case CustomUnitFormula.Divisive:
                        source = source == 0 ? 0m : (WeightHelper.GetWeightValueNormalized(customUnit.Factor) ?? 1m) / source;
                        break;
                }
            }

            return new MassValue(source, 0, WeightUnit.Custom1.GetReadability(customUnit));
        }

        private static MassValue ConvertCustomUnit(decimal? value, CustomUnitDefinition sourceCustomUnitDefinition, CustomUnitDefinition targetCustomUnitDefinition)
        {
            decimal source = value ?? 0m;
            decimal? factor;

            switch (sourceCustomUnitDefinition.Formula)
            {
                case CustomUnitFormula.Multiplicative:
                    factor = WeightHelper.GetWeightValueNormalized(sourceCustomUnitDefinition.Factor) ?? 1m;
                    source = source / factor.GetValueOrDefault(1);
                    break;
                case CustomUnitFormula.Divisive:
                    factor = source == 0 ? 0m : (WeightHelper.GetWeightValueNormalized(sourceCustomUnitDefinition.Factor) ?? 1m) / source;
                    source = factor.GetValueOrDefault(1);
                    break;
            }

            switch (targetCustomUnitDefinition.Formula)
            {
                case CustomUnitFormula.Multiplicative:
                    source *= WeightHelper.GetWeightValueNormalized(targetCustomUnitDefinition.Factor) ?? 1m;
                    break;
                case CustomUnitFormula.Divisive:
                    source = source == 0 ? 0m : (WeightHelper.GetWeightValueNormalized(targetCustomUnitDefinition.Factor) ?? 1m) / source;
                    break;
            }

            return new MassValue(source, 0, WeightUnit.Custom1.GetReadability(targetCustomUnitDefinition));
        }
    }
}
