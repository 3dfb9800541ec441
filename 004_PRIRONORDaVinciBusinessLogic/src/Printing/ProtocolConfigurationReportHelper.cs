/*
 * Generic lookups and activity checks over protocol section configurations, shared across report
 * types. The three Get methods find one configuration by section in a list typed only by section,
 * and cast it to the richer interface the caller names. The Is methods then answer part questions
 * on that result. A missing configuration (null) gives the caller's chosen default instead of an
 * error.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    public static class ProtocolConfigurationReportHelper
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public static IProtocolSectionConfiguration<TProtocolSection, TProtocolPart> GetConfiguration<TProtocolSection, TProtocolPart>(List<IProtocolSectionConfiguration<TProtocolSection>> configurationList, TProtocolSection section)
        {
            if (configurationList == null)
            {
                return null;
            }

            // Single throws when no entry or more than one entry matches the section. The cast
            // throws if the match does not implement the two-parameter interface. Only a null list
            // returns null.
            return (IProtocolSectionConfiguration<TProtocolSection, TProtocolPart>)configurationList.Single(c => c.Section.Equals(section));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static IProtocolSectionConfiguration<TProtocolSection, TProtocolPart> GetOptionalConfiguration<TProtocolSection, TProtocolPart>(List<IProtocolSectionConfiguration<TProtocolSection>> configurationList, TProtocolSection section)
        {
            if (configurationList == null)
            {
                return null;
            }

            // Unlike GetConfiguration, a missing section gives null, because SingleOrDefault
            // returns null and casting null succeeds. Duplicate sections still throw.
            return (IProtocolSectionConfiguration<TProtocolSection, TProtocolPart>)configurationList.SingleOrDefault(c => c.Section.Equals(section));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public static IProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart> GetConfigurationWithTitle<TProtocolSection, TProtocolPart>(List<IProtocolSectionConfiguration<TProtocolSection>> configurationList, TProtocolSection section)
        {
            if (configurationList == null)
            {
                return null;
            }

            // Same lookup rules as GetConfiguration, but the match must also carry a title, or the
            // cast throws.
            return (IProtocolSectionConfigurationWithTitle<TProtocolSection, TProtocolPart>)configurationList.Single(c => c.Section.Equals(section));
        }

        public static bool IsPartActive<TProtocolSection, TProtocolPart>(IProtocolSectionConfiguration<TProtocolSection, TProtocolPart> configuration, TProtocolPart part, bool notExistingConfigurationIsConsideredActive)
        {
            if (configuration == null)
            {
                // A null configuration usually comes from GetOptionalConfiguration on an absent
                // section. The caller's flag decides whether that counts as on or off.
                return notExistingConfigurationIsConsideredActive;
            }

            return configuration.IsPartActive(part);
        }

        public static bool IsAnyPartOfSectionConfigurationActive<TProtocolSection, TProtocolPart>(IProtocolSectionConfiguration<TProtocolSection, TProtocolPart> configuration, bool notExistingConfigurationIsConsideredActive)
        {
            if (configuration == null)
            {
                return notExistingConfigurationIsConsideredActive;
            }

            // True as soon as ActiveParts yields one element. The parts are not matched against
            // any list.
            bool anyPartActive = configuration.ActiveParts.Any();
            return anyPartActive;
        }

        public static bool IsAnyGivenPartOfSectionConfigurationActive<TProtocolSection, TProtocolPart>(IProtocolSectionConfiguration<TProtocolSection, TProtocolPart> configuration, TProtocolPart[] partsToInclude, bool notExistingConfigurationIsConsideredActive)
        {
            if (configuration == null)
            {
                return notExistingConfigurationIsConsideredActive;
            }
            
            // partsToInclude must not be null. An empty array returns false. For example, with
            // parts {A, B} where only B is active, A is skipped and the loop returns true at B.
            foreach (TProtocolPart part in partsToInclude)
            {
                if (configuration.IsPartActive(part))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
