/*
 * Parser states: inside a command, at its ending, or error.
 */
namespace PRIRONOR.Spectra.PellaLix.Core
{
    public enum SicsParserState
    {
        InCommand,
        InCommandEnding,
        Error,
    }
}
