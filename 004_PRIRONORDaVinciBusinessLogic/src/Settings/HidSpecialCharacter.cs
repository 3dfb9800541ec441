/*
 * Enumerates the special characters that the communication settings use as decimal delimiter,
 * field delimiter and end-of-line character for USB HID and SICS output.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Settings
{
    /// <summary>
    /// Describes special characters.
    /// </summary>
    public enum HidSpecialCharacter
    {
        /// <summary>NoCharacter</summary>
        NoCharacter,

        /// <summary>Comma</summary>
        Comma,

        /// <summary>Semicolon</summary>
        Semicolon,

        /// <summary>Punctuation mark</summary>
        Period,

        /// <summary>Tabulator</summary>
        Tabulator,

        /// <summary>CR + LF</summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "LineFeed")]
        CarriageReturnLineFeed,

        /// <summary>Carriage return</summary>
        CarriageReturn,

        /// <summary>Line feed</summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "LineFeed")]
        LineFeed,

        /// <summary>Enter</summary>
        Enter,

        /// <summary>Space</summary>
        Space,
        /// <summary>
        /// Members take implicit values counted from NoCharacter = 0, so Colon is 10 and XPlusx is
        /// 11; inserting a member earlier shifts both.
        /// </summary>
        Colon,
        XPlusx,
    }
}
