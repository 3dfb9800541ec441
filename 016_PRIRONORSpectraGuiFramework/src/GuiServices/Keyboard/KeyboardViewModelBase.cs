namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// The KeyboardViewModelBase class is the base class for a custom keyboard view model that allows
    /// by implementing different Custom Keyboard Buttons to have as much different KeyboardViews as likes.
    /// Within the ViewModel nearly all properties that are handing around with a custom keyboard are encapsulated. 
    /// You only have to set the active keyboard language (see SetActiveKeyboardLanguage) and set the IsShifted flag and it will behave as you expect.       
    /// In the XAML you only have to bind the keyboard inputs to the respective Command (i.e. Command="{Binding BackspaceCommand}" )
    /// </summary> 
    public class KeyboardViewModelBase : NavigatableViewModel
    {
        /// The dynamically created keyboard layout.
        private readonly ObservableCollection<KeyboardLanguage> _keyboards;

        /// A list of the actually available long press characters for the active keyboard layout.
        private PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<LongPressButtonViewModel> _activeLongPressCharacters;

        /// Specifies, if the backspace button is enabled or not
        private bool _backspaceButtonIsEnabled = true;

        /// The display identifier of the current keyboard language.
        private string _languageIdentifier;

        /// State of shift.
        private bool _isShifted;

        /// The currently active keyboard language.
        private KeyboardLanguage _activeKeyboardLanguage;

        /// Indicates whether the view model is active.
        private bool _isActive;

        /// The view key of the currently active keyboard.
        private string _currentViewKey;

        /// The visibility of the custom buttons
        private int _customButtonsVisibility;

        /// The icon path for the button one (regular case).
        private string _customButton1RegularImagePath;

        /// The icon path for the button one (pressed case).
        private string _customButton1PressedImagePath;

        /// The icon path for the button one (disabled case).
        private string _customButton1DisabledImagePath;

        /// Field which contains information on the validity of the current typed in text.
        private bool _textIsValid;

        /// <summary>
        /// Constructor that initializes a new instance of the KeyboardViewModelBase class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor of were the base class is instanciated. This paramter is ignored here as it is passed to one of the base classes</param>
        /// <param name="context">The context which is rendering right now. Default context is render by default if no binding to navigation models is given.</param>
        /// <param name="keyboardService">The keyboard service</param>
        /// <param name="navigationRoot">Navigation root forwarded to <see cref="NavigatableViewModel"/>.</param>
        public KeyboardViewModelBase(ITypeDescriptor typeDescriptor, IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, navigationRoot)
        {
            // Initialize fields.
            this.KeyboardService = keyboardService;

            _keyboards = new ObservableCollection<KeyboardLanguage>
                            {
                                this.KeyboardService.BuiltInKeyboardLanguages.English,
                                this.KeyboardService.BuiltInKeyboardLanguages.German, 
                                this.KeyboardService.BuiltInKeyboardLanguages.French, 
                                this.KeyboardService.BuiltInKeyboardLanguages.Japanese,
                                this.KeyboardService.BuiltInKeyboardLanguages.SimplifiedChinese,
                                this.KeyboardService.BuiltInKeyboardLanguages.NumericDecimal,
                                this.KeyboardService.BuiltInKeyboardLanguages.NumericInteger
                            };
            _keyboards.CollectionChanged += HandleKeyboardCollectionChanged;

            //// Initialize commands.
            this.BackspaceCommand = new RelayCommand(this.OnBackspace);

            // An empty insert on release makes the controller recalculate its state, such as the
            // shift level, without changing the text.
            this.BackspaceReleaseCommand = new RelayCommand(() => KeyboardController.Instance.Insert(string.Empty));
            this.ConfirmCommand = new RelayCommand(() => KeyboardController.Instance.HideKeyboard(true));
            // The Id 1 matches the custom button that is looked up by Id in OnEnterContext and
            // CustomButton1Visibility.
            this.CustomButton1Command = new RelayCommand(() => this.KeyboardService.ExecuteCustomButton1Command(1));
            this.CancelCommand = new RelayCommand(() =>
            {
                // Changes are discarded before the edit is cancelled.
                KeyboardController.Instance.DiscardChanges();
                KeyboardController.Instance.CancelEdit();
            });
            this.MoveCursorLeftCommand = new RelayCommand(() => KeyboardController.Instance.MoveCursorLeft(1));
            this.MoveCursorRightCommand = new RelayCommand(() => KeyboardController.Instance.MoveCursorRight(1));
            this.MoveCursorUpCommand = new RelayCommand(() => KeyboardController.Instance.MoveCursorUp(1));
            this.MoveCursorDownCommand = new RelayCommand(() => KeyboardController.Instance.MoveCursorDown(1));
            // An empty insert on release makes the controller recalculate its state without moving
            // the cursor or changing the text.
            this.MoveCursorReleaseCommand = new RelayCommand(() => KeyboardController.Instance.Insert(string.Empty));
        }

        /// <summary>
        /// Gets the Keyboard service.
        /// </summary>
        public IKeyboardService KeyboardService { get; private set; }

        /// <summary>
        /// The standard logic for inserting text.
        /// If the logic needs to be changed (or needs to be done differently in different (sub)keyboards)
        /// the InsertText method can be redefined.
        /// </summary>
        protected virtual void InsertText(string text)
        {
            KeyboardController.Instance.Insert(text);
        }

        /// <summary>
        /// the standard Logic behind the backspace.
        /// If the logic needs to be changed (or needs to be done defferently in different (sub)keyboards)
        /// the OnBackspace method can be redefined.
        /// </summary>
        protected virtual void OnBackspace()
        {
            KeyboardController.Instance.RemoveValueLeft(1);
        }

        /// <summary>
        /// Handles the event if the KeyboardLanguages collection is modified
        /// </summary>
        /// <param name="sender">the sender modifying the collection</param>
        /// <param name="e">event arguments about what kind of modification has been made</param>
        private void HandleKeyboardCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // When several languages are added at once, only the last one added becomes
                // active.
                KeyboardLanguage keyboardLanguage = e.NewItems[e.NewItems.Count - 1] as KeyboardLanguage;

                if (keyboardLanguage != null)
                {
                    this.ActiveKeyboardLanguage = keyboardLanguage;
                }
            }
            else
            {
                // Any action other than Add (remove, replace, move, reset) falls back to the first
                // keyboard. If the list is now empty, the active language stays as it was.
                if (_keyboards.Count > 0)
                {
                    this.ActiveKeyboardLanguage = _keyboards[0];
                }
            }
        }

        /// <summary>
        ///  The currently active keyboard language.
        /// </summary>
        public KeyboardLanguage ActiveKeyboardLanguage
        {
            get
            {
                return _activeKeyboardLanguage;
            }

            set
            {
                // This compares references, so a different but equal language instance still
                // counts as a change and raises notifications.
                if (!object.ReferenceEquals(value, _activeKeyboardLanguage))
                {
                    _activeKeyboardLanguage = value;

                    // A null property name tells bindings that every property changed, so all key
                    // contents refresh for the new language.
                    this.OnPropertyChanged(null);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the currently selected keyboard language and active keyboard page are an Asian keyboard.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsAsianKeyboard
        {
            get { return this.KeyboardService.IsAsianKeyboard; }
        }

        /// <summary>
        /// Gets a value indicating whether the currently selected keyboard language and activate keyboard page are the wizard keyboard.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsWizardKeyboard
        {
            get { return this.KeyboardService.IsWizardKeyboard; }
        }

        /// <summary>
        /// Gets a value indicating whether the currently selected keyboard language and activate keyboard page are numeric keyboard.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsAlphanumericKeyboard
        {
            get { return this.KeyboardService.IsAlphanumericKeyboard; }
        }

        /// <summary>
        /// Gets or sets the visibility of the custom keyboard buttons.
        /// </summary>
        public int CustomButtonsVisibility
        {
            get { return _customButtonsVisibility; }

            set
            {
                if (_customButtonsVisibility == value)
                {
                    return;
                }
                _customButtonsVisibility = value;
                // A change to the mask can affect both buttons, so notifications for both are
                // raised.
                OnPropertyChanged("CustomButton1Visibility");
                OnPropertyChanged("CustomButton2Visibility");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the first custom button is visible or not.
        /// </summary>
        public bool CustomButton1Visibility
        {
            // Bit 1 of the mask belongs to custom button 1. A value of 3 sets bits 1 and 2 and
            // shows both buttons, but only if the service defines a button with Id 1.
            get { return this.KeyboardService.CustomButtons.FirstOrDefault(b => b.Id == 1) != null && (this.CustomButtonsVisibility & 1) != 0; }
        }

        /// <summary>
        /// The icon path of the custom button (regular case)
        /// </summary>
        public string CustomButton1RegularImagePath
        {
            get { return _customButton1RegularImagePath; }

            set
            {
                if (_customButton1RegularImagePath == value)
                {
                    return;
                }
                _customButton1RegularImagePath = value;
                OnPropertyChanged("CustomButton1RegularImagePath");
            }
        }

        /// <summary>
        /// The icon path of the custom button (pressed case)
        /// </summary>
        public string CustomButton1PressedImagePath
        {
            get { return _customButton1PressedImagePath; }

            set
            {
                if (_customButton1PressedImagePath == value)
                {
                    return;
                }
                _customButton1PressedImagePath = value;
                OnPropertyChanged("CustomButton1PressedImagePath");
            }
        }

        /// <summary>
        /// The icon path of the custom button (disabled case)
        /// </summary>
        public string CustomButton1DisabledImagePath
        {
            get { return _customButton1DisabledImagePath; }

            set
            {
                if (_customButton1DisabledImagePath == value)
                {
                    return;
                }
                _customButton1DisabledImagePath = value;
                OnPropertyChanged("CustomButton1DisabledImagePath");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the keyboard is suspended.
        /// </summary>
        public bool IsSuspended
        {
            get { return this.KeyboardService.IsSuspended; }
        }

        /// <summary>
        /// Gets the active long press characters, or null if the view model is not active.
        /// </summary>
        public IEnumerable<LongPressButtonViewModel> ActiveLongPressCharacters
        {
            get
            {
                // Return null if the view model is currently not active.
                if (!_isActive)
                {
                    // Bindings get null while the overlay is inactive, because the collection is
                    // disposed when the context is left.
                    return null;
                }

                return _activeLongPressCharacters;
            }
        }

        /// <summary>
        /// get or set if the backsp button is enabled. The implementation of the Set method
        /// has to be called during the construction of the derived class
        /// </summary>
        public bool BackspaceButtonIsEnabled
        {
            get
            {
                return _backspaceButtonIsEnabled;
            }
            set
            {
                if (value != _backspaceButtonIsEnabled)
                {
                    _backspaceButtonIsEnabled = value;
                    base.OnPropertyChanged("BackspaceButtonIsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the backspace command.
        /// </summary>
        public ICommand BackspaceCommand { get; protected set; }

        /// <summary>
        /// Gets the backspace release command.
        /// </summary>
        public ICommand BackspaceReleaseCommand { get; set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        /// <summary>
        /// Gets the custom button one command.
        /// </summary>
        public ICommand CustomButton1Command { get; set; }

        /// <summary>
        /// Gets or sets the discard changes command.
        /// </summary>
        public ICommand DiscardChangesCommand { get; set; }

        /// <summary>
        /// Gets the move cursor left command.
        /// </summary>
        public ICommand MoveCursorLeftCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor right command.
        /// </summary>
        public ICommand MoveCursorRightCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor up command.
        /// </summary>
        public ICommand MoveCursorUpCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor down command.
        /// </summary>
        public ICommand MoveCursorDownCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor release command.
        /// </summary>
        public ICommand MoveCursorReleaseCommand { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the keyboard is shifted.
        /// </summary>
        public virtual bool IsShifted
        {
            get
            {
                return _isShifted;
            }
            
            set
            {
                if (value != _isShifted)
                {
                    _isShifted = value;

                    this.OnPropertyChanged("IsShifted");

                    // Also notifies every mapped property whose name contains one of these parts,
                    // so key captions, long-press hints and key visibilities follow the shift
                    // state.
                    RaisePropertyChanged(
                        new[]
                        {
                            "Content",
                            "LongPressHint",
                            "Visibility"
                        });

                    // Send a empty char in order to force the keyboard controller to
                    // calculate a new value for the shift level.
                    KeyboardController.Instance.Insert(string.Empty);
                }
            }
        }

        /// <summary>
        /// Sets the state of the shift button to the provided state. The raiseNotifyPropertyChanged parameter controls whether NPC events are sent or not.   
        /// This extra method is needed when resetting the shift state of the keyboard during a "switching context" event to prevent modification of the keyboard that is currently being shown.            
        /// </summary>
        public void SetIsShifted(bool isShifted, bool raiseNotifyPropertyChanged)
        {
            if (raiseNotifyPropertyChanged)
            {
                this.IsShifted = isShifted;
            }
            else
            {
                // Changes only the field. No notification is raised and no empty insert is sent,
                // so the keyboard on screen is not redrawn.
                _isShifted = isShifted;
            }
        }

        /// <summary>
        /// Gets or sets the language identifier of the active keyboard language.
        /// </summary>
        public string LanguageIdentifier
        {
            get
            {
                // The getter reads from the active language, not from the backing field, so the
                // two can differ until the setter runs.
                return ActiveKeyboardLanguage.KeyboardLanguageIdentifier;
            }

            set
            {
                if (value != _languageIdentifier)
                {
                    _languageIdentifier = value;

                    // Writes the identifier into the shared active language object, so every
                    // holder of that language sees the change.
                    ActiveKeyboardLanguage.KeyboardLanguageIdentifier = _languageIdentifier;

                    this.OnPropertyChanged("LanguageIdentifier");
                }
            }
        }

        /// <summary>
        /// Gets the switch keyboard command.
        /// </summary>
        public ICommand SwitchKeyboardCommand { get; protected set; }

        /// <summary>
        /// Gets the keyboards.
        /// </summary>
        public ObservableCollection<KeyboardLanguage> Keyboards
        {
            get
            {
                return _keyboards;
            }
        }

        /// <summary>
        /// Gets the data context of the edit control.
        /// </summary>
        public NotifyPropertyChangedBase DataContext { get; private set; }

        /// <summary>
        /// Gets additional information associated with this instance.
        /// </summary>
        public NotifyPropertyChangedBase Tag { get; private set; }

        /// <summary>
        /// Inserts a key to the text field.
        /// </summary>
        /// <param name="key">The key to insert.</param>
        public virtual void InsertValue(Key key)
        {
            // Uses the field rather than the virtual IsShifted property, so an override of the
            // property is not consulted here.
            this.InsertValue(key, _isShifted);
        }

        /// <summary>
        /// Inserts a key to the text field.
        /// </summary>
        /// <param name="key">The key to insert.</param>
        /// <param name="isShifted">Value indicating whether the shifted representation of the key should be added (<b>true</b>) or not (<b>false</b>).</param>
        public virtual void InsertValue(Key key, bool isShifted)
        {
            // The shift flag passed in chooses between the shifted value and the normal content of
            // the key.
            KeyboardController.Instance.Insert(isShifted ? key.ShiftedValue : key.Content);
        }

        /// <summary>
        /// When keyboard overlay gets active, remember the currently active view and display the keyboard instead.
        /// </summary>
        /// <param name="viewKey">The view key of the keyboard to show if a set of different keyboards is handled by the same keyboard overlay.</param>
        /// <param name="navigationTicket">Additional information about why the navigation is executed.</param>
        public void OnEnterContext(string viewKey, NavigationTicket navigationTicket)
        {
            // Each new edit session starts as valid until the controller reports a validation
            // result.
            this.TextIsValid = true;

            // The collection exists only between entering and leaving the context. It is recreated
            // here because OnLeaveContext disposes it and sets it to null.
            if (_activeLongPressCharacters == null)
            {
                _activeLongPressCharacters = new PRIRONOR.Spectra.XamlBridge.Framework.Collections.ObservableCollection<LongPressButtonViewModel>();
            }

            CustomKeyboardButton button = this.KeyboardService.CustomButtons.FirstOrDefault(b => b.Id == 1);
            // If there is no button with Id 1, the image paths from the previous session are kept.
            if (button != null)
            {
                this.CustomButton1RegularImagePath = button.RegularIconPath;
                this.CustomButton1PressedImagePath = button.PressedIconPath;
                this.CustomButton1DisabledImagePath = button.DisabledIconPath;
            }

            KeyboardNavigationTicket keyboardNavigationTicket = navigationTicket as KeyboardNavigationTicket;
            // Tickets that are not keyboard tickets clear DataContext and Tag, so no stale context
            // from an earlier edit remains.
            if (keyboardNavigationTicket != null)
            {
                this.DataContext = keyboardNavigationTicket.DataContext;
                this.Tag = keyboardNavigationTicket.Tag;
            }
            else
            {
                this.DataContext = null;
                this.Tag = null;
            }

            // Set before ShowView and before the notifications below, so bindings reading
            // ActiveLongPressCharacters get the collection rather than null.
            _isActive = true;

            // Specify a view key for using different keyboards at the same place or no view key for using a single keyboard at a place.
            if (!string.IsNullOrEmpty(viewKey))
            {
                _currentViewKey = viewKey;
                // The key is remembered so that OnLeaveContext hides the same view. With an empty
                // key, no view is shown and the previous key stays stored.
                this.ShowView(viewKey, navigationTicket);
            }

            // Listen to validate events
            KeyboardController.Instance.ValidatedEvent += OnInputValidated;

            // Notify data bindings.
            OnPropertyChanged("ActiveLongPressCharacters");
            // Notifications are raised only after activation, so the view reads the new state.
            OnPropertyChanged("IsWizardKeyboard");
        }

        /// <summary>
        /// When keyboard overlay gets active, remember the currently active view and display the keyboard instead.
        /// </summary>
        /// <param name="navigationTicket">Additional information about why the navigation is executed.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // An empty view key means a single keyboard is used in place, and no view is switched.
            this.OnEnterContext(string.Empty, navigationTicket);
        }

        /// <summary>
        /// When keyboard overlay gets inactive, hide the keyboard.
        /// </summary>
        /// <param name="navigationTicket">Additional information about why the navigation is executed.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Unregister from events.
            KeyboardController.Instance.ValidatedEvent -= OnInputValidated;

            // From here on, ActiveLongPressCharacters returns null and UpdateLongPressKeys does
            // nothing.
            _isActive = false;

            // Clear and dispose the active long press characters.
            if (_activeLongPressCharacters != null)
            {
                // The buttons are disposed first, then the collection itself, so neither outlives
                // the session.
                this.ClearActiveLongPressCharacters(true);

                _activeLongPressCharacters.Dispose();
                _activeLongPressCharacters = null;
            }

            this.DataContext = null;
            this.Tag = null;

            // Hides the view whose key was stored on the most recent entry that had a view key.
            this.HideView(_currentViewKey);
        }

        /// <summary>
        /// Handles a command to switch the keyboard.
        /// </summary>
        protected void HandleSwitchKeyboardCommand()
        {
            var index = Keyboards.IndexOf(ActiveKeyboardLanguage);
            // Moves to the next keyboard and wraps around after the last one. With seven
            // keyboards, index 6 goes back to 0. If the active language is not in the list,
            // IndexOf returns -1 and the pre-increment selects index 0.
            ActiveKeyboardLanguage = index == (Keyboards.Count - 1) ? Keyboards[0] : Keyboards[++index];

            // Set the language identifier to the newly active language.
            LanguageIdentifier = ActiveKeyboardLanguage.KeyboardLanguageIdentifier;

            // Force change of button content
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Sets the active keyboard language, adding it to the keyboards if needed, and updates all other properties that
        /// where connected to the version.
        /// </summary>
        public void SetActiveKeyboardLanguage(KeyboardLanguage keyboardLanguage)
        {
            if (keyboardLanguage == null)
            {
                // Null is rejected before it can reach the collection or become the active
                // language.
                throw new ArgumentException("Parameter can not be null!", "keyboardLanguage");
            }

            // This prevents duplicate entries, so switching cycles through each language only
            // once.
            if (!_keyboards.Contains(keyboardLanguage))
            {
                // The Add raises CollectionChanged, which already makes this language active, so
                // the assignment below is then a no-op.
                _keyboards.Add(keyboardLanguage);
            }
            
            // Needed when the language was already in the list, because no collection event fires
            // in that case.
            this.ActiveKeyboardLanguage = keyboardLanguage;
            
            // Force change of button content
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Updates the long press keys according to the styling given in the type configuration and the button name.
        /// </summary>
        /// <param name="buttonName">The name of the key to update.</param>
        protected void UpdateLongPressKeys(string buttonName)
        {
            this.UpdateLongPressKeys(buttonName, this.IsShifted);
        }

        /// <summary>
        /// Updates the long press keys according to the styling given in the type configuration and the button name.
        /// </summary>
        /// <param name="buttonName">The name of the key to update.</param>
        /// <param name="isShifted">Value indicating whether the shifted representation of the key should be added (<b>true</b>) or not (<b>false</b>).</param>
        protected void UpdateLongPressKeys(string buttonName, bool isShifted)
        {
            // Long-press keys are built only while the overlay is active.
            if (_activeLongPressCharacters == null)
            {
                return;
            }

            // Old buttons are removed without disposing them. Only leaving the context disposes
            // them.
            this.ClearActiveLongPressCharacters();

            Key key = this.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(buttonName);
            // Unknown key names and keys without long-press content leave the popup empty.
            if (key == null || !key.HasLongPressContent)
            {
                return;
            }

            // Unless the service says otherwise, the key's own character is offered as the first
            // long-press option.
            if (!this.KeyboardService.IgnoreDefaultKeyOnLongPress)
            {
                LongPressButtonViewModel longPressButtonViewModel = new LongPressButtonViewModel(isShifted, this);
                // Uses the shifted value if there is one, otherwise the content, otherwise an
                // empty string, so the Key never receives a null value.
                string keyValue = key.ShiftedValue ?? key.Content ?? string.Empty;
                longPressButtonViewModel.Key = new Key(keyValue, key.Content, "KeyOriginalValue");

                _activeLongPressCharacters.Add(longPressButtonViewModel);
            }

            // For keys which have long press content for normal and shifted state, set the shifted flag according to the current shift state.
            if (key.ContentLongPress != null && key.ShiftedValueLongPress != null)
            {
                // The shifted list is read at the same index as the content list, so it must have
                // at least as many entries as ContentLongPress.
                for (int i = 0; i < key.ContentLongPress.Count; i++)
                {
                    _activeLongPressCharacters.Add(
                        new LongPressButtonViewModel(isShifted, this) { Key = new Key(key.ShiftedValueLongPress[i] ?? string.Empty, key.ContentLongPress[i], "Key" + i) });
                }
            }

            // With only shifted long-press values, the options appear only while shifted.
            // Unshifted, the popup holds at most the default key.
            if (key.ContentLongPress == null)
            {
                if (isShifted && key.ShiftedValueLongPress != null)
                {
                    for (int i = 0; i < key.ShiftedValueLongPress.Count; i++)
                    {
                        _activeLongPressCharacters.Add(
                            new LongPressButtonViewModel(true, this) { Key = new Key(key.ShiftedValueLongPress[i] ?? string.Empty, null, "Key" + i) });
                    }
                }
            }

            // With only normal long-press values, the options appear only while unshifted.
            if (key.ShiftedValueLongPress == null && !isShifted && key.ContentLongPress != null)
            {
                for (int i = 0; i < key.ContentLongPress.Count; i++)
                {
                    _activeLongPressCharacters.Add(
                        new LongPressButtonViewModel(false, this) { Key = new Key(null, key.ContentLongPress[i] ?? string.Empty, "Key" + i) });
                }
            }
        }

        /// <summary>
        /// Clear the content of the collection which contains the active long press characters.
        /// </summary>
        /// <param name="dispose">A value indicating whether all long press buttons should be disposed (<b>true</b> or not (<b>false</b>).</param>
        protected void ClearActiveLongPressCharacters(bool dispose)
        {
            // Safe to call while inactive, because it does nothing when the collection is null.
            if (_activeLongPressCharacters != null)
            {
                _activeLongPressCharacters.Clear(dispose);
            }
        }

        /// <summary>
        /// Clear the content of the collection which contains the active long press characters.
        /// </summary>
        protected void ClearActiveLongPressCharacters()
        {
            this.ClearActiveLongPressCharacters(false);
        }

        /// <summary>
        /// Manually raises the property changed event on specific sub parts of the property name.
        /// E.g., if there is a property named MyExampleProperty raising the event for key parts a, b and c,
        /// would raise the event for all properties containing any of the specified parts (MyExampleProperty is contained for each specified part).
        /// This method can be useful when multiple properties have to be updated (for which are not handled by the main update mechanism), e.g., when changing the language.
        /// </summary>
        /// <param name="propertyNameParts">The different kind a part of the desired property names to raise the event for.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        protected void RaisePropertyChanged(params string[] propertyNameParts)
        {
            // This is a case-sensitive substring match against all mapped property names. A
            // property that matches several parts is still raised only once.
            IEnumerable<string> targetPropertyNames = TypeDescriptorObject.MappedProperties.Where(p => propertyNameParts.Any(p.Contains));
            List<string> propertyNames = targetPropertyNames.ToList();
            // Sorting gives the notifications a fixed order, independent of the mapping order.
            propertyNames.Sort();

            foreach (string propertyName in propertyNames)
            {
                this.OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Called when the input is validated.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">An instance of <see cref="KeyboardValidationEventArgs"/> containing the event data.</param>
        private void OnInputValidated(object sender, KeyboardValidationEventArgs e)
        {
            this.TextIsValid = e.IsValid;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text currently being edited is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if the text is valid; otherwise, <c>false</c>.
        /// </value>
        public bool TextIsValid 
        {
            get
            {
                return _textIsValid;
            }

            private set
            {
                if (_textIsValid != value)
                {
                    _textIsValid = value;
                    this.OnPropertyChanged("TextIsValid");
                }
            }
        }
    }
}
