/*
 * Turns adjustment protocol section configurations into view models for a protocol configuration
 * screen and writes user choices back. The constructor fixes two things before any public method
 * runs: a display order for the sections, and for each section an ordered list of view elements
 * made of group titles, part checkboxes and the title text box. CreateOrderedProtocolSections
 * sorts incoming configurations by that section order and pairs each with a translated name.
 * CreateOrderedProtocolSectionEntries builds elements from a configuration's available parts plus
 * title and text elements, and hands them with the section's fixed list to the shared helper. It
 * then links the title checkbox to the title text box, and ChangeConfiguration passes edited
 * entries back through the same helper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentProtocolConfigurationViewModelAdapter : IProtocolConfigurationViewModelAdapter<AdjustmentProtocolSection>
    {
        /// <summary>
        /// Upper bound on the protocol title's length, shared by the business validator and the GUI
        /// validator in GetTitleParameters so both reject the same input.
        /// </summary>
        private const int MaxProtocolTitleLength = 24;

        /// <summary>
        /// Localization key for the label shown beside the protocol title text box; it is
        /// translated anew on every GetTitleParameters call, not cached.
        /// </summary>
        private const string AdjustmentProtocolTitleLabelKey = "{AdjustmentSettingsProtocolHeaderTextLabel}";

        /// <summary>
        /// Keys for the group-title elements, used both in GetTitleAndTextElements and in the fixed
        /// per-section lists in CreateOrderedViewElements, so a changed key has to stay identical
        /// in both places.
        /// </summary>
        private const string SettingsGroupTitleHeaderKey = "{AdjustmentSettingsProtocolHeader}";
        private const string SettingsGroupTitleFooterKey = "{AdjustmentSettingsProtocolFooter}";
        private const string SettingsGroupTitleLayoutKey = "{AdjustmentSettingsProtocolLayout}";
        private const string SettingsGroupTitleCombinedWeightKey = "{AdjustmentSettingsProtocolCombinedWeight}";

        /// <summary>
        /// Display order of the sections; a section's index in this list is the sort key in
        /// CreateOrderedProtocolSections.
        /// </summary>
        private List<AdjustmentProtocolSection> _orderedConfigurationViewElements;
        /// <summary>
        /// Fixed element order per section, looked up by configuration.Section in
        /// CreateProtocolParts; a section without an entry here makes that lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<AdjustmentProtocolSection, List<ProtocolSectionViewElement<AdjustmentProtocolPart>>> _orderedSectionViewElements;
        private readonly ProtocolConfigurationViewModelAdapterHelper _adapterHelper;

        public AdjustmentProtocolConfigurationViewModelAdapter(IWorker guiWorker)
        {
            _adapterHelper = new ProtocolConfigurationViewModelAdapterHelper(guiWorker);
            // Filled here so both ordering fields are set before any public method reads them.
            CreateOrderedViewElements();
        }

        public IEnumerable<ProtocolSectionViewModel<AdjustmentProtocolSection>> CreateOrderedProtocolSections(IEnumerable<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurations, Action<AdjustmentProtocolSection> showSection)
        {
            // Sorts by each section's position in the fixed order, e.g. configurations for
            // Weighing (index 4) and Strength (index 1) come out Strength first, then Weighing;
            // OrderBy is stable, so equal keys keep their input order.
            return configurations.OrderBy(config => _orderedConfigurationViewElements.IndexOf(orderedElement => orderedElement.Equals(config.Section)))
                                 .Select(configuration =>
                                 {
                                     // The section enum value is translated for display and
                                     // becomes the section's visible name.
                                     var name = ValueTranslator.TranslateEnum(configuration.Section);

                                     return new ProtocolSectionViewModel<AdjustmentProtocolSection>(configuration.Section, name, showSection);
                                 })
                                 .ToList();
        }

        public IEnumerable<ProtocolSectionEntryViewModel> CreateOrderedProtocolSectionEntries(IProtocolSectionConfiguration<AdjustmentProtocolSection> configuration, bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            // Materialized because the next step looks entries up by predicate and changes their
            // dependencies and visibility in place.
            var entries = CreateProtocolParts(configuration, isEnabled, isLocked, onProtocolPartChanged).ToList();

            // Must run after all entries exist, since it links the title checkbox entry to the
            // text box entry by Id.
            SetDependenciesAndAdaptVisibility(entries);

            return entries;
        }

        public void ChangeConfiguration(IProtocolSectionConfiguration<AdjustmentProtocolSection> configuration, IEnumerable<ProtocolSectionEntryViewModel> protocolSectionEntries)
        {
            // The entries are copied into a list once before being handed to the helper.
            var list = protocolSectionEntries.ToList();
            // The helper receives a predicate that reads each entry's IsActive, so the stored
            // active parts follow the checkbox states the user left on screen.
            _adapterHelper.SetActiveProtocolPartsAndTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>(configuration, list, part => part.IsActive);
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private IEnumerable<ProtocolSectionEntryViewModel> CreateProtocolParts(IProtocolSectionConfiguration<AdjustmentProtocolSection> currentConfig, bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            // Only configurations that also expose their part type are supported; any other
            // configuration falls through to the exception below.
            var configuration = currentConfig as IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>;
            if (configuration != null)
            {
                // Available elements come from the configuration, while the second argument below
                // is the section's fixed display order built in the constructor.
                var elements = GetAvailableElements(configuration);
                var titleParameters = GetTitleParameters(isEnabled, configuration);

                // Every part gets the same enabled flag, isEnabled, while the active state is read
                // per part from the configuration, and the part-changed callback is wrapped so the
                // helper calls the caller's action.
                return _adapterHelper.CreateProtocolParts(
                    elements,
                    _orderedSectionViewElements[configuration.Section],
                    part =>  ValueTranslator.TranslateEnum(part),
                    part => configuration.IsPartActive(part),
                    part => isEnabled,
                    isLocked,
                    titleParameters,
                    part => { onProtocolPartChanged.Invoke(part); });
            }

            // Reached only when the cast above fails; the configuration's ToString value goes into
            // the message.
            throw new InvalidOperationException("Unexpected configuration: " + currentConfig);
        }

        private static CreateProtocolPartsTitleParameters GetTitleParameters(bool isEnabled, IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart> configuration)
        {
            // A title is optional: when the configuration does not implement the with-title
            // interface, titleText stays null and the text box starts without a value.
            var titleConfig = configuration as IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>;
            var titleText = titleConfig?.ProtocolTitle;

            var createProtocolPartsTitleParameters = new CreateProtocolPartsTitleParameters
                                                     {
                                                         IsProtocolTitleEnabled = isEnabled,
                                                         ProtocolTitleLabelText = BlUtilities.Localization.Translate(AdjustmentProtocolTitleLabelKey),
                                                         ProtocolTitleValueText = titleText,
                                                         ValidateTitle = newValue => string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(newValue, MaxProtocolTitleLength)),
                                                         ValidateTitleForGui = (newValue, intermediate) => GuiValidationHelper.ValidateTextLength(newValue, MaxProtocolTitleLength, intermediate)
                                                     };

            return createProtocolPartsTitleParameters;
        }

        private List<ProtocolSectionViewElement<TProtocolPart>> GetAvailableElements<TProtocolPart>(IProtocolSectionConfiguration<AdjustmentProtocolSection, TProtocolPart> configuration)
        where TProtocolPart : struct
        {
            // Built first but appended last, so the resulting list holds one checkbox per
            // available part followed by the title and text elements.
            var elements = GetTitleAndTextElements(configuration);
            // Each available part becomes one checkbox element; parts that the configuration does
            // not list get no element here.
            var availableElements = configuration.AvailableParts.Select(part => _adapterHelper.CreateCheckBoxElement(part)).ToList();
            availableElements.AddRange(elements);
            return availableElements;
        }

        private static List<ProtocolSectionViewElement<TProtocolPart>> GetTitleAndTextElements<TProtocolPart>(IProtocolSectionConfiguration<AdjustmentProtocolSection, TProtocolPart> configuration)
        where TProtocolPart : struct
        {
            var elements = new List<ProtocolSectionViewElement<TProtocolPart>>();

            // The general settings group always gets the title text box and its header, footer and
            // layout group titles, whatever parts are available.
            if (configuration.Section == AdjustmentProtocolSection.GeneralSettingsGroup)
            {
                elements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateProtocolTitleTextBox());
                elements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey));
                elements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey));
                elements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey));
            }

            // True when at least one of the three combined-weight parts is available; it is
            // computed for every section but only the Weighing branch below uses it.
            var createCombinedWeightTitle = configuration.AvailableParts.Any(
                parts => parts.Equals(AdjustmentProtocolPart.GeneralCombinedWeight)
                         || parts.Equals(AdjustmentProtocolPart.StrengthCombinedWeight)
                         || parts.Equals(AdjustmentProtocolPart.WeightingCellCombinedWeight));

            if (configuration.Section == AdjustmentProtocolSection.Weighing)
            {
                // Keeps the combined-weight group title from showing over an empty group when none
                // of those three parts is available.
                if (createCombinedWeightTitle)
                {
                    elements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleCombinedWeightKey));
                }
            }

            return elements;
        }

        private static void SetDependenciesAndAdaptVisibility(List<ProtocolSectionEntryViewModel> entries)
        {
            // SingleOrDefault returns null when no entry is the GeneralTitle part and throws when
            // more than one is; only the general settings group has this part.
            var generalTitleEntry = entries.SingleOrDefault(entry => entry.IsProtocolPart && entry.ProtocolPartEnumValue.Equals(AdjustmentProtocolPart.GeneralTitle));
            if (generalTitleEntry == null)
            {
                // Sections without a title checkbox need no dependency, so nothing is changed.
                return;
            }

            // The protocol title text box is the only text box element created, so at most one
            // entry should match; two would make SingleOrDefault throw.
            var titleTextEntry = entries.SingleOrDefault(entry => entry.IsTextBox);
            if (titleTextEntry == null)
            {
                return;
            }

            // Registering the text box Id as a dependent of the title checkbox, then copying the
            // checkbox's current state to the text box's visibility, makes the text box start
            // visible only when the title part is active.
            generalTitleEntry.DependentEntries.Add(titleTextEntry.Id);
            titleTextEntry.IsVisible = generalTitleEntry.IsActive;
        }

        private void CreateOrderedViewElements()
        {
            // Seven sections in display order; the dictionary below has an entry for each of them.
            _orderedConfigurationViewElements = new List<AdjustmentProtocolSection>
                                                {
                                                    AdjustmentProtocolSection.GeneralSettingsGroup,
                                                    AdjustmentProtocolSection.Strength,
                                                    AdjustmentProtocolSection.OffloadWindow,
                                                    AdjustmentProtocolSection.WeightingCell,
                                                    AdjustmentProtocolSection.Weighing,
                                                    AdjustmentProtocolSection.GeneralData,
                                                    AdjustmentProtocolSection.PinMat
                                                };

            // The title text box sits directly after the GeneralTitle checkbox it depends on, and
            // each group title precedes the checkboxes that belong under it.
            var generalSettingsGroupProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                                   {
                                                       ProtocolSectionViewElement<AdjustmentProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralTitle),
                                                       ProtocolSectionViewElement<AdjustmentProtocolPart>.CreateProtocolTitleTextBox(),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralHeader),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralAdjustmentDate),
                                                       ProtocolSectionViewElement<AdjustmentProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralFooter),
                                                       ProtocolSectionViewElement<AdjustmentProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralBarcodeLabel),
                                                       _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralTableWidth)
                                                   };

            var strengthProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                       {
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.StrengthStatistics),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.StrengthIYC),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.StrengthWeights),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.StrengthTuningWeight)
                                       };
                
            // In the weighing list the combined-weight group title comes before its three
            // checkboxes; GetTitleAndTextElements supplies that title only when one of those parts
            // is available.
            var weighingProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                       {
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingStatistics),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingLogs),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingAdjustmentParameters),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingHighLowTest),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingIndividualWeights),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingMinimum),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingMaximum),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingMean),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeighingStandardDeviation),
                                           ProtocolSectionViewElement<AdjustmentProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleCombinedWeightKey),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralCombinedWeight),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.StrengthCombinedWeight),
                                           _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellCombinedWeight)
                                       };
            
            var generalDataProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                          {
                                              _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralDataAmbientConditions),
                                              _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.GeneralDataLevelAndStillness)
                                          };
                
            var weightingCellProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                            {
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellStatistics),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellLogs),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellAdjustmentParameters),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellHighLowTest),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.WeightingCellPostAdjustmentHighLowTest)
                                            };
                
            var pinMatProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                     {
                                         _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.PinMatStatistics),
                                         _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.PinMatAdjustmentParameters),
                                         _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.PinMatLogs),
                                         _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.PinMatLifeTimeFactory),
                                         _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.PinMatHighLowTest)
                                     };
                
            var offloadWindowProtocolPart = new List<ProtocolSectionViewElement<AdjustmentProtocolPart>>
                                            {
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.OffloadWindowValue1300),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.OffloadWindowValue1600),
                                                _adapterHelper.CreateCheckBoxElement(AdjustmentProtocolPart.OffloadWindowLogs)
                                            };

            // Maps every section in the order list to its element list; this is the table
            // CreateProtocolParts indexes by section.
            _orderedSectionViewElements = new Dictionary<AdjustmentProtocolSection, List<ProtocolSectionViewElement<AdjustmentProtocolPart>>>
                                          {
                                              { AdjustmentProtocolSection.GeneralSettingsGroup, generalSettingsGroupProtocolPart },
                                              { AdjustmentProtocolSection.Strength, strengthProtocolPart },
                                              { AdjustmentProtocolSection.OffloadWindow, offloadWindowProtocolPart },
                                              { AdjustmentProtocolSection.WeightingCell, weightingCellProtocolPart },
                                              { AdjustmentProtocolSection.Weighing, weighingProtocolPart },
                                              { AdjustmentProtocolSection.GeneralData, generalDataProtocolPart },
                                              { AdjustmentProtocolSection.PinMat, pinMatProtocolPart }
                                          };
        }
    }
}
