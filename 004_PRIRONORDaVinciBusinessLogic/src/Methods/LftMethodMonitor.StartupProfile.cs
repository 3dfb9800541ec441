using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    internal partial class LftMethodMonitor
    {
        /// <summary>
        /// The tolerance profile of the LFT startup method: the profile carrying the startup
        /// profile name, created and stored when there is none.
        /// </summary>
        private IToleranceProfile EnsureLftStartupProfileExists()
        {
            var profileName = LocalizationHelper.Translate(@"{LftMethodMonitorStartupProfileName}");
            var profile = _toleranceProfileService.ToleranceProfiles
                .FirstOrDefault(p => LocalizationHelper.Translate(p.Name) == profileName);
            if (profile != null)
            {
                return profile;
            }

            profile = _toleranceProfileService.CreateToleranceProfile();
            profile.Name = profileName;
            _toleranceProfileService.AddOrUpdateToleranceProfile(profile);
            return profile;
        }
    }
}
