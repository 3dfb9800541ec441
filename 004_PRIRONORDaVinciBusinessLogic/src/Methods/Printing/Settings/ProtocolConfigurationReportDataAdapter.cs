using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    /// <summary>
    /// This class serves as data adapter for the report engine ReportConfiguration section 
    /// with the protocol Configuration.
    /// <remarks>
    /// It will contains all protocol section configuration for parts
    /// </remarks>
    /// </summary>
    public class ProtocolConfigurationReportDataAdapter
    {
        /// <summary>
        /// Each list holds only the configurations whose part type matches it, so each overload of
        /// GetConfiguration and IsConfigurationAvailable searches only the entries of its own part
        /// type.
        /// </summary>
        private readonly List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart>> _configurations;
        private readonly List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask>> _configurationsTask;
        private readonly List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem>> _configurationsItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolConfigurationReportDataAdapter"/> class.
        /// <remarks>
        /// This constructor will split up the list in three different parts
        /// </remarks>
        /// </summary>
        /// <param name="configurations">The configurations.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public ProtocolConfigurationReportDataAdapter(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations)
        {
            // A null input gives three empty lists, so every query later answers "no" or false
            // instead of throwing.
            if (configurations != null)
            {
                // OfType filters by the full generic interface, so one configuration that
                // implements several part types lands in each matching list, and one that matches
                // none is dropped.
                _configurations = configurations.OfType<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart>>().ToList();
                // The input is enumerated once per list, three times in all, so a lazy sequence is
                // evaluated three times here.
                _configurationsTask = configurations.OfType<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask>>().ToList();
                _configurationsItem = configurations.OfType<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem>>().ToList();
            }
            else
            {
                _configurations = new List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPart>>();
                _configurationsTask = new List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask>>();
                _configurationsItem = new List<IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartItem>>();
            }
        }

        /// <summary>
        /// Gets the configuration for the MethodProtocolPart.
        /// </summary>
        /// <returns></returns>
        public string GetConfiguration(MethodProtocolPart protocolPart)
        {
            // Any over an empty list is false, so a part with no configuration of its type prints
            // as the translated "no". One active match among several configurations is enough for
            // "yes".
            return ValueTranslator.TranslateYesNo(_configurations.Any(c => c.IsPartActive(protocolPart)));
        }

        /// <summary>
        /// Gets the configuration for the MethodProtocolPartTask.
        /// </summary>
        /// <returns></returns>
        public string GetConfiguration(MethodProtocolPartTask protocolPartTask)
        {
            return ValueTranslator.TranslateYesNo(_configurationsTask.Any(c => c.IsPartActive(protocolPartTask)));
        }

        /// <summary>
        /// Gets the configuration for the MethodProtocolPartItem.
        /// </summary>
        /// <returns></returns>
        public string GetConfiguration(MethodProtocolPartItem protocolPartItem)
        {
            return ValueTranslator.TranslateYesNo(_configurationsItem.Any(c => c.IsPartActive(protocolPartItem)));
        }

        /// <summary>
        /// Determines whether this the specified part is available in this.
        /// Check if in any configuration this part is available
        /// </summary>
        /// <param name="protocolPart">The protocol part.</param>
        /// <returns>
        ///   <c>true</c> if the specified protocol part is available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConfigurationAvailable(MethodProtocolPart protocolPart)
        {
            // Availability and activity are separate checks: a part can be available but inactive,
            // so a report may show it as available with a "no" beside it.
            return _configurations.Any(c => c.AvailableParts.Contains(protocolPart));
        }

        /// <summary>
        /// Determines whether this the specified part is available in this.
        /// Check if in any configuration this part is available
        /// </summary>
        /// <param name="protocolPartTask">The protocol part.</param>
        /// <returns>
        ///   <c>true</c> if the specified protocol part is available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConfigurationAvailable(MethodProtocolPartTask protocolPartTask)
        {
            // Contains uses the default equality of the task type, so a matching task must compare
            // equal to an entry of AvailableParts.
            return _configurationsTask.Any(c => c.AvailableParts.Contains(protocolPartTask));
        }

        /// <summary>
        /// Determines whether this the specified part is available in this.
        /// Check if in any configuration this part is available
        /// </summary>
        /// <param name="protocolPartItem">The protocol part item.</param>
        /// <returns>
        ///   <c>true</c> if the specified protocol part is available; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConfigurationAvailable(MethodProtocolPartItem protocolPartItem)
        {
            return _configurationsItem.Any(c => c.AvailableParts.Contains(protocolPartItem));
        }
    }
}
