/*
 * Carries the tolerance profile that was deleted to handlers of the deletion event. The profile is
 * fixed when the object is built and is never null.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// EventArgs for <see cref="IToleranceProfileService.ToleranceProfileDeleted"/>.
    /// </summary>
    public class ToleranceProfileDeletedEventArgs : EventArgs
    {
        public ToleranceProfileDeletedEventArgs(IToleranceProfile deletedProfile)
        {
            // A null profile throws here, so handlers can read DeletedToleranceProfile without
            // checking it for null.
            ParameterHelper.ThrowIfNull(deletedProfile, "deletedProfile");
            DeletedToleranceProfile = deletedProfile;
        }

        /// <summary>
        /// Get the deleted tolerance profile.
        /// </summary>
        public IToleranceProfile DeletedToleranceProfile
        {
            get;
            // The setter is private, so only the constructor assigns the profile.
            private set;
        }
    }

}
