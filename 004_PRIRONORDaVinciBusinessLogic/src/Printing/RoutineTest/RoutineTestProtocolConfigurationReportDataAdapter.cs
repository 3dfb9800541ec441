/*
 * Answers report-printing questions about a set of routine test protocol section configurations:
 * the protocol title, whether a part or section is configured, and whether a part is active. Each
 * query scans the whole configuration sequence and succeeds if any single configuration matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.RoutineTest
{
    public class RoutineTestProtocolConfigurationReportDataAdapter
    {
        private readonly IEnumerable<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>> _configurations;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public RoutineTestProtocolConfigurationReportDataAdapter(IEnumerable<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>> configurations)
        {
            // A null argument becomes an empty list, so the queries below return false, "---" or
            // the translated "no" instead of throwing.
            _configurations = configurations ?? new List<IProtocolSectionConfiguration<RoutineTestProtocolSection, RoutineTestProtocolPart>>();
        }

        public string TitleText
        {
            get
            {
                // SingleOrDefault throws if more than one configuration has the HeaderFooter
                // section, and the as cast gives null when that configuration does not implement
                // the title interface.
                var headerConfig = _configurations.SingleOrDefault(config => config.Section == RoutineTestProtocolSection.HeaderFooter) as IProtocolSectionConfigurationWithTitle<RoutineTestProtocolSection, RoutineTestProtocolPart>;
                var title = (headerConfig != null) ? headerConfig.ProtocolTitle : null;
                if (!String.IsNullOrEmpty(title))
                {
                    return title;
                }

                return "---";
            }
        }

        public string GetConfiguration(RoutineTestProtocolPart protocolPart)
        {
            // Uses the same test as IsProtocolPartActive and turns the result into a translated
            // yes/no string for the report.
            return ValueTranslator.TranslateYesNo(_configurations.Any(config => config.IsPartActive(protocolPart)));
        }

        public bool IsConfigurationAvailable(RoutineTestProtocolPart protocolPart)
        {
            return _configurations.Any(config => config.AvailableParts.Contains(protocolPart));
        }

        public bool IsConfigurationAvailable(RoutineTestProtocolSection protocolSection)
        {
            return _configurations.Any(config => config.Section.Equals(protocolSection));
        }

        public bool IsProtocolPartActive(RoutineTestProtocolPart protocolPart)
        {
            return _configurations.Any(config => config.IsPartActive(protocolPart));
        }
    }
}
