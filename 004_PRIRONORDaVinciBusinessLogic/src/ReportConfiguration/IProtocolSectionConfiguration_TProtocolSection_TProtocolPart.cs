using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    /// <summary>
    /// <para>The IProtocolSectionConfiguration interface defines a protocol section configuration 
    /// that allows to configure the parts of a section.</para>
    /// </summary>
    /// <typeparam name="TProtocolSection">The type of the protocol section.</typeparam>
    /// <typeparam name="TProtocolPart">The type of parts of the protocol section.</typeparam>
    public interface IProtocolSectionConfiguration<TProtocolSection, TProtocolPart>
        : IProtocolSectionConfiguration<TProtocolSection>
    {
        /// <summary>
        /// Gets the available parts.
        /// </summary>
        System.Collections.ObjectModel.ReadOnlyCollection<TProtocolPart> AvailableParts { get; }

        /// <summary>
        /// Gets the active parts.
        /// </summary>
        IEnumerable<TProtocolPart> ActiveParts { get; }

        /// <summary>
        /// Determines whether the specified protocol part is active.
        /// </summary>
        /// <param name="part">The protocol part.</param>
        bool IsPartActive(TProtocolPart part);

        /// <summary>
        /// Sets the protocol part as active or inactive.
        /// </summary>
        /// <param name="part">The protocol part.</param>
        /// <param name="active">True if the part should be active, otherwise false.</param>
        void SetPart(TProtocolPart part, bool active);

        /// <summary>
        /// Sets the active parts.
        /// </summary>
        /// <param name="activeParts">The active parts.</param>
        void SetActiveParts(IEnumerable<TProtocolPart> activeParts);
    }
}
