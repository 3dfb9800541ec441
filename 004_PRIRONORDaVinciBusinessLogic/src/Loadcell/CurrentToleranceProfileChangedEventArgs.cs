/*
 * Event data that carries the tolerance profile that became current; the profile is set once in
 * the constructor.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    public class CurrentToleranceProfileChangedEventArgs : EventArgs
    {
        public IToleranceProfile NewToleranceProfile { get; private set; }

        public CurrentToleranceProfileChangedEventArgs(IToleranceProfile newProfile)
        {
            NewToleranceProfile = newProfile;
        }
    }
}
