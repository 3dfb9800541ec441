/*
 * Creates the LabX GUI service server, the manual operation executor, the dosing process executor
 * and the dosing move-rack executor.
 */
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    public interface ILabXGuiServiceFactory
    {
        ILabXGuiServiceServer CreateLabXGuiServiceServer();
        ILabXManualOperationExecutor CreateManualOperationExecutor();
        ILabXDosingProcessExecutor CreateDosingProcessExecutor();
        ILabXDosingMoveRackExecutor CreateDosingMoveRackExecutor();
    }
}
