using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    /// <summary>
    /// <para>The IProtocolSectionConfiguration interface defines a protocol section configuration 
    /// which contains a title which can be set. 
    /// It may contain information about the reference key of a default title (e.g. for translation purposes).</para>
    /// </summary>
    /// <typeparam name="TProtocolSection">The type of the protocol section.</typeparam>
    /// <typeparam name="TProtocolPart">The type of parts of the protocol section.</typeparam>
    public interface IProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart>
        : IProtocolSectionConfiguration<TProtocolSection, TProtocolPart>
    {
        /// <summary>
        /// Gets a value indicating whether the protocol title equals the default title.
        /// </summary>
        /// <value>
        /// <c>true</c> if the protocol title equals the default title; otherwise, <c>false</c>.
        /// </value>
        bool IsDefaultProtocolTitle { get; }

        /// <summary>
        /// Gets the key of the default protocol title (e.g. for translation purposes).
        /// </summary>
        /// <value>The default protocol title key.</value>
        string DefaultProtocolTitleKey { get; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        string ProtocolTitle { get; set; }
    }
}
