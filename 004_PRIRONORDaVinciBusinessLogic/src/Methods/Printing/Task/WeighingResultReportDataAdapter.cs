/*
 * Turns a single weighing result, together with the method that produced it, into printable texts
 * and a block of weight lines. Properties read the result on each access, and most of them return
 * the inherited ValueNotDefined or ValueNotAvailable text instead of failing when the result or
 * one of its values is missing. GetWeightReportParts uses these properties to build nested reports
 * whose flags come from the protocol configuration and the tare state. The method is only
 * consulted for the antistatic configuration that decides the static-detection text.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
    /// <summary>
    /// Base for result adapters such as the dosing adapter; derived classes reach the result
    /// through the protected Result property.
    /// </summary>
    public class WeighingResultReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Neither argument is checked. A null result is tolerated by the property getters, and a
        /// null method simply makes the static-detection text ValueNotDefined.
        /// </summary>
        public WeighingResultReportDataAdapter(IWeighingResult result, IWeighingMethod method)
        {
            Result = result;
            Method = method;
        }

        /// <summary>
        /// Protected so derived adapters can cast it to more specific result interfaces.
        /// </summary>
        protected IWeighingResult Result { get; private set; }

        private IWeighingMethod Method { get; set; }

        /// <summary>
        /// The loadcell settings are only read when the weight is displayed and the result was
        /// pretared. In that case the flag is evaluated left to right and reaches IsLegalForTrade.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pretared")]
        public IReportPart GetWeightReportParts(
            IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> resultConfiguration,
            ILoadcellSettings loadcellSettings, bool isPretared) 
        {
            // Covers both first and second step. It is reused in the tare condition, so a pretared
            // result on a legal-for-trade loadcell prints its tare line whenever the weight is
            // shown, even if no tare part is configured.
            var displayWeight = resultConfiguration.IsPartActive(MethodProtocolPart.DisplayWeight) 
                || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepDisplayWeight);

            var contentReport = new Report
            {
                ReportParts = new[]
                {
                    new Report(displayWeight)
                    {
                        // IsTared and its negation make exactly one of the two lines active: an
                        // untared result shows the gross weight with an empty label, and a tared
                        // or pretared result shows the net weight with the net label.
                        ReportParts = new IReportPart[]
                        {
                            new Report(!IsTared)
                            {
                                ReportParts = new[] {new ReportLineAlignedWeight(Outline.Body1, string.Empty, GrossWeight)}
                            },
                            new Report(IsTared)
                            {
                                ReportParts = new[] {new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutWeighingResultNetWeight_FixedText_LFT}", NetWeight)}
                            }
                        }
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.DisplayWeighTare)
                        || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepDisplayWeighTare)
                        || (displayWeight && isPretared && loadcellSettings.IsLegalForTrade))
                    {
                        ReportParts = new[] {new ReportLineAlignedWeight(Outline.Body1, TareLabel, TareWeight)}
                    },
                    new Report(resultConfiguration.IsPartActive(MethodProtocolPart.DisplayWeighGross)
                        || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepDisplayWeighGross))
                    {
                        ReportParts = new[] {new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskGrossWeight_FixedText_LFT}", GrossWeight)}
                    },
                    new Report((resultConfiguration.IsPartActive(MethodProtocolPart.InfoWeight)
                            || resultConfiguration.IsPartActive(MethodProtocolPart.SecondStepInfoWeight))
                        && IsInfoWeightAvailable)
                    {
                        // The info-weight line needs both an active configuration item and a
                        // non-null info weight, which guards the InfoWeight getter from formatting
                        // a missing value into the report.
                        ReportParts = new[] { new ReportLineAlignedWeight(Outline.Body1, "{StripPrintoutTaskInfoWeight}", InfoWeight) }
                    }
                }
            };

            return contentReport;
        }

        public string ResultTimestamp
        {
            // A null result passes a null timestamp to the inherited FormatDateTime, which decides
            // the placeholder.
            get { return FormatDateTime(Result == null ? (System.DateTime?)null : Result.ResultTimestamp); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tared")]
        public bool IsTared
        {
            get
            {
                // Any status other than TareNo counts as tared, Pretared included, which selects
                // the net line in GetWeightReportParts.
                return Result != null && Result.TareStatus != TareStatus.TareNo;
            }
        }

        public string NetWeight
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotDefined;
                }
                // TryFormat receives ValueNotDefined as its fallback text for a weight it cannot
                // format.
                return Result.NetWeight.TryFormat(ValueNotDefined);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string TareLabel
        {
            get
            {
                // Only the Pretared status switches to the pre-tare label; every other status, and
                // a null result, uses the plain tare label.
                if (Result != null && Result.TareStatus == TareStatus.Pretared)
                {
                    return LocalizationHelper.Translate("{StripPrintoutTaskPreTareWeight_FixedText_LFT}");
                }
                return LocalizationHelper.Translate("{StripPrintoutTaskTareWeight_FixedText_LFT}");
            }
        }

        public string TareWeight
        {
            get
            {
                if (Result == null || Result.TareWeight == null)
                {
                    return ValueNotDefined;
                }
                // A zero tare is printed as ValueNotDefined instead of a formatted zero, so an
                // untared-looking zero never appears as a tare value.
                if (Result.TareWeight.Value == 0)
                {
                    return ValueNotDefined;
                }

                return Result.TareWeight.TryFormat(ValueNotDefined);
            }
        }

        public string GrossWeight
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotDefined;
                }
                return Result.GrossWeight.TryFormat(ValueNotDefined);
            }
        }

        public bool IsInfoWeightAvailable
        {
            get
            {
                // Used by GetWeightReportParts to suppress the info-weight line when the result
                // carries none.
                return Result != null && Result.InfoWeight != null;
            }
        }

        public string InfoWeight
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotDefined;
                }

                // Does not check InfoWeight itself; callers that build reports rely on
                // IsInfoWeightAvailable first.
                var infoWeight = Result.InfoWeight.TryFormat(ValueNotDefined);

                return infoWeight;
            }
        }

        public string Stability
        {
            get
            {
                // Here and in the GWP, leveling and min-weigh texts a null result gives
                // ValueNotAvailable, while the weight texts use ValueNotDefined.
                if (Result == null)
                {
                    return ValueNotAvailable;
                }

                return !Result.StableWeight ? LocalizationHelper.Translate("{StripPrintoutTaskResultStabilityNotStable}")
                    : LocalizationHelper.Translate("{StripPrintoutTaskResultStabilityStable}");
            }
        }

        public string StaticDetectionState
        {
            get
            {
                var staticDetectionState = GetStaticDetectionState(Result);
                return staticDetectionState;
            }
        }

        public string GwpApproved
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotAvailable;
                }

                // Three states: a true value gives the approved text, false gives the not-approved
                // text, and null gives ValueNotAvailable.
                if (Result.GwpApproved != null)
                {
                    return Result.GwpApproved.Value ? LocalizationHelper.Translate("{StripPrintoutTaskGwpApprovedYes}") 
                        : LocalizationHelper.Translate("{StripPrintoutTaskGwpApprovedNo}");
                }

                return ValueNotAvailable;
            }
        }

        public string LevelingState
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotAvailable;
                }

                // Leveling translation is done by the inherited TranslateLevelState.
                return TranslateLevelState(Result.InLevel);
            }
        }

        public string MinWeigh
        {
            get
            {
                if (Result == null)
                {
                    return ValueNotAvailable;
                }

                // Three states as for GWP: below, above, or ValueNotAvailable when the result has
                // no min-weigh verdict.
                if ( Result.BelowMinWeigh != null )
                {
                    return Result.BelowMinWeigh.Value ? LocalizationHelper.Translate("{StripPrintoutTaskMinWeighBelow}") 
                        : LocalizationHelper.Translate("{StripPrintoutTaskMinWeighAbove}");
                }

                return ValueNotAvailable;
            }
        }
        
        public string AlibiId
        {
            // A null result passes null to the inherited FormatString instead of formatting a
            // number.
            get { return FormatString(Result != null ? NumberHelper.ToString(Result.AlibiId) : null); }
        }

        /// <summary>
        /// Returns ValueNotDefined unless the method implements IAntistaticConfigurationProvider
        /// with a configuration whose StaticDetectMode is Enabled. Only then is the result's state
        /// translated, and a missing state shows the same unknown text as NotAvailable.
        /// </summary>
        private string GetStaticDetectionState(IWeighingResult result)
        {
            var method = Method as IAntistaticConfigurationProvider;
            if ((result == null) || (method == null) || (method.AntistaticConfiguration == null)
                || (method.AntistaticConfiguration.StaticDetectMode != StaticDetectMode.Enabled))
            {
                return ValueNotDefined;
            }

            var state = result.StaticDetectionState;
            if (!state.HasValue)
            {
                return LocalizationHelper.Translate("{StripPrintoutTaskItemStaticDetectionUnknown}");
            }

            switch (state.Value)
            {
                case StaticDetectionResultState.Ok:
                    return LocalizationHelper.Translate("{StripPrintoutTaskItemStaticDetectionOk}");
                case StaticDetectionResultState.NotOk:
                    // A null display setting is read as false by GetValueOrDefault. When it is
                    // true, ApproximateWeighingError is passed as an argument to the
                    // weighing-error text.
                    return method.AntistaticConfiguration.StaticDetectDisplayApproximateWeighingError.GetValueOrDefault() 
                        ? LocalizationHelper.Translate("{StripPrintoutTaskItemStaticDetectionNotOkWeighingError}", result.ApproximateWeighingError) 
                        : LocalizationHelper.Translate("{StripPrintoutTaskItemStaticDetectionNotOk}");
                case StaticDetectionResultState.NotAvailable:
                    return LocalizationHelper.Translate("{StripPrintoutTaskItemStaticDetectionUnknown}");
                default:
                    // Any other enum value throws, so reading StaticDetectionState can raise
                    // ArgumentOutOfRangeException.
                    throw new System.ArgumentOutOfRangeException("Unknown state: " + state.Value);
            }
        }
    }
}
