/*
 * Provides method protocol section configuration and can enable the protocol parts relevant for
 * alibi memory.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

    public interface IInternalMethodProtocolSectionConfigurationProvider : IProtocolSectionConfigurationProvider<MethodProtocolSection>
    {
        void EnableRelevantProtocolPartsForAlibiMemory();
    }
}
