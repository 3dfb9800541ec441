/*
 * Builds immutable weight results with a usage kind, a calculated flag and a stable flag, either
 * from live loadcell samples, from a stored result record, from a terminal-side weight, or by
 * negating another result. The three factory methods that read data pick the value, precision and
 * unit for the requested usage and derive both flags. The formatting methods then use those flags
 * to put markers in front of the weight text, and in the limited-space variant they can swap the
 * unit for "..." when an estimated width is too large. Equality and hashing compare the base
 * weight fields plus all three extra fields.
 */
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class ResultWeight : Weight
    {
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof (ResultWeight));

        /// <summary>
        /// Chooses which branch of Format is used and whether a prefix is shown; TareWeight never
        /// gets a prefix.
        /// </summary>
        private readonly ResultWeightUsage _usage;
        /// <summary>
        /// Holds the mean-value flag computed by both Create overloads, and is always true for
        /// CreateTerminalCalculated; it adds "*" to prefixes and makes tare weights use
        /// not-measured formatting.
        /// </summary>
        private readonly bool _isCalculated;
        private readonly bool _isStable;

        /// <summary>
        /// Returns null, and logs a warning, when the chosen value string cannot be parsed into
        /// both a value and a precision; an undefined usage throws instead.
        /// </summary>
        public static ResultWeight Create(Devices.Loadcell.Generated.FullWeightSample displayWeight,
            Devices.Loadcell.Generated.NetWeightSample infoWeight, ResultWeightUsage usage, bool isMeanValueResult,
            CustomUnitDefinition customUnit)
        {
            string weightValueString;
            WeightUnit unit;

            switch (usage)
            {
                case ResultWeightUsage.NetWeight:
                    weightValueString = displayWeight.NetValue.Value;
                    unit = displayWeight.Properties.Unit;
                    break;
                case ResultWeightUsage.TareWeight:
                    weightValueString = displayWeight.TareValue.Value;
                    // Tare takes its unit from the tare value itself, while net and gross use the
                    // sample's common unit.
                    unit = displayWeight.TareValue.Unit;
                    break;
                case ResultWeightUsage.GrossWeight:
                    weightValueString = displayWeight.GrossValue.Value;
                    unit = displayWeight.Properties.Unit;
                    break;
                case ResultWeightUsage.InfoWeight:
                    weightValueString = infoWeight.NetValue.Value;
                    unit = infoWeight.Properties.Unit;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("usage");
            }

            var automaticTareProced = displayWeight.TareValue.Status == TareStatus.AutomaticTareProcedure;
            var grossState = usage == ResultWeightUsage.GrossWeight;
            var tareState = usage == ResultWeightUsage.TareWeight;
            // An automatic tare procedure forces the flag on for every usage except gross, e.g.
            // NetWeight with isMeanValueResult false still yields true, whereas GrossWeight passes
            // isMeanValueResult through unchanged.
            var meanValue = automaticTareProced && !grossState ? true : isMeanValueResult;
            // Tare results are always treated as stable, whatever the sample's stability bit says.
            var stable = tareState || displayWeight.Properties.Stable;
            var weightValue = WeightHelper.GetWeightValueNormalized(weightValueString);
            var weightPrecision = WeightHelper.GetWeightPrecision(weightValueString);

            if (weightValue != null && weightPrecision != null)
            {
                return new ResultWeight(weightValue.Value, weightPrecision.Value, unit, customUnit, usage, meanValue, stable);
            }

            Logger.WarnFormat(
                "ResultWeight could not be created from '{0}' (weightValue = '{1}', weightPrecision = '{2}').",
                weightValueString, weightValue, weightPrecision);

            return null;
        }

        /// <summary>
        /// Mirrors the sample-based overload for a stored record, but returns null without logging
        /// when value, precision or unit is missing.
        /// </summary>
        public static ResultWeight Create(ResultEntity resultEntity, ResultWeightUsage usage, bool isMeanValueResult, CustomUnitDefinition customUnit)
        {
            decimal? weightValueString;
            byte? weightPrecision;
            WeightUnit? unit;

            switch (usage)
            {
                case ResultWeightUsage.NetWeight:
                    weightValueString = resultEntity.NetWeight;
                    // The checked casts throw OverflowException when a stored precision lies
                    // outside 0 to 255 or a unit code lies outside the ushort range, rather than
                    // wrapping silently.
                    weightPrecision = checked ((byte) resultEntity.NetWeightPrecision);
                    unit = (WeightUnit) checked ((ushort) resultEntity.WeightUnit);
                    break;
                case ResultWeightUsage.TareWeight:
                    weightValueString = resultEntity.TareWeight;
                    weightPrecision = checked ((byte) resultEntity.TareWeightPrecision);
                    unit = (WeightUnit) checked ((ushort) resultEntity.TareUnit);
                    break;
                case ResultWeightUsage.GrossWeight:
                    weightValueString = resultEntity.GrossWeight;
                    weightPrecision = checked ((byte) resultEntity.GrossWeightPrecision);
                    unit = (WeightUnit) checked ((ushort) resultEntity.WeightUnit);
                    break;
                case ResultWeightUsage.InfoWeight:
                    weightValueString = resultEntity.InfoWeight;
                    // Only the info columns are nullable, so a record with no info weight yields
                    // null precision or unit and therefore a null result.
                    weightPrecision = resultEntity.InfoWeightPrecision == null ? (byte?)null : checked ((byte) resultEntity.InfoWeightPrecision.Value);
                    unit = resultEntity.InfoUnit == null ? (WeightUnit?) null : (WeightUnit) checked ((ushort) resultEntity.InfoUnit.Value);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("usage");
            }

            // The stored tare status is compared as a raw code rather than as the TareStatus enum
            // used by the sample overload.
            var automaticTareProced = checked ((ushort) resultEntity.TareStatus) == 2;
            var grossState = usage == ResultWeightUsage.GrossWeight;
            var tareState = usage == ResultWeightUsage.TareWeight;
            var meanValue = automaticTareProced && !grossState ? true : isMeanValueResult;
            var stable = tareState || resultEntity.StableWeight;

            if (weightValueString != null && weightPrecision != null && unit != null)
            {
                return new ResultWeight(weightValueString.Value, weightPrecision.Value, unit.Value, customUnit, usage, meanValue, stable);
            }

            return null;
        }

        /// <summary>
        /// Always marks the result as calculated with usage TerminalCalculated, so Format renders
        /// it through the not-measured path.
        /// </summary>
        public static ResultWeight CreateTerminalCalculated(Weight weight, bool isStable)
        {
            if (weight == null)
            {
                return null;
            }

            return new ResultWeight(weight.Value, weight.Precision, weight.Unit, weight.CustomUnit, ResultWeightUsage.TerminalCalculated,
                isCalculated:true, isStable:isStable);
        }

        public static ResultWeight CreateInvertedFrom(ResultWeight originalResultWeight)
        {
            if (originalResultWeight == null)
            {
                return null;
            }

            // Only the sign changes; precision, unit, usage and both flags are copied, so an
            // inverted result differs from the original only in the value.
            var invertedValue = -originalResultWeight.Value;

            var inverted = new ResultWeight(invertedValue, 
                precision: originalResultWeight.Precision,
                unit: originalResultWeight.Unit, 
                customUnit: originalResultWeight.CustomUnit, 
                usage: originalResultWeight._usage, 
                isCalculated: originalResultWeight._isCalculated, 
                isStable: originalResultWeight._isStable);

            return inverted;
        }

        private ResultWeight(decimal value, int precision, WeightUnit unit, CustomUnitDefinition customUnit, 
            ResultWeightUsage usage, bool isCalculated, bool isStable)
            : base(value, precision, unit, customUnit)
        {
            _usage = usage;
            _isCalculated = isCalculated;
            _isStable = isStable;
        }

        public bool IsCalculated
        {
            get { return _isCalculated; }
        }

        #region Operators and Equals/GetHashCode
        /// <summary>
        /// Defined through == so that both operators stay consistent, including when either side is
        /// null.
        /// </summary>
        public static bool operator !=(ResultWeight left, ResultWeight right)
        {
            return !(left == right);
        }

        public static bool operator ==(ResultWeight left, ResultWeight right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if ((object) left == null || (object) right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        protected bool Equals(ResultWeight other)
        {
            return base.Equals(other) && _usage == other._usage && _isCalculated == other._isCalculated && _isStable == other._isStable;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact-type check stops a base Weight, or any other subclass, from ever comparing
            // equal to a ResultWeight.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ResultWeight) obj);
        }

        public override int GetHashCode()
        {
            var result = base.GetHashCode();
            // Mixes each extra field into the base hash with the factor 397; true and false map to
            // 1 and 2 so that every field changes the hash.
            result = (result*397) ^ (int) _usage;
            result = (result*397) ^ (_isCalculated ? 1 : 2);
            result = (result*397) ^ (_isStable ? 1 : 2);
            return result;
        }
        #endregion

        public string Format(string notDefinedValue)
        {
            return Format(notDefinedValue, GetPrefixForEnoughSpace);
        }

        /// <summary>
        /// Returns notDefinedValue when the value cannot be formatted. Otherwise it builds "prefix
        /// value unit" and, when the estimated width exceeds the budget, replaces the unit with
        /// "..."; the shortened text is not measured again.
        /// </summary>
        public string FormatForLimitedSpace(string notDefinedValue, int availableSpaceInDigits)
        {
            var unformattedValue = WeightHelper.GetFormattedWeight(Value, (int?)Precision);

            if (string.IsNullOrEmpty(unformattedValue))
            {
                return notDefinedValue;
            }

            var symbol = GetPrefixForLimitedSpace(_usage);
            var unitString = WeightUnitStringMapper.GetStringValue(Unit, CustomUnit);

            var formattedValue = StringHelper.Format("{0}{1} {2}", symbol, unformattedValue, unitString);

            if (CalculateWeighedTextLength(formattedValue) > availableSpaceInDigits)
            {
                formattedValue = StringHelper.Format("{0}{1} {2}", symbol, unformattedValue, "...");
            }

            return formattedValue;
        }

        /// <summary>
        /// Estimates display width by giving narrow characters (including space) 0.425, wide ones
        /// 1.5 and all others 1. For example "* 12.5 kg" gives 4 × 0.425 + 5 × 1 = 6.7.
        /// </summary>
        private static decimal CalculateWeighedTextLength(string text)
        {
            var length = new decimal(0);

            // Rebuilt on each call; Dictionary.Add throws on a repeated key, so the two character
            // strings must not share a character.
            var specialLengthCharacterMapping = new System.Collections.Generic.Dictionary<char, decimal>();

            "*. fijltI[]".DoForEach(character => specialLengthCharacterMapping.Add(character, new decimal(0.425)));
            "mwMW".DoForEach(character => specialLengthCharacterMapping.Add(character, new decimal(1.5)));

            foreach (var character in text)
            {
                if (!specialLengthCharacterMapping.TryGetValue(character, out var weight))
                {
                    weight = 1;
                }

                length += weight;
            }

            return length;
        }

        /// <summary>
        /// Usages not listed in the switch keep notDefinedValue as their result. Tare takes no
        /// prefix and is formatted as not measured only when the calculated flag is set.
        /// </summary>
        private string Format(string notDefinedValue, System.Func<ResultWeightUsage, string> getPrefix)
        {
            var value = WeightHelper.GetFormattedWeight(Value, Precision);
            var resultString = notDefinedValue;

            switch (_usage)
            {
                case ResultWeightUsage.NetWeight:
                case ResultWeightUsage.GrossWeight:
                case ResultWeightUsage.InfoWeight:
                    resultString = getPrefix(_usage) + WeightHelper.FormatMeasuredWeight(value, Unit, notDefinedValue, CustomUnit);
                    break;
                case ResultWeightUsage.TerminalCalculated:
                    resultString = getPrefix(_usage) + WeightHelper.FormatNotMeasuredWeight(value, Unit, notDefinedValue, CustomUnit);
                    break;
                case ResultWeightUsage.TareWeight:
                    resultString = _isCalculated
                        ? WeightHelper.FormatNotMeasuredWeight(value, Unit, notDefinedValue, CustomUnit)
                        : WeightHelper.FormatMeasuredWeight(value, Unit, notDefinedValue, CustomUnit);
                    break;
            }

            return resultString;
        }

        private string GetPrefixForEnoughSpace(ResultWeightUsage usage)
        {
            if (usage == ResultWeightUsage.TareWeight)
            {
                return string.Empty;
            }

            var prefix = string.Empty;

            // Unstable results get "D", plus "*" when also calculated, e.g. an unstable mean value
            // gives "D* "; a stable calculated one gives "* ", and a stable measured one gives
            // nothing.
            if (!_isStable)
            {
                prefix = _isCalculated ? "D* " : "D ";
            }
            else if (_isCalculated)
            {
                prefix = "* ";
            }

            return prefix;
        }

        /// <summary>
        /// Same as the wide version except that an unstable result always gets "D " and drops the
        /// "*", which keeps the prefix short.
        /// </summary>
        private string GetPrefixForLimitedSpace(ResultWeightUsage usage)
        {
            if (usage == ResultWeightUsage.TareWeight)
            {
                return string.Empty;
            }

            var prefix = string.Empty;

            if (!_isStable)
            {
                prefix = "D ";
            }
            else if (_isCalculated)
            {
                prefix = "* ";
            }

            return prefix;
        }

        public override string ToString()
        {
            // Uses an empty prefix and an empty placeholder, so the text carries no stability or
            // calculation markers.
            return Format(string.Empty, usage => string.Empty);
        }
    }
}
