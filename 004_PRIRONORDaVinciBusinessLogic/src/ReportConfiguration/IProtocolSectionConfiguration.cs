using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration
{
    /// <summary>
    /// The IProtocolSectionConfiguration interface defines a basic protocol section configuration.
    /// </summary>
    /// <typeparam name="TProtocolSection">The type of the protocol section.</typeparam>
    public interface IProtocolSectionConfiguration<TProtocolSection> : IFreezable
    {
        /// <summary>
        /// Gets the section.
        /// </summary>
        TProtocolSection Section { get; }
    }
}
