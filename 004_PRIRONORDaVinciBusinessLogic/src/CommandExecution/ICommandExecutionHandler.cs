/*
 * Contract that executes the command for a key, given the source of the request.
 */
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;

namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public interface ICommandExecutionHandler
    {
        void ExecuteCommand(Key key, RequestSource requestSource);
    }
}
