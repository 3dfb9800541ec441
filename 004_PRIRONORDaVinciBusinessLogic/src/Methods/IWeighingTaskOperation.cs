using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// The Interface IWeighingTaskOperation is used to define some basic operations which
  /// defines a weighing task process like IntervalWeighingProcess or FeederMoveProcess
  /// Stopping a weighing task always occurs automatically in estimated state. Otherwise it will be automatically detected or will be forced by canceling operation from OCC.
  /// Internally, Stop is used to bring process into its estimated State
  /// </summary>
  public interface IWeighingTaskOperation : IOperation
  {
    // Used to stop the process
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
    void Stop();
  }
}
