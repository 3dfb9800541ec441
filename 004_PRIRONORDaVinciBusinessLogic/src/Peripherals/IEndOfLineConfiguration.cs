/*
 * Exposes one settable EndOfLine value; IPrinter and IPassThroughDevice both include it.
 */
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    public interface IEndOfLineConfiguration
    {
        EndOfLine EndOfLine { get; set; }
    }
}
