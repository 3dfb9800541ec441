/*
 * Builds the view models for the method protocol configuration screen: an ordered list of protocol
 * sections, and for each section an ordered list of check boxes, group titles and the protocol
 * title text box. The constructor fills fixed ordering lists once, and these lists set the display
 * order for both the sections and the entries within each section.
 * CreateOrderedProtocolSectionEntries picks one of three part enum types (part, task, item) by the
 * configuration's generic interface and gathers the section's available elements. It then lets the
 * shared helper build the entries and links the commit check box to the text box.
 * ChangeConfiguration writes the edited check box states and title back through the same helper.
 * The Adjustment part is stored inverted, and the same mapping is applied in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Will be used by <see cref="ProtocolConfigurationViewModel{TProtocolParts}" /> to configure
    /// the contained <see cref="ProtocolSectionViewModel{TProtocolSection}" />s
    /// </summary>
    public class MethodProtocolConfigurationViewModelAdapter : IProtocolConfigurationViewModelAdapter<MethodProtocolSection>
    {
        /// <summary>
        /// Used only to test which method interfaces are implemented, which decides whether the
        /// statistics and solution group titles are offered.
        /// </summary>
        [NotNull]
        private readonly IWeighingMethod _method;
        /// <summary>
        /// When true, the AlibiChecksum and IsAlibiMemory check boxes of MethodProtocolPart
        /// sections become read-only, even when the section itself is enabled.
        /// </summary>
        private readonly bool _isAlibiMemoryEnabled;
        /// <summary>
        /// Display order of the sections. CreateOrderedProtocolSections sorts incoming
        /// configurations by their position in this list.
        /// </summary>
        [NotNull]
        private List<MethodProtocolSection> _orderedConfigurationViewElements;
        /// <summary>
        /// Display order template for sections using MethodProtocolPart, with group titles and the
        /// title text box placed among the check boxes. It is handed to the helper together with
        /// the section's available elements.
        /// </summary>
        [NotNull]
        private List<ProtocolSectionViewElement<MethodProtocolPart>> _orderedSectionViewElements;
        /// <summary>
        /// Display order template for sections using MethodProtocolPartItem, including the solution
        /// and quality state group titles.
        /// </summary>
        [NotNull]
        private List<ProtocolSectionViewElement<MethodProtocolPartItem>> _orderedSectionViewElementsItem;
        /// <summary>
        /// Display order template for sections using MethodProtocolPartTask, including the
        /// statistics group title.
        /// </summary>
        [NotNull]
        private List<ProtocolSectionViewElement<MethodProtocolPartTask>> _orderedSectionViewElementsTask;
        /// <summary>
        /// Shared helper that creates check box elements, builds the entry view models and writes
        /// states back. It wraps the GUI worker passed to the constructor.
        /// </summary>
        [NotNull]
        private readonly ProtocolConfigurationViewModelAdapterHelper _adapterHelper;

        /// <summary>
        /// Localization key for the label shown next to the protocol title text box. It is
        /// translated each time title parameters are built.
        /// </summary>
        private const string MethodProtocolTitleLabelKey = "{MethodSettingsProtocolHeaderTextLabel}";

        /// <summary>
        /// Keys for group title elements. The same key strings appear both in
        /// GetTitleAndTextElements and in the ordering lists built by CreateOrderedViewElements.
        /// </summary>
        private const string SettingsGroupTitleHeaderKey = "{MethodSettingsProtocolHeader}";
        private const string SettingsGroupTitleFooterKey = "{MethodSettingsProtocolFooter}";
        private const string SettingsGroupTitleLayoutKey = "{MethodSettingsProtocolLayout}";
        private const string SettingsGroupTitleSolutionKey = "{MethodSettingsProtocolSolution}";
        private const string SettingsGroupTitleQualityStateKey = "{MethodSettingsProtocolQualityState}";
        private const string SettingsGroupTitleStatisticsKey = "{MethodSettingsProtocolStatistics}";

        /// <summary>
        /// Upper limit for the protocol title length, passed to both the business and the GUI text
        /// length validation.
        /// </summary>
        private const int ProtocolTitleMaxLength = 24;

        /// <summary>
        /// The helper must be assigned before CreateOrderedViewElements runs, because that method
        /// calls _adapterHelper.CreateCheckBoxElement to build the ordering lists.
        /// </summary>
        public MethodProtocolConfigurationViewModelAdapter([NotNull] IWorker guiWorker, [NotNull] IWeighingMethod method, bool isAlibiMemoryEnabled)
        {
            _method = method;
            _isAlibiMemoryEnabled = isAlibiMemoryEnabled;
            _adapterHelper = new ProtocolConfigurationViewModelAdapterHelper(guiWorker);
            CreateOrderedViewElements();
        }

        /// <inheritdoc />
        public IEnumerable<ProtocolSectionViewModel<MethodProtocolSection>> CreateOrderedProtocolSections(
            IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations,
            Action<MethodProtocolSection> showSection)
        {
            // LINQ OrderBy is a stable sort, so configurations that get the same index keep their
            // input order. ToList evaluates the translations and view model creation once, here,
            // rather than each time the result is enumerated.
            return
                configurations.OrderBy(
                    config => _orderedConfigurationViewElements.IndexOf(orderedElement => orderedElement.Equals(config.Section)))
                    .Select(configuration =>
                            {
                                // The visible section name comes from translating the section enum
                                // value, not from the configuration.
                                var sectionName = MethodsValueTranslator.Translate(configuration.Section);
                                return new ProtocolSectionViewModel<MethodProtocolSection>(configuration.Section, sectionName, showSection);
                            })
                    .ToList();
        }

        /// <inheritdoc />
        public IEnumerable<ProtocolSectionEntryViewModel> CreateOrderedProtocolSectionEntries(
            IProtocolSectionConfiguration<MethodProtocolSection> configuration,
            bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            // Materializing first means SetDependenciesAndAdaptVisibility changes the same entry
            // instances that are returned to the caller.
            var entries = CreateProtocolParts(configuration, isEnabled, isLocked, onProtocolPartChanged).ToList();
            // Links the IsActiveCommit check box to the section's text box, when both are present.
            SetDependenciesAndAdaptVisibility(entries);

            return entries;
        }

        /// <inheritdoc />
        public void ChangeConfiguration([NotNull] IProtocolSectionConfiguration<MethodProtocolSection> configuration,
            [NotNull][ItemNotNull] IEnumerable<ProtocolSectionEntryViewModel> protocolSectionEntries)
        {
            // Materialized once so that each branch hands a list to the helper, not the caller's
            // enumerable.
            var protocolSectionViewModels = protocolSectionEntries.ToList();

            // Dispatches on the part enum type of the configuration. A configuration that matches
            // none of the three cases is left unchanged and raises no error.
            switch (configuration)
            {
                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configPart:
                    // The GUI state is mapped back through GetMappedIsActive. Because the mapping
                    // only negates Adjustment, applying it twice restores the original value.
                    // Example: a stored Adjustment value of true shows an unchecked box, and
                    // checking it stores false.
                    _adapterHelper.SetActiveProtocolPartsAndTitle(configPart, protocolSectionViewModels,
                        part => GetMappedIsActive(part.IsActive, (MethodProtocolPart)part.ProtocolPartEnumValue));
                    break;
                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configTask:
                    _adapterHelper.SetActiveProtocolPartsAndTitle(configTask, protocolSectionViewModels,
                        part => GetMappedIsActive(part.IsActive, (MethodProtocolPartTask)part.ProtocolPartEnumValue));
                    break;
                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> configItem:
                    _adapterHelper.SetActiveProtocolPartsAndTitle(configItem, protocolSectionViewModels,
                        part => GetMappedIsActive(part.IsActive, (MethodProtocolPartItem)part.ProtocolPartEnumValue));
                    break;
            }
        }

        /// <summary>
        /// Builds the entries for one section by matching the configuration against the three part
        /// enum types. Each branch gathers the available elements, then passes the fixed ordering
        /// list and per-part delegates for the text, active state and editability.
        /// </summary>
        [NotNull]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private IEnumerable<ProtocolSectionEntryViewModel> CreateProtocolParts(
            [NotNull] IProtocolSectionConfiguration<MethodProtocolSection> currentConfig,
            bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            switch (currentConfig)
            {
                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration:
                    var availableElementsPart = GetAvailableElements(configuration);

                    // Editable only when the section is enabled. When alibi memory is on, the two
                    // alibi parts are also excluded. Example: isEnabled true,
                    // _isAlibiMemoryEnabled true, part AlibiChecksum gives false, and part Date
                    // gives true.
                    Func<MethodProtocolPart, bool> checkIsEditable = part => isEnabled && (!_isAlibiMemoryEnabled || (
                        part != MethodProtocolPart.AlibiChecksum && part != MethodProtocolPart.IsAlibiMemory));
                    // Only MethodProtocolPart sections get title parameters. The task and item
                    // branches pass null instead.
                    var titleParameters = GetTitleParameters(isEnabled, configuration);
                    // The active state passes through GetMappedIsActive, so Adjustment is
                    // displayed inverted relative to IsPartActive.
                    return _adapterHelper.CreateProtocolParts(availableElementsPart, _orderedSectionViewElements,
                        part => MethodsValueTranslator.TranslateProtocolPartEnum(part),
                        part => GetMappedIsActive(configuration.IsPartActive(part), part),
                        part => checkIsEditable(part), isLocked, titleParameters,
                        part => onProtocolPartChanged(part));
                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configurationTask:
                    var availableElementsTask = GetAvailableElements(configurationTask);
                    // Task parts have no alibi restriction: every entry is editable exactly when
                    // the section is enabled.
                    return _adapterHelper.CreateProtocolParts(availableElementsTask, _orderedSectionViewElementsTask,
                        part => MethodsValueTranslator.TranslateProtocolPartEnum(part),
                        part => GetMappedIsActive(configurationTask.IsPartActive(part), part),
                        part => isEnabled, isLocked, null,
                        part => onProtocolPartChanged(part));

                case IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem> configurationItem:
                    var availableElementsItem = GetAvailableElements(configurationItem);
                    // Item parts follow the same rules as task parts: editable when enabled, with
                    // no title parameters.
                    return _adapterHelper.CreateProtocolParts(availableElementsItem, _orderedSectionViewElementsItem,
                        part => MethodsValueTranslator.TranslateProtocolPartEnum(part),
                        part => GetMappedIsActive(configurationItem.IsPartActive(part), part),
                        part => isEnabled, isLocked, null,
                        part => onProtocolPartChanged(part));

                default:
                    // Reached for a configuration whose part type is none of the three enum types
                    // handled above.
                    throw new InvalidOperationException($"Unexpected configuration: {currentConfig}");
            }
        }

        /// <summary>
        /// Collects the label, current value, enabled state and validators for the protocol title
        /// text box.
        /// </summary>
        [NotNull]
        private static CreateProtocolPartsTitleParameters GetTitleParameters(bool isEnabled,
            [NotNull] IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart> configuration)
        {
            // A configuration without the title interface gives a null title value, rather than an
            // error.
            var protocolSectionConfigurationWithTitle = configuration as IProtocolSectionConfigurationWithTitle<MethodProtocolSection, MethodProtocolPart>;
            var title = protocolSectionConfigurationWithTitle?.ProtocolTitle;

            // The title box is enabled together with the section. Both validators use the
            // 24-character limit.
            var result = new CreateProtocolPartsTitleParameters
            {
                IsProtocolTitleEnabled = isEnabled,
                ProtocolTitleLabelText = BlUtilities.Localization.Translate(MethodProtocolTitleLabelKey),
                ProtocolTitleValueText = title,
                ValidateTitle = newValue => string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(newValue, ProtocolTitleMaxLength)),
                ValidateTitleForGui = (newValue, intermediate) => GuiValidationHelper.ValidateTextLength(newValue, ProtocolTitleMaxLength, intermediate),
            };
            return result;
        }

        /// <summary>
        /// Returns one check box element per available part, followed by the section's title and
        /// text elements. The order here is not the display order, which the helper gets from the
        /// ordering list.
        /// </summary>
        private List<ProtocolSectionViewElement<T>> GetAvailableElements<T>(IProtocolSectionConfiguration<MethodProtocolSection, T> configuration)
            where T : struct
        {
            var titleAndTextElements = GetTitleAndTextElements(configuration);
            var availableElements = configuration.AvailableParts.Select(part => _adapterHelper.CreateCheckBoxElement(part)).ToList();
            availableElements.AddRange(titleAndTextElements);
            return availableElements;
        }

        /// <summary>
        /// Chooses the extra non-check-box elements that a section offers, based on the section and
        /// on which interfaces _method implements.
        /// </summary>
        [NotNull]
        private List<ProtocolSectionViewElement<T>> GetTitleAndTextElements<T>(IProtocolSectionConfiguration<MethodProtocolSection, T> configuration)
            where T : struct
        {
            var list = new List<ProtocolSectionViewElement<T>>();
            // Only the Header section gets the protocol title text box and the header, footer and
            // layout group titles.
            if (configuration.Section == MethodProtocolSection.Header)
            {
                list.Add(ProtocolSectionViewElement<T>.CreateProtocolTitleTextBox());
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey));
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey));
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey));
            }

            // The statistics group title appears only when the method provides task statistics
            // configuration and the section is Statistics.
            if (_method is ITaskStatisticsConfigurationProvider && configuration.Section == MethodProtocolSection.Statistics)
            {
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleStatisticsKey));
            }

            // The solution group title appears only for a solution method's Solution section.
            if (_method is ISolutionMethod && configuration.Section == MethodProtocolSection.Solution)
            {
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleSolutionKey));
            }

            // The quality state group title is added for Result and Solution sections whatever the
            // method type. A solution method's Solution section therefore gets both the solution
            // and the quality state titles.
            if (configuration.Section == MethodProtocolSection.Result || configuration.Section == MethodProtocolSection.Solution)
            {
                list.Add(ProtocolSectionViewElement<T>.CreateSettingsGroupTitle(SettingsGroupTitleQualityStateKey));
            }

            return list;
        }

        /// <summary>
        /// Maps between the stored active flag and the check box state. The generic value is
        /// converted to a nullable MethodProtocolPart, which is null for task and item enums, so
        /// only MethodProtocolPart.Adjustment is ever inverted.
        /// </summary>
        private static bool GetMappedIsActive<T>(bool isActive, T methodProtocolPart)

        {
            // Example: Adjustment with isActive true returns false. Any other part, or a value of
            // another enum type, returns isActive unchanged.
            if (methodProtocolPart as MethodProtocolPart? == MethodProtocolPart.Adjustment)
            {
                isActive = !isActive;
            }
            return isActive;
        }

        /// <summary>
        /// Ties the visibility of the section's text box to the IsActiveCommit check box. If either
        /// entry is missing, nothing is changed.
        /// </summary>
        private static void SetDependenciesAndAdaptVisibility([NotNull] [ItemNotNull] List<ProtocolSectionEntryViewModel> entries)
        {
            // SingleOrDefault returns null when no entry matches and throws if more than one does.
            // The match requires a protocol part entry whose enum value equals IsActiveCommit.
            var activeCheckBox = entries.SingleOrDefault(entry => entry.IsProtocolPart && entry.ProtocolPartEnumValue.Equals(MethodProtocolPart.IsActiveCommit));
            if (activeCheckBox == null)
            {
                return;
            }

            // Takes the only text box entry in the list, whatever its purpose. A section with two
            // text box entries would make SingleOrDefault throw.
            var commitRemark = entries.SingleOrDefault(entry => entry.IsTextBox);
            if (commitRemark == null)
            {
                return;
            }

            // Records the text box as dependent on the check box, and starts it visible only when
            // the check box is currently active.
            activeCheckBox.DependentEntries.Add(commitRemark.Id);
            commitRemark.IsVisible = activeCheckBox.IsActive;
        }

        /// <summary>
        /// Fills the four ordering lists. Entries are grouped under the group title that precedes
        /// them, and the group title keys match those used by GetTitleAndTextElements.
        /// </summary>
        private void CreateOrderedViewElements()
        {
            // Sections are shown from Header to Footer in this order. It uses the enum values
            // themselves, so adding a section value without listing it here leaves its position to
            // IndexOf.
            _orderedConfigurationViewElements = new List<MethodProtocolSection>
            {
                MethodProtocolSection.Header,
                MethodProtocolSection.Calibration,
                MethodProtocolSection.Result,
                MethodProtocolSection.Statistics,
                MethodProtocolSection.TracingTool,
                MethodProtocolSection.TracingCalibration,
                MethodProtocolSection.LinearityCheck,
                MethodProtocolSection.Solution,
                MethodProtocolSection.Settings,
                MethodProtocolSection.SampleRecords,
                MethodProtocolSection.Footer
            };

            // Header group entries come first. The protocol title text box follows IsActiveCommit,
            // keeping the commit check box and the text box it controls next to each other.
            _orderedSectionViewElements = new List<ProtocolSectionViewElement<MethodProtocolPart>>
            {
                ProtocolSectionViewElement<MethodProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsActiveCommit),
                ProtocolSectionViewElement<MethodProtocolPart>.CreateProtocolTitleTextBox(),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.SettingsQuery),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.MethodQuery),

                ProtocolSectionViewElement<MethodProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.SignatureLine),

                ProtocolSectionViewElement<MethodProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Adjustment),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.PageBreakAfterSection),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.SpeedLimitCheck),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsAlibiMemory),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.AlibiChecksum),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Temperature),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Date),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Time),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.FillingLevel),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.CommitRemark),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Performer),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.Timestamp),

                ProtocolSectionViewElement<MethodProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleQualityStateKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsUncertaintyShown),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsExpandedUncertaintyShown),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.UncertaintyFactor),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsOithValuesShown),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.UncertaintyFactorWithPlusMinus),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.IsFValueAndConfidenceProbabilityShown),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.ConfidenceProbability),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticNumberOfMeasurements),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticMeanValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticStandardDeviation),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticVariationCoefficient),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticMinimalValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticMaximalValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.StatisticRange),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.SampleId),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.DatePartDot),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.DatePartSlash),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.PrintAsNewBlock),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.SpeedCheck),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPart.BalanceData)
            };

            // Task entries start with the method and calibration parts. The statistics group title
            // comes before the statistic parts, and the solution and remaining parts follow it.
            _orderedSectionViewElementsTask = new List<ProtocolSectionViewElement<MethodProtocolPartTask>>
            {
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.MethodSettings),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.MethodClassSpecificSettings),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.BalanceCalibrationRequirements),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.SampleRecords),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.CalibrationRequirements),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.CalibrationProtocol),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.CalibrationCurve),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.CalibrationExternalSolution),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.CalibrationCutoffs),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCheckProtocol),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCheckResults),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCalibrationRequirements),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCalibrationProtocol),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCalibrationCurve),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TracingCalibrationExternalSolution),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.LinearityProtocol),

                ProtocolSectionViewElement<MethodProtocolPartTask>.CreateSettingsGroupTitle(SettingsGroupTitleStatisticsKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.PartialStatistic),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.TotalStatistic),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticMedianValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticNumberOfOutliers),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticTotalMassResr),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticSolutionMean),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticSolutionVariationCoefficient),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticSolutionMinimalValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.StatisticSolutionMaximalValue),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.Solution),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.ChangedSolution),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.EnvironmentalCondition),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.DeterminabilityLimits),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.ResultQualityState),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.FooterRemark),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartTask.LinearityCurve)
            };

            // Item entries list the result and individual weighing parts first, then the solution
            // group and then the quality state group. The quality state group also holds the
            // annotation and audit trail parts.
            _orderedSectionViewElementsItem = new List<ProtocolSectionViewElement<MethodProtocolPartItem>>
            {
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.SampleStatistical),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.Identification),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.Result),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.LimitCheckResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.StandardResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.RecoveryResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.FtirResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.UncertainyResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.UncertainyValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualTor),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.TechnicalResult),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualFtirSpectrum),

                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualWeighedMass),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualSampleMass),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualBlkCorrection),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.BuoyancyCorrection),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualReadingInformation),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualWeighing),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualTareMass),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualTareDifference),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.IndividualTareReading),

                ProtocolSectionViewElement<MethodProtocolPartItem>.CreateSettingsGroupTitle(SettingsGroupTitleSolutionKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.FixedFillVolume),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.SolutionBasedFillVolume),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.ValveFillVolume),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.SyringeBasedFillVolume),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.FillRate),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.FillMassDrift),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.DeterminedVolume),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.DeterminedMass),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.SolutionSyringeBlankValue),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.StocksolutionData),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.TitreHolderMass),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.TitreHolderReading),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.RemoveBeakerAndReplaceDosingTool),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.RelativeTitre),

                ProtocolSectionViewElement<MethodProtocolPartItem>.CreateSettingsGroupTitle(SettingsGroupTitleQualityStateKey),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.QualityState),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.QualityStateLegend),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.QualityStateDetails),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.QualityStateRemarks),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.WeighingQualityState),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.ReadingQualityState),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AbsoluteTitre),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.Syringe),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.NeedleWidth),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.Email),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.PreviousResultsDrift),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.SolutionSyringeUsageStatus),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationExplanation),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationFlag),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationExplanationLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationFlagLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationPublic),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationPublicLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationAll),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationDate),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationUser),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationDateLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationUserLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AnnotationAllLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailExplanation),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailMessage),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailDate),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailExplanationLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailMessageLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailDateLegacy),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailExplanationAll),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailMessageAll),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailDateAll),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailMessageShortcut),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailUser),
                _adapterHelper.CreateCheckBoxElement(MethodProtocolPartItem.AuditTrailUserLegacy)
            };
        }
    }
}
