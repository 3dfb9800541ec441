/*
 * A light-barrier switch with no input device handling: door automation passes the light-barrier
 * key directly to the command service.
 */
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Switches
{
    public class LightBarrierMock : SwitchMock
    {
        public LightBarrierMock(PeripheralEntity entity, ICommandService commandService) : base(entity, commandService)
        {
        }

        protected override void StartDoorAutomation()
        {
            ExecuteKeyOnCommandService(Key.LightBarrier);
        }
    }
}
