using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// Navigation data specialization for the keyboard.
    /// </summary>
    public class KeyboardNavigationTicket : NavigationTicket
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardNavigationTicket"/> class.
        /// </summary>
        /// <param name="dataContext">The dataContext of the requesting dialog.</param>
        /// <param name="tag">An contextual data bag.</param>
        public KeyboardNavigationTicket(NotifyPropertyChangedBase dataContext, NotifyPropertyChangedBase tag)
        {
            // Both values are stored as given and may be null; the base ticket gets a null
            // AnimationName and the Auto trigger.
            this.DataContext = dataContext;
            this.Tag = tag;
        }

        /// <summary>
        /// Gets the dataContext element of the dialog requesting the keyboard.
        /// </summary>
        public NotifyPropertyChangedBase DataContext { get; private set; }

        /// <summary>
        /// Gets a an additional pretty unspecified tag.
        /// </summary>
        public NotifyPropertyChangedBase Tag { get; private set; }
    }
}
