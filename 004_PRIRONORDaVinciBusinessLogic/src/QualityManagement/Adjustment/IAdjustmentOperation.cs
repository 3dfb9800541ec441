using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Represents operations which control the execution the <see cref="AdjustmentService" />.
    /// Used to provide <see cref="OperationController.OperationController"/> with specific operations.
    /// </summary>
    public interface IAdjustmentOperation : IOperation
    {
        /// <summary>
        /// Gets the started trigger.
        /// </summary>
        /// <value>
        /// The started trigger.
        /// </value>
        AdjustmentTrigger Trigger { get; }

        /// <summary>
        /// This controls the end of the service's activities. The active adjustment will stop.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop(AdjustmentStopAction action);
    }
}
