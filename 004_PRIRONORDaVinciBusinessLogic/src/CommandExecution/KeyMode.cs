/*
 * Defines four key modes, numbered 0 to 3. The later names are aliases; for example, Hidden and
 * VisibleDisabled both equal Disabled, 0.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public enum KeyMode
    {
        Disabled,
        NotifyOnly,
        NotifyAndExecute,
        ExecuteOnly,
        AccessIsDenied = Disabled,
        Enabled = NotifyAndExecute,
        Hidden = Disabled,
        Normal = NotifyAndExecute,
        NotUsable = NotifyOnly,
        VisibleDisabled = Disabled,
    }
}
