/*
 * Function keys F1 to F12 as values 1 to 12, with no zero member.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Turns off the analyzer rule that asks for a zero member, since the numbering starts at F1 =
    /// 1.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum KeyCode
    {
        F1 = 1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
        F11,
        F12,
    }
}
