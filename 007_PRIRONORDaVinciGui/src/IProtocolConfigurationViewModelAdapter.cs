using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Adapts protocol section configurations to view models and back
    /// </summary>
    /// <typeparam name="TProtocolSection">The protocol section type</typeparam>
    public interface IProtocolConfigurationViewModelAdapter<TProtocolSection>
    {
        /// <summary>
        /// Creates the ordered protocol section view models for the given configurations
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<ProtocolSectionViewModel<TProtocolSection>> CreateOrderedProtocolSections(
            IEnumerable<IProtocolSectionConfiguration<TProtocolSection>> configurations,
            Action<TProtocolSection> showSection);

        /// <summary>
        /// Creates the ordered protocol section entry view models for the given configuration
        /// </summary>
        IEnumerable<ProtocolSectionEntryViewModel> CreateOrderedProtocolSectionEntries(
            IProtocolSectionConfiguration<TProtocolSection> configuration,
            bool isEnabled,
            bool isLocked,
            Action<Guid> onProtocolPartChanged);

        /// <summary>
        /// Applies the given entries to the configuration
        /// </summary>
        void ChangeConfiguration(
            IProtocolSectionConfiguration<TProtocolSection> configuration,
            IEnumerable<ProtocolSectionEntryViewModel> protocolSectionEntries);
    }
}
