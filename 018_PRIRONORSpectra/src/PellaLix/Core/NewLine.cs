/*
 * Line terminator choices: carriage return plus line feed, carriage return alone, or line feed
 * alone. The suppressions stop the naming analyzer flagging the Cr and Lf abbreviations.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.PellaLix.Core
{
    public enum NewLine
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Cr")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Lf")]
        CrLf,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Cr")]
        Cr,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Lf")]
        Lf,
    }
}
