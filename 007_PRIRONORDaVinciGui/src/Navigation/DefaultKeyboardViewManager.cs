/*
 * Maps the keyboard context names that callers request, which may be tied to a keyboard language,
 * onto registered keyboard context keys, and registers the keyboard views and view models those
 * keys lead to. RegisterNavigation picks small or large view types by screen width and registers
 * both sets under the same view keys, then binds each context key to its view key.
 * SetKeyboardLanguages builds the table that MapContextKey reads. Until SetKeyboardLanguages is
 * called the table is empty, so every lookup returns an empty string. MapContextKey tries a
 * language-specific entry first and then falls back to the language-neutral one.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Default navigation configuration for spectra terminals.
    /// On these terminals there are default keyboard view models/views.
    /// </summary>
    public class DefaultKeyboardViewManager : IKeyboardViewManager
    {
        /// <summary>
        /// Lookup table from a (language, context name) pair to a context key; a null language
        /// marks an entry that applies to any language. It is replaced as a whole on each
        /// SetKeyboardLanguages call rather than updated.
        /// </summary>
        private Dictionary<KeyboardContextMappingKey, string> _keyboardContexts;

        /// <summary>
        /// Initializes an instance of the DefaultKeyboardViewManager
        /// </summary>
        public DefaultKeyboardViewManager()
        {
            // Starts empty so MapContextKey can run before SetKeyboardLanguages without a null
            // table, returning an empty string for every request.
            _keyboardContexts = new Dictionary<KeyboardContextMappingKey, string>();
        }

        /// <summary>
        /// Sets the keyboard languages.
        /// </summary>
        /// <param name="keyboardLanguages">The keyboard languages.</param>
        public void SetKeyboardLanguages(KeyboardLanguages keyboardLanguages)
        {
            // Each "Wizard" name maps to the same context key as its plain counterpart, so wizard
            // and normal input share views and view models. Only Alphanumeric and
            // AlphanumericWizard have a Russian-specific entry; every other language, and every
            // other context, falls through to the null-language entries. Duplicate keys in this
            // initializer would throw ArgumentException from Dictionary.Add when the table is
            // built.
            _keyboardContexts = new Dictionary<KeyboardContextMappingKey, string>
            {
                { new KeyboardContextMappingKey(null, "Alphanumeric"), ContextKeys.KeyboardAlphanumericContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimal"), ContextKeys.KeyboardNumericDecimalContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalSigned"), ContextKeys.KeyboardNumericDecimalSignedContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalSignedUnit"), ContextKeys.KeyboardNumericDecimalSignedUnitContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalUnchecked"), ContextKeys.KeyboardNumericDecimalUncheckedContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalUnit"), ContextKeys.KeyboardNumericDecimalUnitContextKey },
                { new KeyboardContextMappingKey(null, "NumericInteger"), ContextKeys.KeyboardNumericIntegerContextKey },
                { new KeyboardContextMappingKey(null, "NumericIntegerSigned"), ContextKeys.KeyboardNumericIntegerSignedContextKey },

                { new KeyboardContextMappingKey(keyboardLanguages.Russian, "Alphanumeric"), ContextKeys.KeyboardAlphanumericRussianContextKey },

                { new KeyboardContextMappingKey(null, "AlphanumericWizard"), ContextKeys.KeyboardAlphanumericContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalWizard"), ContextKeys.KeyboardNumericDecimalContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalSignedWizard"), ContextKeys.KeyboardNumericDecimalSignedContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalSignedUnitWizard"), ContextKeys.KeyboardNumericDecimalSignedUnitContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalUncheckedWizard"), ContextKeys.KeyboardNumericDecimalUncheckedContextKey },
                { new KeyboardContextMappingKey(null, "NumericDecimalUnitWizard"), ContextKeys.KeyboardNumericDecimalUnitContextKey },
                { new KeyboardContextMappingKey(null, "NumericIntegerWizard"), ContextKeys.KeyboardNumericIntegerContextKey },
                { new KeyboardContextMappingKey(null, "NumericIntegerSignedWizard"), ContextKeys.KeyboardNumericIntegerSignedContextKey },

                { new KeyboardContextMappingKey(keyboardLanguages.Russian, "AlphanumericWizard"), ContextKeys.KeyboardAlphanumericRussianContextKey },
            };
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

            switch (screenSize.Width)
            {
                // Only the width is checked, so a 480x272 screen and any other screen 480 wide
                // take the small views.
                case 480:
                    // Small and large registrations use identical view keys, so RegisterContexts
                    // below works unchanged for either screen size.
                    this.RegisterSmallViews(navigationRoot, frameName);
                    break;

                case 800:
                    this.RegisterLargeViews(navigationRoot, frameName);
                    break;

                // For any other width, for example 1024, the exception is thrown before
                // RegisterContexts runs, so no keyboard contexts get registered.
                default:
                    throw new NotSupportedException("This size of the screen is not supported by Spectra!");
            }

            // register contexts
            this.RegisterContexts(navigationRoot);
        }

        /// <summary>
        /// Uses no instance state; it reads only its arguments and static keys.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterSmallViews(INavigationRoot navigationRoot, string frameName)
        {
            //Collection for Keyboardview subframes - Subframe to popup-view.
#pragma warning disable S1021 // Variable declarations should be extracted from assignments
            string[] allowedFrameKeys;
#pragma warning restore S1021 // Variable declarations should be extracted from assignments

            // Frame key for the nested proposals popup. Only the alphanumeric view is given it, so
            // only that view may host the popup frame.
            allowedFrameKeys = new[]
            {
                "Keyboard.ProposalsPopUp",  // usage on nested frame - popup-view
            };

            // keyboard alphanumeric
            navigationRoot.RegisterView<KeyboardAlphanumericViewSmall>(ViewKeys.KeyboardAlphanumericViewKey, InstanceLifetime.PerApplication, frameName, allowedFrameKeys);
            // The Russian alphanumeric view gets no allowed frame keys, so it is registered
            // without the proposals popup subframe.
            navigationRoot.RegisterView<KeyboardAlphanumericRussianViewSmall>(ViewKeys.KeyboardAlphanumericRussianViewKey, InstanceLifetime.PerApplication, frameName);
            // The popup view goes into the "Keyboard.ProposalsPopUp" frame itself. This literal
            // must stay equal to the one in allowedFrameKeys, or the popup has no host.
            navigationRoot.RegisterView<KeyboardAlphanumericProposalsPopupViewSmall>(ViewKeys.KeyboardAlphanumericProposalsPopupViewKey, InstanceLifetime.PerApplication, "Keyboard.ProposalsPopUp");

            // keyboard numeric decimal
            navigationRoot.RegisterView<KeyboardNumericDecimalViewSmall>(ViewKeys.KeyboardNumericDecimalViewKey, InstanceLifetime.PerApplication, frameName);
            // Each numeric variant has its own view key even where the contexts below share a view
            // model type.
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedViewSmall>(ViewKeys.KeyboardNumericDecimalSignedViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalUnitViewSmall>(ViewKeys.KeyboardNumericDecimalUnitViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedUnitViewSmall>(ViewKeys.KeyboardNumericDecimalSignedUnitViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalUncheckedViewSmall>(ViewKeys.KeyboardNumericDecimalUncheckedViewKey, InstanceLifetime.PerApplication, frameName);

            // keyboard numeric integer
            navigationRoot.RegisterView<KeyboardNumericIntegerViewSmall>(ViewKeys.KeyboardNumericIntegerViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericIntegerSignedViewSmall>(ViewKeys.KeyboardNumericIntegerSignedViewKey, InstanceLifetime.PerApplication, frameName);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterLargeViews(INavigationRoot navigationRoot, string frameName)
        {
            //Collection for Keyboardview subframes - Subframe to popup-view.
#pragma warning disable S1021 // Variable declarations should be extracted from assignments
            string[] allowedFrameKeys;
#pragma warning restore S1021 // Variable declarations should be extracted from assignments

            // Same popup frame key as in RegisterSmallViews; the large layout differs only in the
            // view types registered.
            allowedFrameKeys = new[]
            {
                "Keyboard.ProposalsPopUp",  // usage on nested frame - popup-view
            };

            // keyboard alphanumeric
            navigationRoot.RegisterView<KeyboardAlphanumericView>(ViewKeys.KeyboardAlphanumericViewKey, InstanceLifetime.PerApplication, frameName, allowedFrameKeys);
            // As in the small layout, the Russian view is registered without the popup subframe.
            navigationRoot.RegisterView<KeyboardAlphanumericRussianView>(ViewKeys.KeyboardAlphanumericRussianViewKey, InstanceLifetime.PerApplication, frameName);
            // Registered into the nested popup frame named in allowedFrameKeys, mirroring the
            // small layout.
            navigationRoot.RegisterView<KeyboardAlphanumericProposalsPopupView>(ViewKeys.KeyboardAlphanumericProposalsPopupViewKey, InstanceLifetime.PerApplication, "Keyboard.ProposalsPopUp");

            // keyboard numeric decimal
            navigationRoot.RegisterView<KeyboardNumericDecimalView>(ViewKeys.KeyboardNumericDecimalViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedView>(ViewKeys.KeyboardNumericDecimalSignedViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalUnitView>(ViewKeys.KeyboardNumericDecimalUnitViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedUnitView>(ViewKeys.KeyboardNumericDecimalSignedUnitViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericDecimalUncheckedView>(ViewKeys.KeyboardNumericDecimalUncheckedViewKey, InstanceLifetime.PerApplication, frameName);

            // keyboard numeric integer
            navigationRoot.RegisterView<KeyboardNumericIntegerView>(ViewKeys.KeyboardNumericIntegerViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<KeyboardNumericIntegerSignedView>(ViewKeys.KeyboardNumericIntegerSignedViewKey, InstanceLifetime.PerApplication, frameName);
        }

        /// <summary>
        /// Every context key that SetKeyboardLanguages can return is registered here, so a
        /// non-empty result of MapContextKey always names a registered context.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterContexts(INavigationRoot navigationRoot)
        {
            // keyboard alphanumeric
            navigationRoot.RegisterContext<KeyboardAlphanumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardAlphanumericContextKey, new List<string> { ViewKeys.KeyboardAlphanumericViewKey });
            // Both alphanumeric contexts use KeyboardAlphanumericViewModel and differ only in the
            // view key, and so in the key layout shown.
            navigationRoot.RegisterContext<KeyboardAlphanumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardAlphanumericRussianContextKey, new List<string> { ViewKeys.KeyboardAlphanumericRussianViewKey });

            // keyboard numeric
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericIntegerContextKey, new List<string> { ViewKeys.KeyboardNumericIntegerViewKey });
            // All seven numeric contexts share KeyboardNumericViewModel; the integer, signed, unit
            // and unchecked variants are set apart only by their context and view keys.
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericIntegerSignedContextKey, new List<string> { ViewKeys.KeyboardNumericIntegerSignedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalUncheckedContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalUncheckedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalSignedContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalSignedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalUnitContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalUnitViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalSignedUnitContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalSignedUnitViewKey });

            // The proposals popup lives in its own scope, separate from the keyboard scope. This
            // lets it be shown alongside an active keyboard context, and MapContextKey never
            // returns its key.
            navigationRoot.RegisterContext<KeyboardAlphanumericProposalsViewModel>(ScopeKeys.KeyboardAlphanumericPopupScopeKey, ContextKeys.KeyboardAlphanumericProposalsPopupContextKey, new List<string> { ViewKeys.KeyboardAlphanumericProposalsPopupViewKey });
        }

        /// <summary>
        /// Maps the context key.
        /// </summary>
        /// <param name="activeKeyboardLanguage">The active keyboard language.</param>
        /// <param name="keyboardContext">The keyboard context.</param>
        /// <returns>
        /// the context mapping to the keyboard language and context
        /// </returns>
        public string MapContextKey(KeyboardLanguage activeKeyboardLanguage, string keyboardContext)
        {
            // Receives the value from whichever TryGetValue call succeeds.
            string contextKey;

            // first search for context with specific language
            if (this._keyboardContexts.TryGetValue(new KeyboardContextMappingKey(activeKeyboardLanguage, keyboardContext), out contextKey))
            {
                // Example: with Russian active and "AlphanumericWizard" requested, the Russian
                // entry matches here and the Russian alphanumeric context key is returned.
                return contextKey;
            }

            // second search for context on its own
            if (this._keyboardContexts.TryGetValue(new KeyboardContextMappingKey(null, keyboardContext), out contextKey))
            {
                // Example: with Russian active and "NumericInteger" requested, the first lookup
                // misses because no Russian entry exists for it. This fallback then finds the
                // null-language entry and returns the integer context key.
                return contextKey;
            }

            // Reached for context names not in the table, such as "Foo", or when
            // SetKeyboardLanguages has not been called yet; an empty string signals that no
            // mapping exists.
            return string.Empty;
        }
    }
}
