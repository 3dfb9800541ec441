/*
 * Builds the printed dosing-head section and the dosing-duration text for a dosing result, on top
 * of the weighing fields inherited from the base adapter. GetDosingHeadReportPart first checks
 * that the result can supply dosing-head data. It then builds one flagged sub-report per head
 * field and reads each flag from the protocol configuration. Value helpers turn missing data into
 * the inherited ValueNotDefined text and add translated units to numbers. The localization service
 * and the title key given to the constructor stay fixed for the adapter's lifetime.
 */
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
    /// <summary>
    /// Adds dosing-specific report content to the weighing adapter; all result access goes through
    /// the inherited Result property, cast to the dosing interfaces where needed.
    /// </summary>
    public class DosingResultReportDataAdapter : WeighingResultReportDataAdapter
    {
        /// <summary>
        /// Supplies the unit texts for duration, molar mass, purity and density, while head-field
        /// labels are passed on as braced keys.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Both localization and the title key are checked with ThrowIfNull, so construction fails
        /// fast instead of a report failing later; result and method go to the base without a
        /// check.
        /// </summary>
        public DosingResultReportDataAdapter(IWeighingResult result, IWeighingMethod method, string dosingHeadReportPartTitleKey, ILocalization localization)
            : base(result, method)
        {
            _localization = localization.ThrowIfNull("localization");
            // The key is only stored and exposed through DosingHeadReportPartTitleKey; nothing in
            // this class reads it back.
            DosingHeadReportPartTitleKey = dosingHeadReportPartTitleKey.ThrowIfNull("dosingHeadReportPartTitleKey");
        }

        /// <summary>
        /// Returns the shared EmptyReport when the result does not implement
        /// IDosingHeadResultProvider, so weighing results without a dosing head yield no head
        /// section at all.
        /// </summary>
        public IReport GetDosingHeadReportPart(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> configuration)
        {
            var resultProvider = Result as IDosingHeadResultProvider;
            if (resultProvider == null)
            {
                return EmptyReport;
            }

            // The configuration is first used here, after the provider check, so it must be
            // non-null whenever the result does carry dosing-head data.
            Func<MethodProtocolPartItem, bool> partIsActive = (
                (part) => configuration.IsPartActive(part));

            // Twelve sub-reports are built in a fixed print order: substance, lot id, three
            // label/value pairs, expiry date, filling date, molar mass, purity, density, head type
            // and head id. Each one gets a flag that is true when either the first-step or the
            // second-step item for that field is active. Every value is read and formatted even
            // when its flag is false, so DosingHeadResult must be non-null.
            var report = new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report
            {
                ReportParts = new[]
                {
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoSubstance)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoSubstance))
                    {
                        // Fixed fields pass a braced localization key as the label. The three
                        // label/value pairs instead take both label and value straight from the
                        // dosing-head data (Id1Name/Id1Value and so on).
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1, 
                                           "{StripPrintoutWeighingItemDosingHeadInfoSubstance}",
                                           resultProvider.DosingHeadResult.SubstanceName)
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoLotId)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoLotId))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoLotId}",
                                           resultProvider.DosingHeadResult.LotId)
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoLabelAndValue1)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue1))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           resultProvider.DosingHeadResult.Id1Name,
                                           resultProvider.DosingHeadResult.Id1Value)
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoLabelAndValue2)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue2))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           resultProvider.DosingHeadResult.Id2Name,
                                           resultProvider.DosingHeadResult.Id2Value)
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoLabelAndValue3)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoLabelAndValue3))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           resultProvider.DosingHeadResult.Id3Name,
                                           resultProvider.DosingHeadResult.Id3Value)
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoExpiryDate)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoExpiryDate))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoExpiryDate}",
                                           GetFormattedDateTime(resultProvider.DosingHeadResult.ExpiryDate))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoFillingDate)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoFillingDate))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoFillingDate}",
                                           GetFormattedDateTime(resultProvider.DosingHeadResult.HeadFillingDate))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoMolarMass)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoMolarMass))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoMolarMass}",
                                           GetFormattedMolarMass(resultProvider.DosingHeadResult.MolarMass))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoPurity)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoPurity))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoPurity}",
                                           GetFormattedPurity(resultProvider.DosingHeadResult.Purity))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoDensityOfLiquid)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoDensityOfLiquid))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoDensityOfLiquid}",
                                           GetFormattedDensity(resultProvider.DosingHeadResult.Density))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoHeadType)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoHeadType))
                    {
                        ReportParts = new []
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoHeadType}",
                                           GetFormattedHeadType(resultProvider.DosingHeadResult.HeadType))
                        }
                    },
                    new PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(partIsActive(MethodProtocolPartItem.DosingHeadInfoHeadId)
                               || partIsActive(MethodProtocolPartItem.SecondStepDosingHeadInfoHeadId))
                    {
                        ReportParts = new[]
                        {
                            new ReportLine(Outline.Body1,
                                           "{StripPrintoutWeighingItemDosingHeadInfoHeadId}",
                                           GetFormattedHeadId(resultProvider.DosingHeadResult.HeadId))
                        }
                    }
                }
            };

            // The outer report has no flag of its own; whether a line prints depends only on the
            // flags of its sub-report.
            return report;
        }

        /// <summary>
        /// Set once in the constructor; the private setter keeps it read-only to callers.
        /// </summary>
        public string DosingHeadReportPartTitleKey { get; private set; }

        /// <summary>
        /// Returns ValueNotDefined when the result does not implement IDosingWeighingResult.
        /// Otherwise the number is formatted by NumberHelper and followed by a space and the
        /// translated seconds unit, for example a duration of 12.5 becomes "12.5" plus that unit
        /// text.
        /// </summary>
        public string DosingDurationInS
        {
            get
            {
                var result = Result as IDosingWeighingResult;
                if (result == null)
                {
                    return ValueNotDefined;
                }

                var dosingDurationInS = StringHelper.Format("{0} {1}", NumberHelper.ToString(result.DosingDurationInS), _localization.Translate("{StripPrintoutTaskItemUnitSecond}"));
                return dosingDurationInS;
            }
        }

        /// <summary>
        /// Shared by the expiry and filling dates; a missing date prints ValueNotDefined rather
        /// than an empty line.
        /// </summary>
        private static string GetFormattedDateTime(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return ValueNotDefined;
            }

            // ToDateTimeString applies the date-time formatting of the system time helpers, so
            // both dates print the same way.
            return dateTime.Value.ToDateTimeString();
        }

        /// <summary>
        /// A missing value gives ValueNotDefined. A present value is written unchanged by
        /// StringHelper.Format, without rounding, and followed by the translated gram-per-mole
        /// unit, so 180.16 becomes "180.16" plus that unit.
        /// </summary>
        private string GetFormattedMolarMass(decimal? molarMass)
        {
            if (!molarMass.HasValue)
            {
                return ValueNotDefined;
            }

            return StringHelper.Format("{0} {1}", molarMass.Value, _localization.Translate("{StripPrintoutTaskUnitGramPerMol}"));
        }

        /// <summary>
        /// Works the same way as molar mass but with the translated percent unit; the decimal is
        /// printed as stored, so 99.5 stays "99.5" and no scaling from a fraction takes place.
        /// </summary>
        private string GetFormattedPurity(decimal? purity)
        {
            if (!purity.HasValue)
            {
                return ValueNotDefined;
            }

            return StringHelper.Format("{0} {1}", purity.Value, _localization.Translate("{StripPrintoutTaskUnitPercent}"));
        }

        /// <summary>
        /// Works the same way as molar mass, with the translated gram-per-millilitre unit after the
        /// value.
        /// </summary>
        private string GetFormattedDensity(decimal? density)
        {
            if (!density.HasValue)
            {
                return ValueNotDefined;
            }

            return StringHelper.Format("{0} {1}", density.Value, _localization.Translate("{StripPrintoutTaskUnitGramPerMilliliter}"));
        }

        /// <summary>
        /// Both null and the empty string count as missing, so a blank head type never prints as an
        /// empty value.
        /// </summary>
        private static string GetFormattedHeadType(string headType)
        {
            if (String.IsNullOrEmpty(headType))
            {
                return ValueNotDefined;
            }

            return headType;
        }

        /// <summary>
        /// Only null is treated as missing. Any non-null array, an empty one included, goes to
        /// DosingHeadProductionData.CreateHeadIdFromUid, which turns the raw UID bytes into the
        /// printed head id.
        /// </summary>
        private static string GetFormattedHeadId(byte[] headId)
        {
            if (headId == null)
            {
                return ValueNotDefined;
            }

            return DosingHeadProductionData.CreateHeadIdFromUid(headId);
        }
    }
}
