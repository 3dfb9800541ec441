using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    /// <summary>
    /// Defines a type that can deliver sections of a protocol.
    /// </summary>
    public interface IProtocolSectionConfigurationProvider<TProtocolSection>
    {
        /// <summary>
        /// Gets the protocol sections.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<IProtocolSectionConfiguration<TProtocolSection>> ProtocolSectionConfigurations { get; }

        /// <summary>
        /// Changes the configuration of the protocol section.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        void ChangeProtocolSectionConfiguration(IProtocolSectionConfiguration<TProtocolSection> configuration);

        /// <summary>
        /// Resets the current ProtocolSectionConfiguration to the default values.
        /// </summary>
        /// <param name="configuration">Protocol section to set the default values.</param>
        void SetProtocolSectionConfigurationToDefault(IProtocolSectionConfiguration<TProtocolSection> configuration);
    }
}
