/*
 * Turns one stored adjustment record into the argument string for a SICS history response.
 * HistoryCommandArguments appends the record's fields to a SicsCommandBuilder in a fixed order and
 * returns the built arguments. The adjustment method is mapped twice, by TypeArgument and by
 * MethodArgument, into two separate numeric codes. TriggerArgument maps the trigger, and
 * WeightInGram converts the reference weight to grams. Missing nullable decimal values are sent as
 * zero, so their positions are still filled.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.MtSics.Core;

    public class AdjustmentHistoryEntry
    {
        /// <summary>
        /// Record passed in at construction. Every property reads it again on each access, so the
        /// result reflects the record's values at the time HistoryCommandArguments is read.
        /// </summary>
        private readonly AdjustmentData data;

        public AdjustmentHistoryEntry(AdjustmentData data)
        {
            this.data = data;
        }

        public string HistoryCommandArguments
        {
            get
            {
                // Arguments are emitted in the order they are added, so position carries meaning.
                // Inserting, removing or reordering a call shifts every later field.
                var builder = new SicsCommandBuilder();
                builder.AddArgument("B");
                builder.AddArgument(this.TypeArgument);
                builder.AddArgument(this.MethodArgument);
                builder.AddArgument(this.TriggerArgument);
                // The start time is split into six fields with invariant culture. The year is
                // unpadded and the others are zero-padded to two digits; for example, month 3
                // becomes "03" and minute 7 becomes "07".
                builder.AddArgument(this.data.StartDate.Year.ToString(CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.StartDate.Month.ToString("00", CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.StartDate.Day.ToString("00", CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.StartDate.Hour.ToString("00", CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.StartDate.Minute.ToString("00", CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.StartDate.Second.ToString("00", CultureInfo.InvariantCulture));
                // A missing temperature is sent as a zero value rather than omitted, which keeps
                // every later field in its position.
                builder.AddArgument((this.data.Temperature ?? .0m).ToString(CultureInfo.InvariantCulture));
                builder.AddArgument((this.data.Temperature2 ?? .0m).ToString(CultureInfo.InvariantCulture));
                builder.AddArgument(this.WeightInGram);
                builder.AddArgument((this.data.AdjustedValue ?? .0m).ToString(CultureInfo.InvariantCulture));
                // These three enums are sent as their underlying integers, so renumbering their
                // members changes the output.
                builder.AddArgument(((int)this.data.WeighingMode).ToString(CultureInfo.InvariantCulture));
                builder.AddArgument(((int)this.data.EnvironmentMode).ToString(CultureInfo.InvariantCulture));
                builder.AddArgument(((int)this.data.ValueReleaseMode).ToString(CultureInfo.InvariantCulture));
                builder.AddArgument(this.data.ZeroDriftCompensation ? "1" : "0");
                builder.AddArgument(this.data.BridgeUptime.ToString(CultureInfo.InvariantCulture));
                // An empty quoted argument always occupies this position, ahead of the quoted user
                // name, which is passed through LocalizationHelper.Translate.
                builder.AddQuotedArgument(string.Empty);
                builder.AddQuotedArgument(LocalizationHelper.Translate(this.data.UserName));
                // Three-way level flag: no value gives 0, true gives 1 and false gives 2.
                builder.AddArgument(!this.data.InLevel.HasValue ? "0" : (this.data.InLevel.Value ? "1" : "2"));

                return builder.BuildArguments();
            }
        }

        /// <summary>
        /// Maps the method to a type code, and several methods share a code. Any method not listed,
        /// including ones added to the enum later, falls through to "-1".
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private string TypeArgument
        {
            get
            {
                AdjustmentMethod method = this.data.Method;
                switch (method)
                {
                    case AdjustmentMethod.ExternalCalibration:
                    case AdjustmentMethod.UserExternalCal:
                        return "13";
                    case AdjustmentMethod.FactoryCalibration:
                    case AdjustmentMethod.UserInternalCal:
                        return "7";
                    case AdjustmentMethod.UserExternal3PtUpLinFine:
                    case AdjustmentMethod.UserInternal3PtFineLin:
                    case AdjustmentMethod.UserExternal3PtFineLin:
                    case AdjustmentMethod.UserExternal5PtFineLin:
                        return "5";
                    case AdjustmentMethod.FactoryExternalFineLinearization:
                    case AdjustmentMethod.FactoryExternal5PtFineLin:
                    case AdjustmentMethod.FactoryInternalFineLinearization:
                    case AdjustmentMethod.FactoryInternal5PtFineLinearization:
                        return "1";
                    case AdjustmentMethod.FactoryStandardCalOnInit:
                        return "2";
                    case AdjustmentMethod.FactoryExternalCal:
                    case AdjustmentMethod.FactoryInternalCal:
                        return "3";
                    case AdjustmentMethod.RestoreFactorySettings:
                        return "6";
                }

                return "-1";
            }
        }

        /// <summary>
        /// Second code for the same method, grouped differently from TypeArgument. For example,
        /// UserExternalCal gives type "13" but method "1", and UserExternal3PtUpLinFine gives type
        /// "5" but method "3". Methods not listed give "-1".
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private string MethodArgument
        {
            get
            {
                AdjustmentMethod method = this.data.Method;
                switch (method)
                {
                    case AdjustmentMethod.FactoryInternalFineLinearization:
                    case AdjustmentMethod.FactoryStandardCalOnInit:
                    case AdjustmentMethod.FactoryInternalCal:
                    case AdjustmentMethod.UserInternal3PtFineLin:
                    case AdjustmentMethod.RestoreFactorySettings:
                    case AdjustmentMethod.UserInternalCal:
                    case AdjustmentMethod.UserExternalCal:
                        return "1";
                    case AdjustmentMethod.ExternalCalibration:
                    case AdjustmentMethod.FactoryCalibration:
                    case AdjustmentMethod.FactoryExternalFineLinearization:
                    case AdjustmentMethod.FactoryExternalCal:
                    case AdjustmentMethod.UserExternal3PtFineLin:
                        return "2";
                    case AdjustmentMethod.UserExternal3PtUpLinFine:
                    case AdjustmentMethod.FactoryInternal5PtFineLinearization:
                        return "3";
                    case AdjustmentMethod.FactoryExternal5PtFineLin:
                    case AdjustmentMethod.UserExternal5PtFineLin:
                        return "4";
                }

                return "-1";
            }
        }

        /// <summary>
        /// Auto and Timer share code 1, and no trigger produces 3. Any value not listed gives "-1".
        /// </summary>
        private string TriggerArgument
        {
            get
            {
                switch (this.data.Trigger)
                {
                    case AdjustmentTrigger.NotDefined:
                        return "0";
                    case AdjustmentTrigger.Auto:
                    case AdjustmentTrigger.Timer:
                        return "1";
                    case AdjustmentTrigger.Temperature:
                        return "2";
                    case AdjustmentTrigger.Manual:
                        return "4";
                    case AdjustmentTrigger.ForceRestart:
                        return "5";
                    default:
                        return "-1";
                }
            }
        }

        /// <summary>
        /// Sends the reference weight converted to grams and formatted with the gram unit's
        /// precision. A missing weight is sent as zero, and a missing unit means the value is
        /// treated as already in grams.
        /// </summary>
        private string WeightInGram
        {
            get
            {
                var weightValue = new WeightValue
                {
                    Weight = (double)(this.data.ReferenceWeight ?? .0m),
                    Unit = this.data.ReferenceWeightUnit ?? WeightUnit.Gram
                };
                var weightInGram = weightValue.Unit.ConvertTo(WeightUnit.Gram, (decimal)weightValue.Weight);
                return WeightHelper.GetFormattedWeight(weightInGram, WeightUnit.Gram.GetPrecision());
            }
        }
    }
}
