/*
 * Builds the report layout for SQC batch statistics as five section configurations in a fixed
 * order: header/footer with a translated title, then balance, quality, task and item. For every
 * section the same list serves as both the possible parts and the active parts, so each listed
 * part is allowed and also switched on. Each read of ProtocolSectionConfigurations creates new
 * part lists and new configuration objects. The only state kept between reads is the localization
 * service given to the constructor. The header/footer section is the only one that uses that
 * service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report
{
    public class SqcBatchStatisticsReportConfiguration
    {
        private readonly ILocalization _localization;

        public SqcBatchStatisticsReportConfiguration(ILocalization localization)
        {
            // The localization is kept because the header/footer section translates its title
            // again on every read of ProtocolSectionConfigurations.
            _localization = ParameterHelper.ThrowIfNull(localization, "localization");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
            "Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "This is by design.")]
        public IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> ProtocolSectionConfigurations
        {
            get
            {
                // The order of this initializer is the order of sections in the result. Only the
                // header/footer entry is built by the instance helper, because it needs
                // _localization for its title.
                List<IProtocolSectionConfiguration<MethodProtocolSection>> result =
                    new List<IProtocolSectionConfiguration<MethodProtocolSection>>
                    {
                        CreateProtocolSectionConfigurationWithTitle(ActiveHeaderFooterParts),
                        CreateProtocolSectionConfiguration(MethodProtocolSection.Balance, ActiveBalanceParts),
                        CreateProtocolSectionConfiguration(MethodProtocolSection.Quality, ActiveQualityParts),
                        CreateProtocolSectionConfiguration(MethodProtocolSection.Task, ActiveTaskParts),
                        CreateProtocolSectionConfiguration(MethodProtocolSection.Item, ActiveItemParts)
                    };
                return result;
            }
        }

        /// <summary>
        /// Each get returns a new list, so changes a caller makes to one configuration's parts do
        /// not carry over to the next read.
        /// </summary>
        private static IList<MethodProtocolPart> ActiveHeaderFooterParts
        {
            get
            {
                return new List<MethodProtocolPart>
                {
                    MethodProtocolPart.Header,
                    MethodProtocolPart.Footer,
                    MethodProtocolPart.HeaderDate,
                    MethodProtocolPart.UserId
                };
            }
        }

        private static IList<MethodProtocolPart> ActiveBalanceParts
        {
            get
            {
                return new List<MethodProtocolPart>
                {
                    MethodProtocolPart.BalanceId,
                    MethodProtocolPart.BalanceSerialNumber,
                    MethodProtocolPart.BalanceType,
                    MethodProtocolPart.SoftwareVersion
                };
            }
        }

        /// <summary>
        /// Tolerance profile, adjustment date, routine test data and the task states for GWP
        /// approval, leveling and minimum weight, all shown in the Quality section.
        /// </summary>
        private static IList<MethodProtocolPart> ActiveQualityParts
        {
            get
            {
                return new List<MethodProtocolPart>
                {
                    MethodProtocolPart.ToleranceProfile,
                    MethodProtocolPart.AdjustmentDateAndTime,
                    MethodProtocolPart.RoutineTestName,
                    MethodProtocolPart.RoutineTestLastExecutionDate,
                    MethodProtocolPart.RoutineTestResult,
                    MethodProtocolPart.TaskGwpApprovedState,
                    MethodProtocolPart.TaskLevelingState,
                    MethodProtocolPart.TaskMinWeighState
                };
            }
        }

        /// <summary>
        /// Statistics over the items in a batch: count, minimum, maximum, range, average and
        /// standard deviations. It ends with five counts, one for each tolerance band, from above
        /// the second upper tolerance down to below the second lower tolerance.
        /// </summary>
        private static IList<MethodProtocolPartTask> ActiveTaskParts
        {
            get
            {
                return new List<MethodProtocolPartTask>
                {
                    MethodProtocolPartTask.MethodName,
                    MethodProtocolPartTask.MethodComment,
                    MethodProtocolPartTask.TaskIdentifiers,
                    MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                    MethodProtocolPartTask.Minimum,                    
                    MethodProtocolPartTask.Maximum,
                    MethodProtocolPartTask.Range,
                    MethodProtocolPartTask.Average,                    
                    MethodProtocolPartTask.StandardDeviation,
                    MethodProtocolPartTask.RelativeStandardDeviation,
                    MethodProtocolPartTask.TimeSpan,
                    MethodProtocolPartTask.ToleranceChart,
                    MethodProtocolPartTask.CountAboveSecondUpperTolerance,
                    MethodProtocolPartTask.CountBetweenUpperToleranceAndSecondUpperTolerance,
                    MethodProtocolPartTask.CountBetweenLowerToleranceAndUpperTolerance,
                    MethodProtocolPartTask.CountBetweenSecondLowerToleranceAndLowerTolerance,
                    MethodProtocolPartTask.CountBelowSecondLowerTolerance
                };
            }
        }

        private static IList<MethodProtocolPartItem> ActiveItemParts
        {
            get
            {
                return new List<MethodProtocolPartItem>
                {
                    MethodProtocolPartItem.LiquidDensity,
                    MethodProtocolPartItem.UsePackagingTare,
                    MethodProtocolPartItem.PackagingTare,

                    MethodProtocolPartItem.UseAverageAsNominal,
                    MethodProtocolPartItem.NominalAndTolerances,

                    // use no setpoint and reference stack size:
                    MethodProtocolPartItem.PlausibilityReferencesAndTolerances,

                    MethodProtocolPartItem.PlausibilityLimits,

                    MethodProtocolPartItem.ToleranceState
                };
            }
        }

        /// <summary>
        /// Generic over the part enum so that one helper serves the Balance, Quality, Task and Item
        /// sections. Despite its name, headerFooterParts holds the parts of whichever section is
        /// passed in.
        /// </summary>
        private static IProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>
            CreateProtocolSectionConfiguration<TProtocolPart>(MethodProtocolSection section,
                IList<TProtocolPart> headerFooterParts)
        {
            // ReadOnlyCollection wraps the list rather than copying it. Passing that same list to
            // SetActiveParts therefore makes the possible and the active parts share one
            // underlying list.
            ReadOnlyCollection<TProtocolPart> possibleParts = new ReadOnlyCollection<TProtocolPart>(headerFooterParts);
            ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart> protocolSectionConfiguration =
                new ProtocolSectionConfiguration<MethodProtocolSection, TProtocolPart>(section, possibleParts);
            protocolSectionConfiguration.SetActiveParts(headerFooterParts);
            return protocolSectionConfiguration;
        }

        /// <summary>
        /// Always builds the HeaderFooter section. It is an instance method because it reads
        /// _localization.
        /// </summary>
        private
            IProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart>
                CreateProtocolSectionConfigurationWithTitle(
                    IList<MethodProtocolPart> headerFooterParts)
        {
            // Both the translated title and its untranslated resource key are passed to the
            // configuration, together with the localization service.
            string reportTitle = _localization.Translate("{StripPrintoutSqcBatchStatisticsReportTitle}");
            ReadOnlyCollection<MethodProtocolPart> possibleParts = new ReadOnlyCollection<MethodProtocolPart>(headerFooterParts);
            ProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart>
                protocolSectionConfigurationWithTitle =
                    new ProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart>(_localization,
                        MethodProtocolSection.HeaderFooter,
                        possibleParts, reportTitle, "{StripPrintoutSqcBatchStatisticsReportTitle}");
            protocolSectionConfigurationWithTitle.SetActiveParts(headerFooterParts);
            return protocolSectionConfigurationWithTitle;
        }
    }
}
