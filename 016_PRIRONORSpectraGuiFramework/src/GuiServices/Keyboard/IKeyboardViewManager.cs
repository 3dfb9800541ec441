/*
 * Declares keyboard view setup: it receives the language set, registers with a navigation root, a
 * frame and a screen size, and maps a language plus a context to a key.
 */
using System.Drawing;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    public interface IKeyboardViewManager
    {
        void SetKeyboardLanguages(KeyboardLanguages keyboardLanguages);

        void RegisterNavigation(Navigation.INavigationRoot navigationRoot, string frameName, Size screenSize);

        string MapContextKey(KeyboardLanguage activeKeyboardLanguage, string keyboardContext);
    }
}
