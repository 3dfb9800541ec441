/*
 * Delegate type that builds a message string from a format and its arguments.
 */
namespace PRIRONOR.Spectra.BaseFramework
{
    public delegate string MessageFormatter(string format, params object[] args);
}
