namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
  // Provides the states of the AutomatedDosingWorkflow.
  // Abstract states: Preparing, MovingSampleChanger, DosingSubstance
  public enum AutomatedDosingWorkflowState
  {
    // Task used for deferred initialization
    // Workflow was proceeded to perform guards but is not ready. Deferred the initialization till task is given to user 
    Preparing,

    // The workflow is in the state moving the sample changer.
    MovingSampleChanger,

    // The workflow is in the state dosing the substance.
    DosingSubstance,

    // The workflow is in the state pausing.
    Pausing,

    // The workflow is in the state paused.
    Paused,
    Canceling,
    ManualWeighingRunning,
    ProcessingStarted,
    ReadyForManualWeighing,
    Delivering,
    Failure,
    Receiving,
    Running,
    Start,
  }
}
