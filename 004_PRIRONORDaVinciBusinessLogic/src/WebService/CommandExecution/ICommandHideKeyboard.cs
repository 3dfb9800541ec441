/*
 * Decides for each incoming request whether the keyboard is to be hidden.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Requests;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    public interface ICommandHideKeyboard
    {
        bool IsKeyboardToHide(Request request);
    }
}
