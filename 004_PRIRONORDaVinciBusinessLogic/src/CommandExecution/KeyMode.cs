namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    /// <summary>
    /// Whether pressing a key is reported, executed, both, or ignored.
    /// </summary>
    public enum KeyMode
    {
        Disabled,
        NotifyOnly,
        NotifyAndExecute,
        ExecuteOnly,
        AccessIsDenied,
        Enabled,
        Hidden,
        Normal,
        NotUsable,
        VisibleDisabled,
    }
}
