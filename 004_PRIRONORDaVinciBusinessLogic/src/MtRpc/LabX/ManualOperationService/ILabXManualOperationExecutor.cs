using PRIRONOR.DaVinci.LabXContracts.Midl;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService
{
    /// <summary>
    /// Manual operation executor - there can be running maximum one manual operation.
    /// </summary>
    public interface ILabXManualOperationExecutor
    {
        IEnumerable<ILabXManualOperation> Operations { get; }

        void Execute(string operationId, Permission[] permissions);
        /// <summary>
        /// TryCancel reports whether it succeeded, while Cancel returns nothing. Execute looks up
        /// an operation by its Id.
        /// </summary>
        bool TryCancel();
        void Cancel();
    }
}
