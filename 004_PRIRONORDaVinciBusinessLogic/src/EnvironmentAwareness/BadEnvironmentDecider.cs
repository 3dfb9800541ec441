using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides the decision handler for bad environment situations.
  /// </summary>
  /// <param name="weighingError">
  /// The approximate weighing error for the weighing process that was executed.
  /// </param>
  /// <param name="decisionHandler">
  /// The decision handler has to be called with a boolean as parameter that indicates if the bad environment has to be ignored.<br />
  /// <c>True</c> means the bad environment will be ignored.
  /// In this case the environment awareness will be disabled after the weighing process is finished and is only enabled if the user decides it by pressing the related button.<br />
  /// <c>False</c> indicates that the bad environment will not be ignored. 
  /// This means the process was not successful and the door automation is initiated.
  /// </param>
  public delegate void BadEnvironmentDecider(Weight weighingError, BadOrUnknownEnvironmentDecisionHandler decisionHandler);
}
