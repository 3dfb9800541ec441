namespace PRIRONOR.DaVinci.BusinessLogic
{
    /// <summary>
    /// Whether a component is the standard implementation or the legacy one kept for older hardware.
    /// </summary>
    public enum ComponentKind
    {
        Standard,
        Legacy
    }
}
