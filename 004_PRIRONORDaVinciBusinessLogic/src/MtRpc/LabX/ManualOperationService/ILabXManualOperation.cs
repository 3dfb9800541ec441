/*
 * One LabX manual operation: its id, icon code and name, whether it is running or cancelable, a
 * permission-based availability check, and Execute and Cancel calls.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService
{
    public interface ILabXManualOperation
    {
        string Id { get; }
        string IconCode { get; }
        string Name { get; }
        bool IsRunning { get; }
        bool IsCancelable { get; }

        bool IsAvailable(Permission[] permissions);
        void Execute(Permission[] permissions);
        void Cancel();
    }
}
