namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
  /// <summary>
  /// Provides the bad or unkown environment decision.
  /// </summary>
  /// <param name="hasBadEnvironmentToBeIgnored">
  /// Indicates if the bad or unknown environment has to be ignored.<br />
  /// <c>True</c> means the bad or unknown environment will be ignored.
  /// In this case the environment awareness will be disabled after the weighing process is finished and is only enabled if the user decides it by pressing the
  /// related button.<br />
  /// <c>False</c> indicates that the bad or unknown environment will not be ignored. 
  /// This means the process was not successful and the door automation is initiated.
  /// </param>
  public delegate void BadOrUnknownEnvironmentDecisionHandler(bool hasBadEnvironmentToBeIgnored);
}
