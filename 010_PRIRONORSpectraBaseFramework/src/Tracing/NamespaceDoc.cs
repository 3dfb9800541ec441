namespace PRIRONOR.Spectra.BaseFramework.Tracing
{
    /// <summary>
    /// Tracing of the base framework. Parts import this namespace; the first commit holds none of
    /// its types and no file uses one, so it carries only this namespace description.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
