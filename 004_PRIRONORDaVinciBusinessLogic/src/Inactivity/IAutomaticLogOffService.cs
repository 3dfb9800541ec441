using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.Inactivity
{
  /// <summary>
  /// Responsible for handling the AutomaticLogOff Event.
  /// </summary>
  public interface IAutomaticLogOffService : IDisposable, IActivatableService
  {
    /// <summary>
    /// Event to notify if the a AutomaticLogOff occurred
    /// </summary>
    event EventHandler AutomaticLogOff;

    /// <summary>
    /// Adds a condition under that the auto logoff is active.
    /// </summary>
    /// <param name="condition">The condition under that the auto logoff is active.</param>
    void AddAutomaticLogOffCondition(Func<bool> condition);
  }
}
