/*
 * Carries the data of one dosing-job-list execution event: an event type plus, depending on the
 * constructor used, an action item, an error, or a job-and-result pair with an error. Properties a
 * constructor doesn't set keep their defaults.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
  using System;
  using System.Collections.Generic;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

  public class DosingJobListExecutionEventArgs : EventArgs
  {
    public DosingJobListExecutionEventArgs(
      DosingJobListExecutionEventType dosingJobListExecutionEventType,
      string actionItem)
    {
      DosingJobListExecutionEventType = dosingJobListExecutionEventType;
      ActionItem = actionItem;
    }

    /// <summary>
    /// Leaves ActionItem null and DosingResult as a default pair.
    /// </summary>
    public DosingJobListExecutionEventArgs(
      DosingJobListExecutionEventType dosingJobListExecutionEventType,
      DosingJobError error)
    {
      DosingJobListExecutionEventType = dosingJobListExecutionEventType;
      Error = error;
    }

    public DosingJobListExecutionEventArgs(
      DosingJobListExecutionEventType dosingJobListExecutionEventType,
      KeyValuePair<IDosingJob, DosingProcessResult> dosingResult,
      DosingJobError error)
    {
      DosingJobListExecutionEventType = dosingJobListExecutionEventType;
      DosingResult = dosingResult;
      Error = error;
    }

    public DosingJobListExecutionEventType DosingJobListExecutionEventType { get; private set; }

    public KeyValuePair<IDosingJob, DosingProcessResult> DosingResult { get; private set; }

    public string ActionItem { get; private set; }

    /// <summary>
    /// Error alone has a public setter, so code holding these args can replace it after
    /// construction.
    /// </summary>
    public DosingJobError Error { get; set; }
  }
}
