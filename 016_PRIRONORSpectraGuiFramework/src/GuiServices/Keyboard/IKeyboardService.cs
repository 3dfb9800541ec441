using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// On-screen keyboard and calculator service used by text input views.
    /// </summary>
    public interface IKeyboardService
    {
        /// <summary>
        /// Raised when the visibility of the keyboard changes
        /// </summary>
        event EventHandler IsKeyboardShownChanged;

        event EventHandler ActiveKeyboardLanguageChanged;

        /// <summary>
        /// Gets a flag indicating if the keyboard is currently shown
        /// </summary>
        bool IsKeyboardShown { get; }

        /// <summary>
        /// Gets a list of built in keyboard languages
        /// </summary>
        Collection<KeyboardLanguage> KeyboardLanguages { get; }

        /// <summary>
        /// Closes either the keyboard or the onscreen calculator
        /// </summary>
        /// <param name="confirmChanges">A value of type bool that specifies whether the entered keys should be confirmed or rejected when closed. This parameter is not applicable to the onscreen calculator and will be ignored.</param>
        /// <returns>A value of type bool indicating if the service has been hidden and the associated view models are performing a view transition</returns>
        bool HideAnyKeyboard(bool confirmChanges);

        /// <summary>
        /// Gets and sets the active keyboard language
        /// </summary>
        KeyboardLanguage ActiveKeyboardLanguage { get; set; }

        /// <summary>
        /// Enables the keypress sound and loads the sound resource.
        /// </summary>
        /// <param name="soundResource">The sound as binary resource (*.raw, PCM, 44 kHz, 16 bit, little endian).</param>
        void EnableKeyPressSound(byte[] soundResource);

        /// <summary>
        /// Disables the keypress sound and frees the sound resource.
        /// </summary>
        void DisableKeyPressSound();

        /// <summary>
        /// Buttons added to the keyboard beyond the built-in keys.
        /// </summary>
        Collection<CustomKeyboardButton> CustomButtons { get; }

        /// <summary>
        /// Sets some text in the service.
        /// <para>The text will be reflected in the current view model, which may be the parent or the child keyboard.</para>
        /// </summary>
        /// <param name="text">A value of type string containing the text to set.</param>
        /// <param name="closeKeyboard">A value of type bool that specifies whether the keyboard should be closed or not. This parameter is not applicable to the onscreen calculator and will be ignored.</param>
        /// <returns>A value of type bool indicating success or failure.</returns>
        bool SetText(string text, bool closeKeyboard);

        /// <summary>
        /// Suspends the keyboard and reactivates it when necessary, e.g. as soon as a modal pop window should be displayed. Not supported for TouchPanelType.OnscreenCalculator, it does nothing in this case!
        /// </summary>
        void SuspendKeyboard();

        /// <summary>
        /// Reactivates a keyboard that has been automatically been suspended by the service e.g. when a modal pop window was opened, not supported for TouchPanelType.OnscreenCalculator, it does nothing in this case!
        /// </summary>
        void ResumeKeyboard();

        [System.Obsolete("Use custom keyboard views and view models instead.")]
        void ExecuteCustomButton1Command(int buttonId);

        /// <summary>
        /// Gets a flag indicating if the service shows an asian keyboard
        /// </summary>
        bool IsAsianKeyboard { get; }

        /// <summary>
        /// Gets a flag indicating if the service shows an onscreen calculator
        /// </summary>
        bool IsWizardKeyboard { get; }

        /// <summary>
        /// True when the shown keyboard is the text keyboard rather than a numeric or calculator
        /// one.
        /// </summary>
        bool IsAlphanumericKeyboard { get; }

        /// <summary>
        /// Gets a flag indicating if the service is suspended
        /// </summary>
        bool IsSuspended { get; }

        /// <summary>
        /// When set, a long press does not produce the key's default character.
        /// </summary>
        bool IgnoreDefaultKeyOnLongPress { get; set; }

        /// <summary>
        /// Languages provided by the framework itself, as a typed collection rather than a list.
        /// </summary>
        KeyboardLanguages BuiltInKeyboardLanguages { get; }
    }
}
