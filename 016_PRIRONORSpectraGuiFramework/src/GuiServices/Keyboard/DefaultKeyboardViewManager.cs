/*
 * Maps keyboard requests to navigation context keys and registers the keyboard views and contexts
 * with a navigation root. SetKeyboardLanguages builds a table keyed by language and keyboard
 * context name, where a null language marks the entry used for any language. MapContextKey reads
 * that table, trying the active language before the null-language entry. RegisterNavigation picks
 * the small or large view classes from the screen width, registers them under shared view keys,
 * then registers the contexts that tie each view key to a view model in a scope. Every context key
 * the table yields is among the contexts registered in the keyboard scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// Implementation of <see cref="IKeyboardViewManager" />.
    /// </summary>
    public class DefaultKeyboardViewManager : IKeyboardViewManager
    {
        /// <summary>
        /// Lookup table from a language and keyboard context name to a context key.
        /// SetKeyboardLanguages replaces the whole instance rather than adding to it, so only the
        /// entries of the latest call survive.
        /// </summary>
        private Dictionary<KeyboardContextMappingKey, string> _keyboardContexts;

        public DefaultKeyboardViewManager()
        {
            // Starts empty so that MapContextKey, when called before SetKeyboardLanguages, finds
            // nothing and returns string.Empty instead of failing on a null field.
            _keyboardContexts = new Dictionary<KeyboardContextMappingKey, string>();
        }

        #region Implementation of IKeyboardViewManager
        /// <inheritdoc />
        public void SetKeyboardLanguages(KeyboardLanguages keyboardLanguages)
        {
            // The collection initializer calls Add for each pair, so two equal keys would throw
            // ArgumentException. Each Wizard name maps to the same context key as its plain
            // counterpart. Only Alphanumeric and AlphanumericWizard get an entry for the Russian
            // language, which sends them to the Russian context instead of the generic one.
            _keyboardContexts = new Dictionary<KeyboardContextMappingKey, string>
            {
                { new KeyboardContextMappingKey(null,"Alphanumeric"),ContextKeys.KeyboardAlphanumericContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimal"),ContextKeys.KeyboardNumericDecimalContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalSigned"),ContextKeys.KeyboardNumericDecimalSignedContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalSignedUnit"),ContextKeys.KeyboardNumericDecimalSignedUnitContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalUnchecked"),ContextKeys.KeyboardNumericDecimalUncheckedContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalUnit"),ContextKeys.KeyboardNumericDecimalUnitContextKey},
                { new KeyboardContextMappingKey(null,"NumericInteger"),ContextKeys.KeyboardNumericIntegerContextKey},
                { new KeyboardContextMappingKey(null,"NumericIntegerSigned"),ContextKeys.KeyboardNumericIntegerSignedContextKey},
                { new KeyboardContextMappingKey(keyboardLanguages.Russian,"Alphanumeric"),ContextKeys.KeyboardAlphanumericRussianContextKey},
                { new KeyboardContextMappingKey(null,"AlphanumericWizard"),ContextKeys.KeyboardAlphanumericContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalWizard"),ContextKeys.KeyboardNumericDecimalContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalSignedWizard"),ContextKeys.KeyboardNumericDecimalSignedContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalSignedUnitWizard"),ContextKeys.KeyboardNumericDecimalSignedUnitContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalUncheckedWizard"),ContextKeys.KeyboardNumericDecimalUncheckedContextKey},
                { new KeyboardContextMappingKey(null,"NumericDecimalUnitWizard"),ContextKeys.KeyboardNumericDecimalUnitContextKey},
                { new KeyboardContextMappingKey(null,"NumericIntegerWizard"),ContextKeys.KeyboardNumericIntegerContextKey},
                { new KeyboardContextMappingKey(null,"NumericIntegerSignedWizard"),ContextKeys.KeyboardNumericIntegerSignedContextKey},
                { new KeyboardContextMappingKey(keyboardLanguages.Russian,"AlphanumericWizard"),ContextKeys.KeyboardAlphanumericRussianContextKey},
            };
        }
        #endregion

        /// <inheritdoc />
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName, Size screenSize)
        {
            // Only the width selects the view set; the height of screenSize is never read, so
            // 480x272 and 480x800 both get the small views.
            switch (screenSize.Width)
            {
                case 480 :
                    // A width of 480 selects the classes with the Small suffix, which are
                    // registered under the same view keys as the large set.
                    RegisterSmallViews(navigationRoot, frameName);
                    break;
                case 800:
                    RegisterLargeViews(navigationRoot, frameName);
                    break;
                default :
                    // Any other width, such as 1024, throws here before RegisterContexts runs, so
                    // neither views nor contexts are registered on that root.
                    throw new NotSupportedException("This size of the screen is not supported by Spectra!");
            }

            // Reached only after one of the two view sets was registered. The contexts refer to
            // views by key and are the same for both screen sizes.
            RegisterContexts(navigationRoot); 
        }

        /// <summary>
        /// Registers the views small.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="frameName">Name of the frame.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterSmallViews(INavigationRoot navigationRoot, string frameName)
        {
            // The alphanumeric view declares the sub-frame "Keyboard.ProposalsPopUp", and the
            // proposals popup view is placed in a frame of that exact name, so the two literals
            // must stay identical.
            navigationRoot.RegisterView<KeyboardAlphanumericViewSmall>(ViewKeys.KeyboardAlphanumericViewKey, InstanceLifetime.PerApplication, frameName, new [] { "Keyboard.ProposalsPopUp" }, null);
            navigationRoot.RegisterView<KeyboardAlphanumericRussianViewSmall>(ViewKeys.KeyboardAlphanumericRussianViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardAlphanumericProposalsPopupViewSmall>(ViewKeys.KeyboardAlphanumericProposalsPopupViewKey, InstanceLifetime.PerApplication, "Keyboard.ProposalsPopUp", NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalViewSmall>(ViewKeys.KeyboardNumericDecimalViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedViewSmall>(ViewKeys.KeyboardNumericDecimalSignedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalUnitViewSmall>(ViewKeys.KeyboardNumericDecimalUnitViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedUnitViewSmall>(ViewKeys.KeyboardNumericDecimalSignedUnitViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalUncheckedViewSmall>(ViewKeys.KeyboardNumericDecimalUncheckedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericIntegerViewSmall>(ViewKeys.KeyboardNumericIntegerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericIntegerSignedViewSmall>(ViewKeys.KeyboardNumericIntegerSignedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
        }

        /// <summary>
        /// Registers the views large.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="frameName">Name of the frame.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterLargeViews(INavigationRoot navigationRoot, string frameName)
        {
            // Same pairing as in the small set: the proposals popup view registered two lines
            // below goes into the "Keyboard.ProposalsPopUp" sub-frame declared here.
            navigationRoot.RegisterView<KeyboardAlphanumericView>(ViewKeys.KeyboardAlphanumericViewKey, InstanceLifetime.PerApplication, frameName, new[] { "Keyboard.ProposalsPopUp" }, null);
            navigationRoot.RegisterView<KeyboardAlphanumericRussianView>(ViewKeys.KeyboardAlphanumericRussianViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardAlphanumericProposalsPopupView>(ViewKeys.KeyboardAlphanumericProposalsPopupViewKey, InstanceLifetime.PerApplication, "Keyboard.ProposalsPopUp", NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalView>(ViewKeys.KeyboardNumericDecimalViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedView>(ViewKeys.KeyboardNumericDecimalSignedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalUnitView>(ViewKeys.KeyboardNumericDecimalUnitViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalSignedUnitView>(ViewKeys.KeyboardNumericDecimalSignedUnitViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericDecimalUncheckedView>(ViewKeys.KeyboardNumericDecimalUncheckedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericIntegerView>(ViewKeys.KeyboardNumericIntegerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
            navigationRoot.RegisterView<KeyboardNumericIntegerSignedView>(ViewKeys.KeyboardNumericIntegerSignedViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys, null);
        }

        /// <summary>
        /// Registers the contexts.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RegisterContexts(INavigationRoot navigationRoot)
        {
            // Both alphanumeric contexts share KeyboardAlphanumericViewModel and differ only in
            // their view key. The seven numeric contexts that follow all use
            // KeyboardNumericViewModel, and each context lists exactly one view.
            navigationRoot.RegisterContext<KeyboardAlphanumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardAlphanumericContextKey, new List<string> { ViewKeys.KeyboardAlphanumericViewKey });
            navigationRoot.RegisterContext<KeyboardAlphanumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardAlphanumericRussianContextKey, new List<string> { ViewKeys.KeyboardAlphanumericRussianViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericIntegerContextKey, new List<string> { ViewKeys.KeyboardNumericIntegerViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericIntegerSignedContextKey, new List<string> { ViewKeys.KeyboardNumericIntegerSignedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalUncheckedContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalUncheckedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalSignedContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalSignedViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalUnitContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalUnitViewKey });
            navigationRoot.RegisterContext<KeyboardNumericViewModel>(ScopeKeys.KeyboardScopeKey, ContextKeys.KeyboardNumericDecimalSignedUnitContextKey, new List<string> { ViewKeys.KeyboardNumericDecimalSignedUnitViewKey });
            // The proposals popup is the only context in the popup scope and has no entry in the
            // mapping table, so MapContextKey never returns its key.
            navigationRoot.RegisterContext<KeyboardAlphanumericProposalsViewModel>(ScopeKeys.KeyboardAlphanumericPopupScopeKey, ContextKeys.KeyboardAlphanumericProposalsPopupContextKey, new List<string> { ViewKeys.KeyboardAlphanumericProposalsPopupViewKey });
        }

        /// <summary>
        /// Resolves a keyboard context name to a context key, preferring an entry for
        /// activeKeyboardLanguage and falling back to the language-independent one. The match
        /// depends on how KeyboardContextMappingKey compares. When it compares by its two values,
        /// the Russian language with "Alphanumeric" yields the Russian context key. The Russian
        /// language with "NumericInteger" misses the first lookup and yields the generic integer
        /// key. An unknown name yields string.Empty.
        /// </summary>
        public string MapContextKey(KeyboardLanguage activeKeyboardLanguage, string keyboardContext)
        {
            string contextKey;

            // The language-specific entry is tried first, so an override for the active language
            // wins over the generic entry with the same name.
            if (_keyboardContexts.TryGetValue(new KeyboardContextMappingKey(activeKeyboardLanguage, keyboardContext), out contextKey))
            {
                return contextKey;
            }

            // Falls back to the entry stored with a null language. A null activeKeyboardLanguage
            // makes this the same lookup as the first one.
            if (_keyboardContexts.TryGetValue(new KeyboardContextMappingKey(null, keyboardContext), out contextKey))
            {
                return contextKey;
            }

            // An unknown name, or a table not yet filled by SetKeyboardLanguages, ends here with
            // an empty string rather than null or an exception.
            return string.Empty;
        }
    }
}
