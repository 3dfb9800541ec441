using System;

namespace PRIRONOR.DaVinci.BusinessLogic.LabXIntegration
{
  /// <summary>
  /// Provides information about the GUI workflwo state the terminal is in
  /// </summary>
  public interface ILabXGuiStateProvider
  {
    /// <summary>
    /// Asynchronously returns true when no wizard is running to be able to change to LabX terminal layout. It can be used
    /// to prevent LabX setting during a running process or avoid interrupting unsaved entered data.
    /// </summary>
    /// <param name="deviceId">The device id.</param>
    /// <param name="isSoftwareUpdateNeeded">True if a software update is needed.</param>
    /// <param name="onCheckCompleted">Will be triggered when the check is completed.</param>
    /// <remarks>
    /// It uses the synchronous implemented method IsWizardRunning to guarantee atomic checks (thread safe)
    /// against changes to GUI state while performing the change to LabX terminal layout.
    /// </remarks>
    void CheckIsWizardNotRunning(string deviceId, bool isSoftwareUpdateNeeded, Action<bool> onCheckCompleted);
  }
}
