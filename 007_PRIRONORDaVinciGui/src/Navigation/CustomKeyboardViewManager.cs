#region Using Directives
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;
#endregion

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Special navigation configuration for Spectra terminals.
    /// On these terminals there are special keyboard view models/views.
    /// </summary>
    public class CustomKeyboardViewManager : IKeyboardViewManager
    {
        /// <summary>
        /// Fixed at construction, so the layout choice does not follow the screenSize passed to
        /// RegisterNavigation.
        /// </summary>
        private readonly bool _hasTerminalSmallDisplay;
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomKeyboardViewManager" /> class.
        /// </summary>
        /// <param name="hasTerminalSmallDisplay">if set to <c>true</c> if the terminal has a small display, i.e. a resolution of 480x272 px</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public CustomKeyboardViewManager(bool hasTerminalSmallDisplay, INavigationRoot navigationRoot)
        {
            _hasTerminalSmallDisplay = hasTerminalSmallDisplay;
            _navigationRoot = navigationRoot;
        }

        /// <summary>
        /// Maps the context key.
        /// </summary>
        /// <param name="activeKeyboardLanguage">The active keyboard language.</param>
        /// <param name="keyboardContext">The keyboard context.</param>
        ///
        /// <returns>
        /// the context mapping to the keyboard language and context
        /// </returns>
        public string MapContextKey(KeyboardLanguage activeKeyboardLanguage, string keyboardContext)
        {
            // Only two context strings are recognised here; the active keyboard language is
            // ignored, so every language gets the same keyboards.
            if (string.Equals(keyboardContext, ContextKeys.CaptureDoorApertureKeyboard))
            {
                return ContextKeys.CaptureDoorApertureKeyboard;
            }
            // The milligram context has no registered context of its own: it reuses the capture
            // weight context and configures its view model before returning the key.
            if (string.Equals(keyboardContext, "CaptureWeightMilligramTwoNumericDecimals"))
            {
                // The cast requires the registered context to produce a
                // CaptureWeightKeyboardViewModel, as RegisterNavigation sets up;
                // GetContextViewModel must not be called before that registration.
                var captureWeightKeyboardViewModel =
                    (CaptureWeightKeyboardViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.KeyboardScopeKey, ContextKeys.CaptureWeightKeyboard);
                // Sets the unit to milligrams with two decimals before the key is returned, so the
                // keyboard opens already configured for this entry.
                captureWeightKeyboardViewModel.Prepare(WeightUnit.Milligram, 2);
                return ContextKeys.CaptureWeightKeyboard;
            }
            // An empty string means no custom keyboard handles the context.
            return string.Empty;
        }

        /// <summary>
        /// Registers the navigation.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="frameName">Name of the frame.</param>
        /// <param name="screenSize">Size of the screen.</param>
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName, Size screenSize)
        {
            // see IKeyboardViewManager.RegisterNavigation

            if (_hasTerminalSmallDisplay)
            {
                // Small displays get the Xsr layouts and larger ones the Xpr layouts; both
                // register under the same view keys, so the contexts below work for either.
                navigationRoot.RegisterView<CaptureDoorApertureKeyboardViewXsr>(ViewKeys.CaptureDoorApertureKeyboard, InstanceLifetime.PerApplication, FrameKeys.MainPageKeyboard);
                navigationRoot.RegisterView<CaptureWeightKeyboardViewXsr>(ViewKeys.CaptureWeightKeyboard, InstanceLifetime.PerApplication, FrameKeys.MainPageKeyboard);
            }
            else
            {
                navigationRoot.RegisterView<CaptureDoorApertureKeyboardViewXpr>(ViewKeys.CaptureDoorApertureKeyboard, InstanceLifetime.PerApplication, FrameKeys.MainPageKeyboard);
                navigationRoot.RegisterView<CaptureWeightKeyboardViewXpr>(ViewKeys.CaptureWeightKeyboard, InstanceLifetime.PerApplication, FrameKeys.MainPageKeyboard);
            }

            // Contexts are registered after the views they name, and each context maps to exactly
            // one view.
            navigationRoot.RegisterContext<CaptureDoorApertureKeyboardViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.CaptureDoorApertureKeyboard, new[] { ViewKeys.CaptureDoorApertureKeyboard });
            navigationRoot.RegisterContext<CaptureWeightKeyboardViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.CaptureWeightKeyboard, new[] { ViewKeys.CaptureWeightKeyboard });
        }

        /// <summary>
        /// Sets the keyboard languages.
        /// </summary>
        /// <param name="keyboardLanguages">The keyboard languages.</param>
        public void SetKeyboardLanguages(KeyboardLanguages keyboardLanguages)
        {
            // see IKeyboardViewManager.SetKeyboardLanguages
        }
    }
}
