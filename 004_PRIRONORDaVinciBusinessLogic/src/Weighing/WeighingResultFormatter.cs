/*
 * Turns one weighing result into a single delimited text line whose fields and order come from the
 * settings. Format first builds a composite format string containing placeholders only for the
 * enabled fields. It then fills that string with string.Format from a fixed list of ten arguments,
 * indices 0 to 9: ID 1, ID 2, date, time, net indicator, sign, weight, unit, field delimiter and
 * end of line. Arguments for disabled fields are still computed but never referenced. The Add
 * methods decide the layout, and AddUnit is the protected hook a subclass can override.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class WeighingResultFormatter
    {
        /// <summary>
        /// This prefix goes inside the padded weight field whenever the result is not stable.
        /// </summary>
        private const string InstableWeightIndicator = "D ";

        /// <summary>
        /// Written for any tare status other than TareNo; TareNo writes a single space instead.
        /// </summary>
        private const string NetIndicator = "N";

        public WeighingResultFormatter(IWeighingResultFormatterSettings weighingResultFormatterSettings)
        {
            // The format string is rebuilt from these settings on every Format call.
            this.WeighingResultFormatterSettings = ParameterHelper.ThrowIfNull(weighingResultFormatterSettings, "weighingResultFormatterSettings");
        }

        protected IWeighingResultFormatterSettings WeighingResultFormatterSettings { get; private set; }

        public string Format(IWeighingResult weighingResult, byte resultIdCount)
        {
            // This is the net weight value, or null when there is no net weight. Here it only
            // decides the sign.
            var precision = weighingResult.NetWeight?.Value;

            // Argument positions must match the indices used in BuildWeighingResultFormatString.
            // Null arguments render as empty text.
            var weighingResultString = string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                this.BuildWeighingResultFormatString(),
                this.GetResultId1(weighingResult, resultIdCount),
                this.GetResultId2(weighingResult, resultIdCount),
                this.GetDateString(weighingResult),
                this.GetTimeString(weighingResult),
                GetNetIndicator(weighingResult),
                this.GetSign(precision),
                this.GetWeightString(weighingResult),
                GetUnitAsciiString(weighingResult),
                GetHidSpecialCharacter(this.WeighingResultFormatterSettings.FieldDelimiter),
                GetHidSpecialCharacter(this.WeighingResultFormatterSettings.EndOfLineCharacter));
            return weighingResultString;
        }

        /// <summary>
        /// With every field enabled, an attached sign, a net indicator length of 2 and a unit
        /// length of 3, this yields {0}{8}{1}{8}{2}{8}{3}{8}{4,-2}{8}{6}{8}{7,-3}{9}. Each optional
        /// field brings its own trailing delimiter, except the unit, which brings a leading one.
        /// </summary>
        private string BuildWeighingResultFormatString()
        {
            var builder = new StringBuilder();
            this.AddResultId1(builder, 0, 8);
            this.AddResultId2(builder, 1, 8);
            this.AddDate(builder, 2, 8);
            this.AddTime(builder, 3, 8);
            this.AddNetIndicator(builder, 4, 8);
            // In detached mode {5} sits directly before {6}. The weight string itself starts with
            // the delimiter, so the output reads sign, delimiter, weight.
            this.AddDetachedSign(builder, 5);
            AddWeightValueField(builder, 6);
            this.AddUnit(builder, 7, 8);
            AddEndOfLine(builder, 9);
            var formatString = builder.ToString();
            return formatString;
        }

        private void AddNetIndicator(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsNetIndicatorEnabled)
            {
                AddLeftAlignedPlaceholder(builder, parameterIndex, this.WeighingResultFormatterSettings.NetIndicatorFieldLength);
                AddDelimiter(builder, delimiterIndex);
            }
        }

        private static void AddDelimiter(StringBuilder builder, int parameterIndex)
        {
            AddSimplePlaceHolder(builder, parameterIndex);
        }

        private void AddDetachedSign(StringBuilder builder, int parameterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsSignPositionDetached)
            {
                AddSimplePlaceHolder(builder, parameterIndex);
            }
        }

        private static void AddWeightValueField(StringBuilder builder, int parameterIndex)
        {
            AddSimplePlaceHolder(builder, parameterIndex);
        }

        /// <summary>
        /// Writes an alignment item such as {4,-2}. A shorter value is padded with spaces on the
        /// right to that width, and a longer value is written in full.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PlaceHolder")]
        protected static void AddLeftAlignedPlaceholder(StringBuilder builder, int parameterIndex, int lengthOfWeightValueField)
        {
            builder.Append("{")
                .Append(parameterIndex)
                .Append(",-")
                .Append(lengthOfWeightValueField)
                .Append("}");
        }

        /// <summary>
        /// The field delimiter goes before the unit. When the unit is disabled nothing is added,
        /// and the weight is followed directly by the end of line.
        /// </summary>
        protected virtual void AddUnit(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsUnitFieldEnabled)
            {
                AddDelimiter(builder, delimiterIndex);
                AddLeftAlignedPlaceholder(builder, parameterIndex, this.WeighingResultFormatterSettings.UnitFieldLength);
            }
        }

        private void AddResultId1(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsResultId1Enabled)
            {
                AddSimplePlaceHolder(builder, parameterIndex);
                AddDelimiter(builder, delimiterIndex);
            }
        }

        private void AddResultId2(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsResultId2Enabled)
            {
                AddSimplePlaceHolder(builder, parameterIndex);
                AddDelimiter(builder, delimiterIndex);
            }
        }

        private void AddDate(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsDateEnabled)
            {
                AddSimplePlaceHolder(builder, parameterIndex);
                AddDelimiter(builder, delimiterIndex);
            }
        }

        private void AddTime(StringBuilder builder, int parameterIndex, int delimiterIndex)
        {
            if (this.WeighingResultFormatterSettings.IsTimeEnabled)
            {
                AddSimplePlaceHolder(builder, parameterIndex);
                AddDelimiter(builder, delimiterIndex);
            }
        }

        private static void AddEndOfLine(StringBuilder builder, int parameterIndex)
        {
            AddSimplePlaceHolder(builder, parameterIndex);
        }

        private static void AddSimplePlaceHolder(StringBuilder builder, int parameterIndex)
        {
            builder.Append("{" + parameterIndex + "}");
        }

        private static string GetNetIndicator(IWeighingResult weighingResult)
        {
            if (weighingResult.TareStatus == TareStatus.TareNo)
            {
                return " ";
            }

            return NetIndicator;
        }

        private static string GetStableWeightIndicator(IWeighingResult weighingResult)
        {
            if (!weighingResult.StableWeight)
            {
                return InstableWeightIndicator;
            }

            return string.Empty;
        }

        /// <summary>
        /// A null weight gives no sign and a negative weight gives "-". Zero or a positive weight
        /// gives "+" only when the plus sign is enabled; for example, 0 with the plus sign enabled
        /// gives "+".
        /// </summary>
        private string GetSign(decimal? weight)
        {
            if (weight.HasValue)
            {
                if (weight.Value < 0.0m)
                {
                    return "-";
                }

                if (this.WeighingResultFormatterSettings.IsPlusSignEnabled)
                {
                    return "+";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// The number arrives without its sign, and the sign is put back either here or in field 5
        /// when detached. Attached example: an unstable -1.5 with length 10 gives "D -1.5"
        /// left-padded to ten characters. In detached mode the field delimiter comes first, and the
        /// rest, without a sign, is padded to the reduced length.
        /// </summary>
        private string GetWeightString(IWeighingResult weighingResult)
        {
            var formattedWeight = this.GetFormattedString(weighingResult);
            var stableWeightIndicator = GetStableWeightIndicator(weighingResult);
            var weightValueFieldLength = this.CalculateWeightValueFieldLength();
            if (this.WeighingResultFormatterSettings.IsSignPositionDetached)
            {
                var hidfieldspecialcharacter = GetHidSpecialCharacter(this.WeighingResultFormatterSettings.FieldDelimiter);
                return hidfieldspecialcharacter + (stableWeightIndicator + formattedWeight).PadLeft(weightValueFieldLength);
            }

            var precision = weighingResult.NetWeight?.Value;
            var sign = this.GetSign(precision);
            return (stableWeightIndicator + sign + formattedWeight).PadLeft(weightValueFieldLength);
        }

        /// <summary>
        /// Detached mode subtracts one from the configured length, so 10 becomes 9. A length no
        /// longer than the text gives no padding.
        /// </summary>
        private int CalculateWeightValueFieldLength()
        {
            var weightValueFieldLength = this.WeighingResultFormatterSettings.WeightValueFieldLength;
            if (this.WeighingResultFormatterSettings.IsSignPositionDetached)
            {
                weightValueFieldLength--;
            }

            return weightValueFieldLength;
        }

        /// <summary>
        /// Both the value and the precision pass through as null when there is no net weight, so
        /// WeightHelper decides that case.
        /// </summary>
        private string GetFormattedString(IWeighingResult weighingResult)
        {
            var formattedWeight = WeightHelper.GetFormattedWeight(weighingResult.NetWeight?.Value, weighingResult.NetWeight?.Precision);
            var weightString = RemoveSign(formattedWeight);
            return this.AdjustDecimalDelimiter(weightString);
        }

        /// <summary>
        /// Every hyphen is removed, not only a leading one, so the sign comes solely from GetSign.
        /// </summary>
        private static string RemoveSign(string weighingResult)
        {
            var withoutSign = weighingResult.Replace("-", string.Empty);
            return withoutSign;
        }

        /// <summary>
        /// The Comma setting turns every period into a comma, for example 12.50 into 12,50. Any
        /// other setting turns every comma into a period.
        /// </summary>
        private string AdjustDecimalDelimiter(string weighingResult)
        {
            if (this.WeighingResultFormatterSettings.DecimalDelimiter != HidSpecialCharacter.Comma)
            {
                return weighingResult.Replace(",", ".");
            }

            return weighingResult.Replace(".", ",");
        }

        /// <summary>
        /// Custom units 1 to 4 use the configured name from loadcell settings, which are resolved
        /// through the service locator on each call. All other units use the mapper's ASCII text.
        /// </summary>
        private static string GetUnitAsciiString(IWeighingResult result)
        {
            switch (result.WeightUnit)
            {
                case WeightUnit.Cunit1:
                    return GetCustomUnit(CustomUnit.CustomUnit1);
                case WeightUnit.Cunit2:
                    return GetCustomUnit(CustomUnit.CustomUnit2);
                case WeightUnit.Cunit3:
                    return GetCustomUnit(CustomUnit.CustomUnit3);
                case WeightUnit.Cunit4:
                    return GetCustomUnit(CustomUnit.CustomUnit4);
                default:
                    return WeightUnitStringMapper.GetAsciiStringValue(result.WeightUnit);
            }
        }

        private static string GetCustomUnit(CustomUnit unit)
        {
            return ServiceLocator.Default.GetInstance<ILoadcellSettings>().GetCustomUnit(unit).Name;
        }

        /// <summary>
        /// Returns null, which renders as empty, when the field is disabled, fewer than one result
        /// ID is in use, there is no item, or the ID value is null.
        /// </summary>
        private string GetResultId1(IWeighingResult weighingResult, byte resultIdCount)
        {
            if (this.WeighingResultFormatterSettings.IsResultId1Enabled && resultIdCount >= 1 && weighingResult.Item != null)
            {
                if (weighingResult.Item.ResultIdValue1 != null)
                {
                    var id1 = ReplaceNotAllowedCharactersWithSpace(weighingResult.Item.ResultIdValue1);
                    return id1;
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same rules as GetResultId1, except that at least two result IDs must be in
        /// use.
        /// </summary>
        private string GetResultId2(IWeighingResult weighingResult, byte resultIdCount)
        {
            if (this.WeighingResultFormatterSettings.IsResultId2Enabled && resultIdCount >= 2 && weighingResult.Item != null)
            {
                if (weighingResult.Item.ResultIdValue2 != null)
                {
                    var id2 = ReplaceNotAllowedCharactersWithSpace(weighingResult.Item.ResultIdValue2);
                    return id2;
                }
            }

            return null;
        }

        private string GetDateString(IWeighingResult weighingResult)
        {
            if (this.WeighingResultFormatterSettings.IsDateEnabled)
            {
                // The invariant-culture patterns yyyy-MM-dd and HH-mm-ss produce only digits and
                // hyphens, so the filter leaves them unchanged.
                var date = ReplaceNotAllowedCharactersWithSpace(weighingResult.ResultTimestamp.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                return date;
            }

            return null;
        }

        private string GetTimeString(IWeighingResult weighingResult)
        {
            if (this.WeighingResultFormatterSettings.IsTimeEnabled)
            {
                var time = ReplaceNotAllowedCharactersWithSpace(weighingResult.ResultTimestamp.ToString("HH-mm-ss", System.Globalization.CultureInfo.InvariantCulture));
                return time;
            }

            return null;
        }

        private static string ReplaceNotAllowedCharactersWithSpace(string text)
        {
            var allowedCharacters = System.Text.RegularExpressions.Regex.Replace(text, "[^0-9a-zA-Z .,;+-]+", " ");
            return allowedCharacters;
        }

        /// <summary>
        /// NoCharacter and any unlisted value give empty text. Enter gives the two literal
        /// characters backslash and e, not a control character.
        /// </summary>
        private static string GetHidSpecialCharacter(HidSpecialCharacter character)
        {
            switch (character)
            {
                case HidSpecialCharacter.NoCharacter:
                    return string.Empty;
                case HidSpecialCharacter.Comma:
                    return ",";
                case HidSpecialCharacter.Semicolon:
                    return ";";
                case HidSpecialCharacter.Period:
                    return ".";
                case HidSpecialCharacter.Tabulator:
                    return "\t";
                case HidSpecialCharacter.CarriageReturnLineFeed:
                    return "\r\n";
                case HidSpecialCharacter.CarriageReturn:
                    return "\r";
                case HidSpecialCharacter.LineFeed:
                    return "\n";
                case HidSpecialCharacter.Enter:
                    return "\\e";
                case HidSpecialCharacter.Space:
                    return " ";
                default:
                    return string.Empty;
            }
        }
    }
}
