/*
 * Pairs a HostResult, which must not be null, with an optional reason the operation was refused.
 * The reason stays null when the caller omits it.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
  public class HostResultWithState
  {
    public HostResultWithState( HostResult hostResult, OperationRefusedReason? operationRefusedReason = null )
    {
      HostResult = ParameterHelper.ThrowIfNull( hostResult, "hostResult" );
      OperationRefusedReason = operationRefusedReason;
    }

    public HostResult HostResult { get; private set; }
    public OperationRefusedReason? OperationRefusedReason { get; private set; }
  }
}
