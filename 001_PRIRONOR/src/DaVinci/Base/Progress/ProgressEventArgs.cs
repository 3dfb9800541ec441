/*
 * Event data carrying step counts and a percentage derived from them.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Progress
{
  public class ProgressEventArgs : EventArgs
  {
    public ProgressEventArgs(int totalSteps, int currentStep)
    {
      TotalSteps = totalSteps;
      CurrentStep = currentStep;
    }

    public int TotalSteps { get; private set; }

    public int CurrentStep { get; private set; }

    public int Progress
    {
      // Integer math truncates, so step 1 of 3 gives 33; TotalSteps must be non-zero.
      get { return 100 * CurrentStep / TotalSteps; }
    }
  }
}
