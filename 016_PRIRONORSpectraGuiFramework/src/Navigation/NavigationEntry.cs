/*
 * Holds a context key, settable only within this assembly.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation {
    public class NavigationEntry {
        public string ContextKey { get; internal set; }
    }
}
