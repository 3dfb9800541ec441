/*
 * Builds the text shown in a printed summary of adjustment protocol settings from a set of section
 * configurations held for the adapter's lifetime. TitleText reads the protocol title from the
 * header/footer section, and the part queries ask whether any configuration in the set makes a
 * part available or active. Each query scans the whole set and holds no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
    public class AdjustmentProtocolConfigurationReportDataAdapter
    {
        readonly IEnumerable<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> _configurations;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AdjustmentProtocolConfigurationReportDataAdapter(IEnumerable<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> configurations)
        {
            // A null set becomes an empty list, so every query later answers false or "No"-style
            // text, and TitleText falls back to "---".
            _configurations = configurations ?? new List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>();
        }

        public string TitleText
        {
            get
            {
                // SingleOrDefault throws if two configurations share the HeaderFooter section. The
                // `as` cast yields null when that section's configuration lacks a title, so the
                // dashes are used then too.
                IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart> headerFooterConfiguration =
                        _configurations.SingleOrDefault(config => config.Section == AdjustmentProtocolSection.HeaderFooter) as IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>;

                string title = headerFooterConfiguration != null ? headerFooterConfiguration.ProtocolTitle : null;
                return !String.IsNullOrEmpty(title) ? title : "---";
            }
        }

        public string GetConfiguration(AdjustmentProtocolPart protocolPart)
        {
            // Uses the same test as IsProtocolPartActive and turns the result into display text
            // through ValueTranslator. A part counts as active if any section enables it.
            return ValueTranslator.TranslateYesNo(_configurations.Any(c => c.IsPartActive(protocolPart)));
        }

        public bool IsConfigurationAvailable(AdjustmentProtocolPart protocolPart)
        {
            return _configurations.Any(c => c.AvailableParts.Contains(protocolPart));
        }

        public bool IsConfigurationAvailable(AdjustmentProtocolSection protocolSection)
        {
            return _configurations.Any(c => c.Section.Equals(protocolSection));
        }

        public bool IsProtocolPartActive(AdjustmentProtocolPart protocolPart)
        {
            return _configurations.Any(c => c.IsPartActive(protocolPart));
        }
    }
}
