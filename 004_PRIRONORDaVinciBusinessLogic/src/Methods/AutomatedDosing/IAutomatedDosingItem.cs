using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
  /// <summary>
  /// Defines an automated dosing item.
  /// </summary>
  public interface IAutomatedDosingItem : ISampleChangerItem
  {
    /// <summary>
    /// Gets or sets the substance name.
    /// </summary>
    string SubstanceName { get; set; }
  }
}
