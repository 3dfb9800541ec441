/*
 * Event data carrying the outcome of a weighing process and its progress object for
 * AddToProtocolResult. The progress is fixed at construction, but ProcessOutcome has a public
 * setter and can be replaced afterwards.
 */
using System;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  public class WeighingResultAddedEventArgs : EventArgs
  {
    public WeighingResultAddedEventArgs(ProcessOutcome processOutcome, IWeighingProcessProgress<AddToProtocolResult> weighingProcessProgress)
    {
      ProcessOutcome = processOutcome;
      WeighingProcessProgress = weighingProcessProgress;
    }

    public ProcessOutcome ProcessOutcome { get; set; }

    public IWeighingProcessProgress<AddToProtocolResult> WeighingProcessProgress { get; private set; }

  }
}
