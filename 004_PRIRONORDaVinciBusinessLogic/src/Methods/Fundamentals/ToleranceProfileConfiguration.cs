/*
 * Wraps a tolerance profile in an object whose identity follows the profile instance.
 * ChangeToleranceProfile returns the same wrapper for the same profile reference and a new wrapper
 * otherwise, so comparing the references shows whether the profile changed. Equality compares
 * profile references, and the hash uses the profile's ProfileId. The two stay consistent because
 * equal wrappers share one profile.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  public class ToleranceProfileConfiguration
  {
    public ToleranceProfileConfiguration(IToleranceProfile toleranceProfile)
    {
      ToleranceProfile = toleranceProfile;
    }

    public IToleranceProfile ToleranceProfile { get; private set; }

    public ToleranceProfileConfiguration ChangeToleranceProfile(IToleranceProfile newToleranceProfile)
    {
      return !ReferenceEquals(ToleranceProfile, newToleranceProfile) ? new ToleranceProfileConfiguration(newToleranceProfile) : this;
    }

    private bool Equals(ToleranceProfileConfiguration other)
    {
      return ReferenceEquals(ToleranceProfile, other.ToleranceProfile);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((ToleranceProfileConfiguration)obj);
    }

    public override int GetHashCode()
    {
      var result = ToleranceProfile.ProfileId.GetHashCode();
      return result;
    }
  }
}
