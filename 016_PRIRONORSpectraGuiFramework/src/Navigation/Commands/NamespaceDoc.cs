namespace PRIRONOR.Spectra.GuiFramework.Navigation.Commands
{
    /// <summary>
    /// Navigation commands. Navigation files import this namespace; the first commit holds none of
    /// its types and no file uses one, so it carries only this namespace description.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
