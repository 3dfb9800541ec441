/*
 * Turns routine test protocol section configurations into ordered view models for a settings
 * screen, and writes the user's choices back into the configuration. The constructor builds two
 * fixed display orders once: one for the sections and one for the entries of each section. Every
 * later call reads these two fields. Sections are sorted by the fixed order and titled with their
 * translated enum values. Each section's entries are built by the shared helper from the parts the
 * configuration offers plus extra heading and text-box elements, and the protocol title check box
 * is then linked to its text box. ChangeConfiguration passes the edited entries back to the
 * helper, which updates the active parts and the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Configuration adapter for the routine test report protocol configuration.
    /// </summary>
    public class RoutineTestProtocolConfigurationViewModelAdapter : IProtocolConfigurationViewModelAdapter<RoutineTestProtocolSection>
    {
        /// <summary>
        /// Upper bound on the protocol title length, shared by the business-rule validator and the
        /// GUI validator in GetTitleParameters so both check against the same limit.
        /// </summary>
        private const int MaxProtocolTitleLength = 24;
        /// <summary>
        /// Localization key for the label beside the protocol title text box; it is translated anew
        /// each time GetTitleParameters runs.
        /// </summary>
        private const string RoutineTestProtocolTitleLabelKey = "{RoutineTestSettingsProtocolHeaderTextLabel}";
        /// <summary>
        /// Heading keys for the Settings section; each key is used both in GetTitleAndTextElements
        /// and in the fixed Settings order list.
        /// </summary>
        private const string SettingsGroupTitleHeaderKey = "{RoutineTestSettingsProtocolHeader}";
        private const string SettingsGroupTitleFooterKey = "{RoutineTestSettingsProtocolFooter}";
        private const string SettingsGroupTitleLayoutKey = "{RoutineTestSettingsProtocolLayout}";
        /// <summary>
        /// Heading key for the combined weight group, added to the CombinedWeight section only when
        /// at least one combined-weight part is available.
        /// </summary>
        private const string SettingsGroupTitleCombinedWeightKey = "{RoutineTestSettingsProtocolCombinedWeight}";

        /// <summary>
        /// Shared helper that builds elements and entries and writes edits back;
        /// CreateOrderedViewElements also calls it to create check box elements.
        /// </summary>
        private readonly ProtocolConfigurationViewModelAdapterHelper _adapterHelper;
        /// <summary>
        /// Fixed section order; a section's position in this list is its sort key in
        /// CreateOrderedProtocolSections.
        /// </summary>
        private List<RoutineTestProtocolSection> _orderedConfigurationViewElements;
        /// <summary>
        /// Fixed entry order per section, keyed by section; filled once in the constructor and only
        /// read afterwards.
        /// </summary>
        private Dictionary<RoutineTestProtocolSection, List<ProtocolSectionViewElement<RoutineTestProtocolPart>>> _orderedSectionViewElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutineTestProtocolConfigurationViewModelAdapter"/> class.
        /// </summary>
        /// <param name="guiWorker">The gui thread worker.</param>
        public RoutineTestProtocolConfigurationViewModelAdapter(IWorker guiWorker)
        {
            // The helper must be assigned first, because CreateOrderedViewElements calls
            // _adapterHelper.CreateCheckBoxElement and would fail on a null field.
            _adapterHelper = new ProtocolConfigurationViewModelAdapterHelper(guiWorker);
            CreateOrderedViewElements();
        }

        /// <inheritdoc />
        public IEnumerable<ProtocolSectionViewModel<RoutineTestProtocolSection>> CreateOrderedProtocolSections(IEnumerable<IProtocolSectionConfiguration<RoutineTestProtocolSection>> configurations, Action<RoutineTestProtocolSection> showSection)
        {
            // The sort key is the section's index in the fixed order, so input Manufacturer,
            // Settings, Chemical comes out as Settings (0), Chemical (1), Manufacturer (7);
            // OrderBy is stable, so equal keys keep their input order.
            var sortedConfigurations = configurations.OrderBy(config => _orderedConfigurationViewElements.IndexOf(orderedElement => orderedElement.Equals(config.Section)));
            // ToList runs the sort and builds the view models at call time, so enumerating the
            // result repeatedly does not rerun the lambdas or produce new view model instances.
            return sortedConfigurations.Select(configuration =>
                                        {
                                            // The section enum value is translated to give the
                                            // visible title; showSection is handed to each view
                                            // model unchanged.
                                            var title = ValueTranslator.TranslateEnum(configuration.Section);
                                            return new ProtocolSectionViewModel<RoutineTestProtocolSection>(configuration.Section, title, showSection);
                                        }).ToList();
        }

        /// <inheritdoc />
        public IEnumerable<ProtocolSectionEntryViewModel> CreateOrderedProtocolSectionEntries(IProtocolSectionConfiguration<RoutineTestProtocolSection> configuration, bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            // The entries are materialized so that the links and visibility set in the next step
            // apply to the same objects this method returns.
            var protocolSectionEntries = CreateProtocolParts(configuration, isEnabled, isLocked, onProtocolPartChanged).ToList();
            // This must run after every entry exists, because it searches the full list for the
            // title check box and the text box.
            SetDependenciesAndAdaptVisibility(protocolSectionEntries);
            return protocolSectionEntries;
        }

        /// <inheritdoc />
        public void ChangeConfiguration(IProtocolSectionConfiguration<RoutineTestProtocolSection> configuration, IEnumerable<ProtocolSectionEntryViewModel> protocolSectionEntries)
        {
            // The incoming sequence is enumerated once, into a list that the helper receives.
            var protocolSectionEntryList = protocolSectionEntries.ToList();

            // The selector reads each entry's IsActive flag, which the helper uses to set the
            // active parts and the protocol title on the configuration.
            _adapterHelper.SetActiveProtocolPartsAndTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>(configuration, protocolSectionEntryList, part => part.IsActive);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private IEnumerable<ProtocolSectionEntryViewModel> CreateProtocolParts(IProtocolSectionConfiguration<RoutineTestProtocolSection> currentConfig, bool isEnabled, bool isLocked, Action<Guid> onProtocolPartChanged)
        {
            // Only the two-parameter configuration interface exposes the parts and IsPartActive,
            // so the one-parameter configuration is cast down to it.
            var configuration = currentConfig as IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>;
            if (configuration == null)
            {
                // Any other configuration type cannot be shown, so the method fails immediately
                // and names the configuration in the message.
                throw new InvalidOperationException("Unexpected configuration: " + currentConfig);
            }

            // These are the elements this configuration actually offers; the ordered list fetched
            // below only decides their display positions.
            var availableElements = GetAvailableElements(configuration);
            var titleParameters = GetTitleParameters(isEnabled, configuration);
            // A section of the test without an order here shows its parts in the test's order.
            List<ProtocolSectionViewElement<RoutineTestProtocolPart>> orderedElements;
            // TryGetValue leaves orderedElements null for a section without an entry in the
            // dictionary, and the call below replaces that null with an empty list.
            _orderedSectionViewElements.TryGetValue(configuration.Section, out orderedElements);

            // The part label is the translated enum value and the active state comes from the
            // configuration. Every part gets the same enabled flag, isEnabled, and part changes
            // are forwarded to onProtocolPartChanged.
            return _adapterHelper.CreateProtocolParts(
                availableElements,
                orderedElements ?? new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>(),
                part => ValueTranslator.TranslateEnum(part),
                part => configuration.IsPartActive(part),
                part => isEnabled,
                isLocked,
                titleParameters,
                part => onProtocolPartChanged(part));
        }

        /// <summary>
        /// Builds the settings for the protocol title text box: its label, its current value, its
        /// enabled flag and two validators, both limited to MaxProtocolTitleLength.
        /// </summary>
        private static CreateProtocolPartsTitleParameters GetTitleParameters(bool isEnabled, IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart> configuration)
        {
            var configWithTitle = configuration as IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>;
            // The title is null when the configuration does not implement the interface that
            // carries a protocol title.
            var title = configWithTitle?.ProtocolTitle;
            // ValidateTitle counts a null or empty result from ValidationHelper.ValidateTextLength
            // as valid; ValidateTitleForGui also passes along the flag for intermediate values.
            var titleParameters = new CreateProtocolPartsTitleParameters
                                  {
                                      IsProtocolTitleEnabled = isEnabled,
                                      ProtocolTitleLabelText = BlUtilities.Localization.Translate(RoutineTestProtocolTitleLabelKey),
                                      ProtocolTitleValueText = title,
                                      ValidateTitle = newValue => string.IsNullOrEmpty(ValidationHelper.ValidateTextLength(newValue, MaxProtocolTitleLength)),
                                      ValidateTitleForGui = (newValue, intermediate) => GuiValidationHelper.ValidateTextLength(newValue, MaxProtocolTitleLength, intermediate)
                                  };
            return titleParameters;
        }

        /// <summary>
        /// Returns the check boxes for the offered parts first, followed by the section's heading
        /// and text-box elements.
        /// </summary>
        private List<ProtocolSectionViewElement<TProtocolPart>> GetAvailableElements<TProtocolPart>(IProtocolSectionConfiguration<RoutineTestProtocolSection, TProtocolPart> configuration)
            where TProtocolPart : struct
        {
            var availableElements = GetTitleAndTextElements(configuration);
            // One check box is created for each part the configuration offers, in the
            // configuration's own order.
            var checkBoxes = configuration.AvailableParts.Select(part => _adapterHelper.CreateCheckBoxElement(part)).ToList();
            // If Settings offers the six parts in its order list, the result is six check boxes
            // followed by the text box and three headings: ten elements, matching the ten entries
            // of that list.
            checkBoxes.AddRange(availableElements);
            return checkBoxes;
        }

        /// <summary>
        /// Builds the non-check-box elements a section offers; only Settings and CombinedWeight get
        /// any.
        /// </summary>
        private static List<ProtocolSectionViewElement<TProtocolPart>> GetTitleAndTextElements<TProtocolPart>(IProtocolSectionConfiguration<RoutineTestProtocolSection, TProtocolPart> configuration)
            where TProtocolPart : struct
        {
            var titleAndTextElements = new List<ProtocolSectionViewElement<TProtocolPart>>();
            // Settings always gets the title text box and all three headings, whichever parts it
            // offers.
            if (configuration.Section == RoutineTestProtocolSection.Settings)
            {
                titleAndTextElements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateProtocolTitleTextBox());
                titleAndTextElements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey));
                titleAndTextElements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey));
                titleAndTextElements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey));
            }

            // Checks whether any of the three parts listed under the combined weight heading in
            // the fixed order is offered; the check runs for every section but is used only for
            // CombinedWeight.
            var areCombinedWeightsAvailable = configuration.AvailableParts.Any(parts => parts.Equals(RoutineTestProtocolPart.DeterminationLimitsCombinedWeights)
                                                                                        || parts.Equals(RoutineTestProtocolPart.DeterminationDeviationsCombinedWeights)
                                                                                        || parts.Equals(RoutineTestProtocolPart.DeterminationTotalCombinedWeights)
                                                                                       );
            // A CombinedWeight section that offers only DeterminationLimitsPlusMinus gets no
            // combined weight heading, because none of the three parts under it is offered.
            if (configuration.Section == RoutineTestProtocolSection.CombinedWeight && areCombinedWeightsAvailable)
            {
                titleAndTextElements.Add(ProtocolSectionViewElement<TProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleCombinedWeightKey));
            }

            return titleAndTextElements;
        }

        /// <summary>
        /// Links the protocol title check box to the title text box; a list without either element
        /// is returned unchanged.
        /// </summary>
        private static void SetDependenciesAndAdaptVisibility(List<ProtocolSectionEntryViewModel> entries)
        {
            // SingleOrDefault throws when more than one entry matches, so a section may contain at
            // most one title check box. IsProtocolPart is checked first, so only part entries are
            // compared with the enum value.
            var titleCheckBox = entries.SingleOrDefault(entry => entry.IsProtocolPart && entry.ProtocolPartEnumValue.Equals(RoutineTestProtocolPart.SettingsProtocolTitle));
            // Sections without the title part have nothing to link.
            if (titleCheckBox == null)
            {
                return;
            }

            // The text box is found by kind alone, and SingleOrDefault throws if a section holds
            // more than one.
            var textBox = entries.SingleOrDefault(entry => entry.IsTextBox);
            if (textBox == null)
            {
                return;
            }

            // Records the text box's Id among the entries that depend on the title check box.
            titleCheckBox.DependentEntries.Add(textBox.Id);
            // The text box starts hidden when the title part is inactive and visible when it is
            // active.
            textBox.IsVisible = titleCheckBox.IsActive;
        }

        /// <summary>
        /// Builds the fixed section order and each section's entry order; the constructor calls it
        /// once, after the helper exists.
        /// </summary>
        private void CreateOrderedViewElements()
        {
            // The section order shown on screen: Settings first and Manufacturer last, eight
            // sections in all.
            _orderedConfigurationViewElements = new List<RoutineTestProtocolSection>
                                                {
                                                    RoutineTestProtocolSection.Settings,
                                                    RoutineTestProtocolSection.Chemical,
                                                    RoutineTestProtocolSection.Biological,
                                                    RoutineTestProtocolSection.Preservatives,
                                                    RoutineTestProtocolSection.Antioxidants,
                                                    RoutineTestProtocolSection.CombinedWeight,
                                                    RoutineTestProtocolSection.Sweeteners,
                                                    RoutineTestProtocolSection.Manufacturer
                                                };

            // Settings entries are grouped under three headings, and the title text box follows
            // directly after the title check box it depends on.
            var settingsElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                   {
                                       ProtocolSectionViewElement<RoutineTestProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleHeaderKey),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SettingsProtocolTitle),
                                       ProtocolSectionViewElement<RoutineTestProtocolPart>.CreateProtocolTitleTextBox(),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SettingsDepiction),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SettingsMethod),
                                       ProtocolSectionViewElement<RoutineTestProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleFooterKey),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SettingsTechPrintDate),
                                       ProtocolSectionViewElement<RoutineTestProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleLayoutKey),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ProtocolFootnotes),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.Signature)
                                   };

            // The Chemical order lists certificates, determination method, notes and then results.
            var chemicalElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                   {
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ChemicalCertificates),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ChemicalDeterminationMethod),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ChemicalNotes),
                                       _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ChemicalDeterminationResults)
                                   };

            // The Biological order lists certificates, methods, notes and then results.
            var biologicalElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                     {
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.BiologicalCertificates),
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.BiologicalDeterminationMethods),
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.BiologicalNotes),
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.BiologicalResults)
                                     };

            // The Preservatives order has seven check boxes, ending with chromatograms, spectra
            // and exceeded limits.
            var preservativesElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                        {
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesCertificates),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesDeterminationMethods),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesNotes),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesResults),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesChromatograms),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesSpectra),
                                            _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.PreservativesLimitsExceeded)
                                        };

            // Antioxidants has only two check boxes and no headings.
            var antioxidantsElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                       {
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.AntioxidativesCertificates),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.AntioxidativesDeterminationMethods)
                                       };

            // The combined weight heading sits directly before the three combined-weight parts,
            // the same three that decide whether GetTitleAndTextElements adds that heading.
            var combinedWeightElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                         {
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsPlusMinus),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsMinimumMaximum),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsLowerHigher),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimits),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsUnit),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsTolerance),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsImplausibilities),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsCalculationMethodology),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationDeviationsPlusMinus),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationDeviationsMinimumMaximum),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationDeviationsLowerHigher),
                                             ProtocolSectionViewElement<RoutineTestProtocolPart>.CreateSettingsGroupTitle(SettingsGroupTitleCombinedWeightKey),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationLimitsCombinedWeights),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationDeviationsCombinedWeights),
                                             _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.DeterminationTotalCombinedWeights)
                                         };

            // Sweeteners has only two check boxes and no headings.
            var sweetenersElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                     {
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SweetenersCertificates),
                                         _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.SweetenersMethods)
                                     };

            // Manufacturer is the last section in the fixed section order, with six check boxes
            // and no headings.
            var manufacturerElements = new List<ProtocolSectionViewElement<RoutineTestProtocolPart>>
                                       {
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerMethodOfAcquisitionNumerical),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerMethodOfAcquisitionGraphical),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerMethodOfQuantification),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerManualIntegration),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerQualityStandard),
                                           _adapterHelper.CreateCheckBoxElement(RoutineTestProtocolPart.ManufacturerRemarksAndLimitsExceeded)
                                       };

            // The list for each section gives the display order of its entries.
            _orderedSectionViewElements = new Dictionary<RoutineTestProtocolSection, List<ProtocolSectionViewElement<RoutineTestProtocolPart>>>
                                          {
                                              {RoutineTestProtocolSection.Settings, settingsElements},
                                              {RoutineTestProtocolSection.Chemical, chemicalElements},
                                              {RoutineTestProtocolSection.Biological, biologicalElements},
                                              {RoutineTestProtocolSection.Preservatives, preservativesElements},
                                              {RoutineTestProtocolSection.Antioxidants, antioxidantsElements},
                                              {RoutineTestProtocolSection.CombinedWeight, combinedWeightElements},
                                              {RoutineTestProtocolSection.Sweeteners, sweetenersElements},
                                              {RoutineTestProtocolSection.Manufacturer, manufacturerElements}
                                          };
        }
    }
}
