/*
 * Pairs a MainResult, which must not be null, with an optional reason the operation was refused.
 * The reason stays null when the caller omits it.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
  public class MainResultWithState
  {
    public MainResultWithState( MainResult mainResult, OperationRefusedReason? operationRefusedReason = null )
    {
      MainResult = ParameterHelper.ThrowIfNull( mainResult, "mainResult" );
      OperationRefusedReason = operationRefusedReason;
    }

    public MainResult MainResult { get; private set; }
    public OperationRefusedReason? OperationRefusedReason { get; private set; }
  }
}
