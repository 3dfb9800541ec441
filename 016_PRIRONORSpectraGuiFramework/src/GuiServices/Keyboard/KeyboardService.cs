using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard 
{
    /// <summary>
    /// Provides business logic for the keyboard.
    /// </summary>
    public class KeyboardService : IKeyboardService
    {
        /// <summary>
        /// The navigation root.
        /// </summary>
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Property backing field.
        /// </summary>
        private Collection<KeyboardLanguage> _keyboardLanguages;

        /// <summary>
        /// Property backing field.
        /// </summary>
        private KeyboardLanguage _activeKeyboardLanguage;

        /// <summary>
        /// Property backing field.
        /// </summary>
        private bool _isKeyboardShown;

        /// <summary>
        /// Property backing field.
        /// </summary>
        private bool _ignoreDefaultKeyOnLongPress;

        /// <summary>
        /// The current keyboard context key.
        /// </summary>
        private string _currentKeyboardKey;

        /// <summary>
        /// The navigation key of the current keyboard.
        /// </summary>
        private string _currentNavigationKey;

        /// <summary>
        /// The keyboard view managers.
        /// </summary>
        private List<IKeyboardViewManager> _viewManagers;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardService" /> class.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="viewManagers">The keyboard view managers.</param>
        /// <param name="keyboardPageFactory">The keyboard page factory.</param>
        internal KeyboardService(INavigationRoot navigationRoot, IEnumerable<IKeyboardViewManager> viewManagers, IKeyboardPageFactory keyboardPageFactory)
        {
            // The constructor is internal; instances are created through Initialize, which also
            // wires events and registers the service in the container.
            _navigationRoot = navigationRoot;
            BuiltInKeyboardLanguages = new KeyboardLanguages(keyboardPageFactory);
            CustomButtons = new Collection<CustomKeyboardButton>();
            // English is the starting language, so ActiveKeyboardLanguage is never null and the
            // setter's null check covers every later change.
            _activeKeyboardLanguage = this.BuiltInKeyboardLanguages.English;
            // The backing field already defaults to false, so this assignment raises no
            // IsKeyboardShownChanged event; it still runs the UI thread check, so construction
            // must happen on the UI thread.
            IsKeyboardShown = false;

            //Create view managers
            _viewManagers = viewManagers.ToList();
        }

        /// <summary>
        /// Activates the keyboard and navigate to the view/viewmodel pair according to the given context.
        /// </summary>
        /// <param name="contextKey">Context key identifying the keyboard.</param>
        /// <param name="dataContext">A binding source (typically a view model) to which the keyboard will be attached.</param>
        /// <param name="tag">A data needed by the keyboard consumer.</param>
        private void Activate(string contextKey, NotifyPropertyChangedBase dataContext, NotifyPropertyChangedBase tag)
        {
            // Activation touches navigation and raises events, so it is restricted to the UI
            // thread like every other state change here.
            CheckUiThread();
            // Only one keyboard is shown at a time: a visible keyboard is left first, which also
            // raises IsKeyboardShownChanged with false before the new one raises true.
            if (IsKeyboardShown)
            {
                Deactivate();
            }

            // These flags are derived only from the prefix and suffix of the context key, with
            // ordinal comparison, so case and culture never affect them; for example
            // "AlphanumericWizard" sets both.
            IsAlphanumericKeyboard = contextKey.StartsWith("Alphanumeric", StringComparison.Ordinal);
            IsWizardKeyboard = contextKey.EndsWith("Wizard", StringComparison.Ordinal);
            
            // The first manager that returns a non-empty navigation key wins; manager order
            // therefore decides priority when several managers map the same context key.
            string navigationKey = string.Empty;
            foreach (IKeyboardViewManager manager in this._viewManagers)
            {
                navigationKey = manager.MapContextKey(this.ActiveKeyboardLanguage, contextKey);
                if (!string.IsNullOrEmpty(navigationKey))
                {
                    break;
                }
            }

            // A context key that no manager maps is a configuration error, so it throws rather
            // than leaving the keyboard in a half-activated state.
            if (string.IsNullOrEmpty(navigationKey))
            {
                throw new InvalidOperationException(String.Format(
                                                        "Unable to map the given keyboard context {0} to a navigation context.", contextKey));
            }

            // The context key is stored before navigating because the hot swap in
            // ActiveKeyboardLanguage and ExecuteCustomButton1Command read it later.
            _currentKeyboardKey = contextKey;
            _currentNavigationKey = navigationKey;
            _navigationRoot.NavigateToContext(ScopeKeys.KeyboardScopeKey, navigationKey, new KeyboardNavigationTicket(dataContext, tag));

            // The shown flag is set only after navigation succeeds, so an exception from
            // NavigateToContext leaves it false.
            IsKeyboardShown = true;
        }

        /// <summary>
        /// Deactivates the keyboard and navigate away from the currently shown view/viewmodel pair.
        /// </summary>
        private void Deactivate()
        {
            CheckUiThread();
            // Leaving the keyboard scope is done even when no keyboard is shown; the flag setter
            // only raises its event on an actual change.
            _navigationRoot.LeaveContext(ScopeKeys.KeyboardScopeKey);
            IsKeyboardShown = false;
        }

        #region Events

        /// <summary>
        /// Occurs when the active keyboard switches between shown/hidden.
        /// </summary>
        public event EventHandler IsKeyboardShownChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the keyboard is shown.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown on incorrect thread usage.</exception>
        /// <value>
        /// <c>true</c> if the keyboard is shown; otherwise, <c>false</c>.
        /// </value>
        public bool IsKeyboardShown
        {
            get
            {
                // Reads are also restricted to the UI thread, so callers on worker threads must
                // marshal before even querying this flag.
                CheckUiThread();
                return _isKeyboardShown;
            }
            private set
            {
                CheckUiThread();
                // The event is raised only on a real change, so repeated Deactivate calls raise it
                // at most once.
                if (_isKeyboardShown != value)
                {
                    _isKeyboardShown = value;

                    //Notify interested clients...
                    var handler = IsKeyboardShownChanged;
                    if (handler != null)
                    {
                        handler.Invoke(this, new EventArgs());
                    }
                }
            }
	    }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore the key released command after a long press command is handled.
        /// </summary>
        /// <value>
        /// <c>true</c> if default key is ignored; otherwise, <c>false</c>.
        /// </value>
        /// <exception cref="InvalidOperationException">Thrown on incorrect thread usage.</exception>
        public bool IgnoreDefaultKeyOnLongPress
        {
            get
            {
                CheckUiThread();
                return _ignoreDefaultKeyOnLongPress;
            }

            set
            {
                CheckUiThread();
                _ignoreDefaultKeyOnLongPress = value;
            }
        }

        /// <summary>
        /// Gets the available languages for the keyboard in hosted mode.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown on incorrect thread usage.</exception>
        public Collection<KeyboardLanguage> KeyboardLanguages
        {
            get
            {
                CheckUiThread();

                // The list is built lazily on first access and then reused, so callers that modify
                // the returned collection change what later callers see.
                return _keyboardLanguages ?? (_keyboardLanguages = new Collection<KeyboardLanguage>
                {
                    BuiltInKeyboardLanguages.English,
                    BuiltInKeyboardLanguages.German,
                    BuiltInKeyboardLanguages.French,
                    BuiltInKeyboardLanguages.Spanish,
                    BuiltInKeyboardLanguages.Japanese,
                    BuiltInKeyboardLanguages.SimplifiedChinese,
                    BuiltInKeyboardLanguages.Russian,
                    BuiltInKeyboardLanguages.Czech,
                    BuiltInKeyboardLanguages.Polish,
                    BuiltInKeyboardLanguages.Hungarian
                });
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Initializes the keyboard service.
        /// </summary>
        /// <param name="frameName">The navigation framework frame to be used by this keyboard.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static void Initialize(string frameName, IEnumerable<IKeyboardViewManager> viewManagerList, IKeyboardPageFactory keyboardPageFactory, Size screenSize)
        {
            // Convenience overload using the default container and the navigation root registered
            // there; that root must already be registered.
            Initialize(IocContainer.Default, IocContainer.Default.GetInstance<INavigationRoot>(), frameName, viewManagerList, keyboardPageFactory, screenSize);
        }

        /// <summary>
        /// Initializes the keyboard service.
        /// </summary>
        /// <param name="frameName">The navigation framework frame to be used by this keyboard.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public static void Initialize(IocContainer container, INavigationRoot navigationRoot, string frameName, IEnumerable<IKeyboardViewManager> viewManagerList, IKeyboardPageFactory keyboardPageFactory, Size screenSize)
        {
            // Checked first so a wrong-thread call fails before any service is created or event
            // subscribed.
            CheckUiThread();

            // Creating the service here runs its constructor checks on the UI thread as well.
            var keyboardService = new KeyboardService(navigationRoot, viewManagerList, keyboardPageFactory);

            // Subscribe to keyboard controller events for activation/deactivation.
            KeyboardController.Instance.NavigateToKeyboardEvent += keyboardService.HandleKeyboardNavigationEvent;

            //Set screen height
            KeyboardController.Instance.SetScreenHeight(screenSize.Height);

            // Register views/view models according to the view manager.
            foreach (IKeyboardViewManager manager in keyboardService._viewManagers)
            {
                // Languages are handed to each manager before its navigation is registered, so
                // registration can rely on them.
                manager.SetKeyboardLanguages(keyboardService.BuiltInKeyboardLanguages);
                // Every manager registers its views, not only the one that will later map a given
                // context key.
                manager.RegisterNavigation(navigationRoot, frameName, screenSize);
            }

            // Register keyboard services.
            container.RegisterStaticInstance<IKeyboardService>(keyboardService);
            // Registered both by interface and by concrete type, so consumers can resolve either
            // one and receive the same instance.
            container.RegisterStaticInstance(keyboardService);
        }

        /// <summary>
        /// Processes the keyboard navigation events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyboardNavigationEventArgs"/> instance containing the event data.</param>
        private void HandleKeyboardNavigationEvent(object sender, EventArgs e)
        {
            // Events with other argument types are ignored rather than throwing, since the
            // controller event is typed as plain EventArgs.
            var eventArg = e as KeyboardNavigationEventArgs;
            if (eventArg == null)
            {
                return;
            }

            switch (eventArg.KeyboardActionType)
            {
                // Activate can throw InvalidOperationException for an unmapped context key; that
                // exception propagates to the controller that raised the event.
                case KeyboardActionType.Show:
                    string keyboardKey = eventArg.KeyboardIdentifier;
                    Activate(keyboardKey, eventArg.DataContext, eventArg.Tag);
                    break;
                case KeyboardActionType.Hide:
                    Deactivate();
                    break;
                // Unknown action types are ignored deliberately.
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides any keyboard if it's shown.
        /// </summary>
        public bool HideAnyKeyboard(bool confirmChanges)
        {
            CheckUiThread();
            // With no keyboard shown there is nothing to hide, so this reports success without
            // calling the controller.
            if (!IsKeyboardShown)
            {
                return true;
            }
            // The result comes from the controller, so a hide it refuses is reported as false;
            // confirmChanges is passed through unchanged.
            return KeyboardController.Instance.HideKeyboard(confirmChanges);
        }

        /// <summary>
        /// Gets or sets the built-in keyboard languages.
        /// </summary>
        /// <value>
        /// The built-in keyboard languages.
        /// </value>
        public KeyboardLanguages BuiltInKeyboardLanguages
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true if the active keyboard is Asian, otherwise returns false.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the active keyboard language is Asian; otherwise <c>false</c>.
        /// </value>
        public bool IsAsianKeyboard
        {
            // Identity comparison against the cached built-in instances: only Japanese and
            // SimplifiedChinese count, and a separately created language object with the same name
            // does not.
            get { return (ActiveKeyboardLanguage == this.BuiltInKeyboardLanguages.Japanese) || (ActiveKeyboardLanguage == this.BuiltInKeyboardLanguages.SimplifiedChinese); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is wizard keyboard.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is wizard keyboard, otherwise <c>false</c>.
        /// </value>
        public bool IsWizardKeyboard
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the active keyboard is alphanumeric.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the active keyboard is alphanumeric; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlphanumericKeyboard
        {
            get;
            private set;
        }

        /// <summary>
        /// Occurs when the active keyboard language changes.
        /// </summary>
        public event EventHandler ActiveKeyboardLanguageChanged;

        #region IKeyboardService Members

        /// <summary>
        /// Gets or sets the active keyboard language.
        /// </summary>
        /// <value>
        /// The active keyboard language.
        /// </value>
        /// <exception cref="InvalidOperationException">Thrown on incorrect thread usage.</exception>
        public KeyboardLanguage ActiveKeyboardLanguage
        {
            get
            {
                CheckUiThread();

                return _activeKeyboardLanguage;
            }
            set
            {
                CheckUiThread();

                // Null is rejected so IsAsianKeyboard and the hot swap logic always have a
                // language to compare.
                if (value == null)
                {
                    throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "The keyboard language cannot be null!"));
                }

                // Store the previous values.
                var previousActiveKeyboardLanguage = _activeKeyboardLanguage;
                // The previous Asian state must be captured before the field changes, because
                // IsAsianKeyboard reads the field.
                var previousIsAsianKeyboard = this.IsAsianKeyboard;

                // Update the active keyboard if required.
                bool isNewLanguage = !(_activeKeyboardLanguage == value);
                // The new value is stored even when it equals the old one, so the Asian input
                // reinitialization below also runs on a repeated assignment.
                _activeKeyboardLanguage = value;

                // Hosted synchronization.
                if (this.IsAsianKeyboard && !previousIsAsianKeyboard)
                {
                    OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Initialize();
                }
                else if (!this.IsAsianKeyboard)
                {
                    if (previousIsAsianKeyboard)
                    {
                        OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Cleanup();
                    }
                }

                // For any Asian language, including a switch from Japanese to Chinese or a
                // repeated assignment, the service is cleaned up, reinitialized and given the
                // language. This follows the initialize call above, so entering from a non-Asian
                // language initializes twice.
                if (this.IsAsianKeyboard)
                {
                    // Japanese is the fallback value; since IsAsianKeyboard is true only for these
                    // two languages, one of the branches below always assigns it.
                    AsianLanguage asianLanguage = AsianLanguage.Japanese;
                    if (this.ActiveKeyboardLanguage == this.BuiltInKeyboardLanguages.Japanese)
                    {
                        asianLanguage = AsianLanguage.Japanese;
                    }
                    else if (this.ActiveKeyboardLanguage == this.BuiltInKeyboardLanguages.SimplifiedChinese)
                    {
                        asianLanguage = AsianLanguage.Chinese;
                    }

                    OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Cleanup();
                    OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().Initialize();
                    OperatingSystemServicesLocator.Current.GetInstance<IAsianInputService>().SetLanguage(asianLanguage);
                }

                // Hot swap keyboards if required
                bool hotSwap = (previousActiveKeyboardLanguage == this.BuiltInKeyboardLanguages.Russian &&
                                 _activeKeyboardLanguage != this.BuiltInKeyboardLanguages.Russian) ||
                               (previousActiveKeyboardLanguage != this.BuiltInKeyboardLanguages.Russian &&
                                 _activeKeyboardLanguage == this.BuiltInKeyboardLanguages.Russian) ||
                               (previousIsAsianKeyboard && !IsAsianKeyboard);
                // Rebuilding only matters while a keyboard is visible; otherwise the next
                // activation picks up the new language.
                if (IsKeyboardShown && hotSwap)
                {
                    // The current keyboard's data context and tag are fetched so the rebuilt
                    // keyboard stays attached to the same consumer; if the view model is missing,
                    // both are passed as null.
                    KeyboardViewModelBase keyboardViewModel = this._navigationRoot.GetContextViewModel(
                        ScopeKeys.KeyboardScopeKey, this._currentNavigationKey) as KeyboardViewModelBase;

                    // A rebuild always opens an alphanumeric context (Russian or generic),
                    // whatever kind of keyboard was shown before.
                    Activate((_activeKeyboardLanguage == this.BuiltInKeyboardLanguages.Russian)
                        ? ContextKeys.KeyboardAlphanumericRussianContextKey
                        : ContextKeys.KeyboardAlphanumericContextKey,
                        keyboardViewModel != null ? keyboardViewModel.DataContext : null,
                        keyboardViewModel != null ? keyboardViewModel.Tag : null);
                }
    
                // Fire event if required.
                if (isNewLanguage)
                {
                    var handler = ActiveKeyboardLanguageChanged;
                    if (handler != null)
                    {
                        handler.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Enable a play sound option whenever a keyboard key is pressed.
        /// </summary>
        /// <param name="soundResource">The sound to play.</param>
        public void EnableKeyPressSound(byte[] soundResource)
        {
            // No UI thread check here; the sound bytes are passed straight to the controller.
            KeyboardController.Instance.EnableKeyPressSound(soundResource);
        }

        /// <summary>
        /// Disables a play sound option whenever a keyboard key is pressed.
        /// </summary>
        public void DisableKeyPressSound()
        {
            KeyboardController.Instance.DisableKeyPressSound();
        }

        /// <summary>
        /// Gets the custom buttons.
        /// </summary>
        /// <value>
        /// The custom buttons.
        /// </value>
        public Collection<CustomKeyboardButton> CustomButtons
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is suspended.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is suspended; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuspended
        {
            get;
            private set;
        }

        /// <summary>
        /// Sets the current text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="closeKeyboard">if set to <c>true</c> [close keyboard].</param>
        /// <returns><c>true</c> if the keyboard was shown; otherwise, <c>false</c>.</returns>
        public bool SetText(string text, bool closeKeyboard)
        {
            // When no keyboard is shown the text is dropped and false is returned, so callers can
            // tell that nothing was applied.
            if (!this.IsKeyboardShown)
            {
                return false;
            }

            KeyboardController.Instance.SetText(text);

            if (closeKeyboard)
            {
                // The hide result is ignored; the return value only says that the text was
                // delivered.
                KeyboardController.Instance.HideKeyboard(true);
            }

            return true;
        }
        /// <summary>
        /// Suspends the keyboard.
        /// </summary>
        public void SuspendKeyboard()
        {
            // The flag is set before the controller call, so it reads true even if Suspend throws.
            IsSuspended = true;
            KeyboardController.Instance.Suspend();
        }

        /// <summary>
        /// Resumes the keyboard.
        /// </summary>
        public void ResumeKeyboard()
        {
            IsSuspended = false;
            KeyboardController.Instance.Resume();
        }

        /// <summary>
        /// Checks if the current method will be called from the UI thread.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown if the UI thread checks fails.</exception>
        private static void CheckUiThread()
        {
            // Uses the application dispatcher, so an Application with a dispatcher must exist
            // before any member that calls this.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Navigation framework must be used on UI thread.");
            }
        }

        /// <summary>
        /// Handles a custom button press and invokes the command of the button.
        /// </summary>
        public void ExecuteCustomButton1Command(int buttonId)
        {
            // A button id with no matching button is ignored silently, though the selected item
            // may still be read below.
            CustomKeyboardButton customButton = CustomButtons.FirstOrDefault(b => b.Id == buttonId);

            var args = string.Empty;

            // For context keys containing "Unit", the selected item from the controller becomes
            // the command argument; otherwise an empty string is passed. This throws if no
            // keyboard was ever activated, because the key is still null.
            if (_currentKeyboardKey.Contains("Unit"))
            {
                args = KeyboardController.Instance.GetSelectedItem();
            }

            if (customButton != null)
            {
                customButton.Command(buttonId, args);
            }
        }
        #endregion

        #endregion
    }
}
