/*
 * Names where a command request comes from: the GUI, a switch or the system.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public enum RequestSource
    {
        Gui,
        Switch,
        System,
    }
}
