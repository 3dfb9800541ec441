/*
 * Declares a NavigatableView subclass with only a parameterless constructor; the attribute
 * silences the casing rule for the Rs part of its name.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Rs")]
    public class SystemSettingsPeripheralRs232ContentView : NavigatableView
    {
        public SystemSettingsPeripheralRs232ContentView()
        {
        }
    }
}
