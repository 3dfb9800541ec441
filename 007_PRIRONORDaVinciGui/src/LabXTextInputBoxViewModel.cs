namespace PRIRONOR.DaVinci.Gui
{
    #region Directives

    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    
    #endregion
    
    /// <summary>
    /// Defines an implementation of the <see cref="LabXInputBoxViewModel" /> type that represents a
    /// simple text input box.
    /// </summary>
    public class LabXTextInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Constants and Fields

        private static readonly ITypeDescriptor<LabXTextInputBoxViewModel> TypeDescriptor;

        private string _valueString;

        private int _lineCount;
        private int _height;
        private bool _isMultiline;
        private bool _useReadOnlyAppearance;

        private readonly string _keyboardLayout;

        private bool _isKeyboardShown;
        private string _verticalContentAlignment;

        #endregion

        #region Constructors and Destructors

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Difficult to break apart.", Scope = "member")]
        static LabXTextInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXTextInputBoxViewModel>();

            // Register minimal custom mappings that are required for this infrastructure step.
            RegisterInputBoxPropertyMapping(TypeDescriptor);
            // ValueString is two-way, so text typed in the view is written back here and later
            // reported by NotifyInput.
            TypeDescriptor.MapProperty("ValueString", model => model.ValueString, (model, s) => model.ValueString = s);
            TypeDescriptor.MapProperty("Height", model => model.Height);
            TypeDescriptor.MapProperty("IsMultiline", model => model.IsMultiline);
            TypeDescriptor.MapProperty("UseReadOnlyAppearance", model => model.UseReadOnlyAppearance);

            TypeDescriptor.MapProperty(
                "KeyboardLayout",
                model => model.KeyboardLayout);

            // Two-way, so the view can clear this flag when the keyboard closes on its own.
            TypeDescriptor.MapProperty(
                "IsKeyboardShown",
                model => model.IsKeyboardShown,
                (model, value) => model.IsKeyboardShown = value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXTextInputBoxViewModel" /> class.
        /// </summary>
        /// <param name="index">The index of the button in the button fields.</param>
        public LabXTextInputBoxViewModel(int index)
            : base(TypeDescriptor, index, true)
        {
            _lineCount = 1;
            // The single-line height; it must match the value that LineCount sets for one line.
            _height = 52;
            _keyboardLayout = "Alphanumeric";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public string ValueString
        {
            get
            {
                return _valueString;
            }

            set
            {
                if (value != _valueString)
                {
                    _valueString = value;
                    this.OnPropertyChanged("ValueString");
                }
            }
        }

        /// <summary>
        /// Setting this also sets Height and IsMultiline; zero or negative values are treated like
        /// a single line.
        /// </summary>
        protected int LineCount
        {
            get
            {
                return _lineCount;
            }

            set
            {
                if (_lineCount == value)
                {
                    return;
                }

                _lineCount = value;

                // For one line, 52 equals 26 * 2, so heights keep growing in 26-pixel steps. For
                // example, 3 lines gives 26 * 4 = 104.
                if (_lineCount <= 1)
                {
                    Height = 52;
                }
                else
                {
                    // The displayed text is two pixel larger on each side than the control itself, that's why we increase the height. 
                    Height = 26 * (_lineCount + 1);
                }
                
                IsMultiline = _lineCount > 1;
            }
        }

        /// <summary>
        /// Gets or sets whether the control is displaying multiple lines. 
        /// </summary>
        public bool IsMultiline
        {
            get
            {
                return _isMultiline;
            }

            set
            {
                if (_isMultiline != value)
                {
                    _isMultiline = value;
                    this.OnPropertyChanged("IsMultiline");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the textbox is displayed in read only appearance.
        /// </summary>
        public bool UseReadOnlyAppearance
        {
            get
            {
                return _useReadOnlyAppearance;
            }

            set
            {
                if (_useReadOnlyAppearance != value)
                {
                    _useReadOnlyAppearance = value;
                    this.OnPropertyChanged("UseReadOnlyAppearance");
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the content.
        /// </summary>
        public string VerticalContentAlignment
        {
            get
            {
                return _verticalContentAlignment;
            }

            set
            {
                if (_verticalContentAlignment != value)
                {
                    _verticalContentAlignment = value;
                    OnPropertyChanged("VerticalContentAlignment");
                }
            }
        }

        /// <summary>
        /// Gets current keyboard layout.
        /// </summary>
        public string KeyboardLayout
        {
            get
            {
                // The wizard layout name is the base layout name plus "Wizard", for example
                // "AlphanumericWizard".
                if (!UseWizardStyle)
                {
                    return _keyboardLayout;    
                }

                return _keyboardLayout + "Wizard";
            }
        }

        /// <summary>
        /// Gets or sets whether a keyboard is shown for input.
        /// </summary>
        public bool IsKeyboardShown
        {
            get
            {
                return _isKeyboardShown;
            }

            set
            {
                if (value != _isKeyboardShown)
                {
                    _isKeyboardShown = value;
                    OnPropertyChanged("IsKeyboardShown");
                }
            }
        }

        /// <summary>
        /// Gets the height of the actual data template containing a text box;
        /// </summary>
        public int Height
        {
            get
            {
                return _height;
            }

            private set
            {
                if (value != _height)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Shows the entry specific editor / entry method.
        /// </summary>
        public override void ShowEditor()
        {
            base.ShowEditor();

            IsKeyboardShown = true;
        }

        /// <summary>
        /// Hides the entry specific editor / entry method on demand.
        /// </summary>
        public override void HideEditor(bool acceptInput)
        {
            base.HideEditor(acceptInput);

            // Hides the shared keyboard only if it is currently open, and passes acceptInput on so
            // the keyboard commits or discards its text.
            IKeyboardService keyboardService = ServiceLocator.Default.GetInstance<IKeyboardService>();

            if (keyboardService.IsKeyboardShown)
            {
                keyboardService.HideAnyKeyboard(acceptInput);
            }
        }

        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            IsKeyboardShown = false;

            // If in barcode mode do *not* notify on cancel (but instead wait for end of barcode processing events).
            // This is to prevent "empty" selections (for example: to fill mode)
            if (!IsBarcodeProcessingActive)
            {
                NotifyInput(ValueString, false, false);
            }
        }

        public override void OnEndEdit()
        {
            base.OnEndEdit();

            IsKeyboardShown = false;

            // Unlike a cancel, ending an edit always reports the value with the accepted flag set
            // to true.
            NotifyInput(ValueString, false, true);
        }

        #endregion

        /// <summary>
        /// Implementation of button update for the <see cref="LabXTextInputBoxViewModel" />
        /// button type.
        /// </summary>
        /// <param name="request">The <see cref="LabXButtonBase" /> request.</param>
        /// <param name="width">The width of the button.</param>
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            // Call base implementation.
            base.InternalUpdate(request, width);

            LabXTextInputBox request2 = request as LabXTextInputBox;

            // A null value becomes an empty string, so the view and NotifyInput never receive
            // null.
            ValueString = request2.Value ?? string.Empty;
            // A read-only appearance removes selectability, but it never makes a box selectable
            // that the base update marked as not selectable.
            IsSelectable = IsSelectable && !request2.ReadOnlyAppearance;
            UseReadOnlyAppearance = request2.ReadOnlyAppearance;

            // Sets Height and IsMultiline through the LineCount setter.
            LineCount = request2.Lines;

            // Multi-line text starts at the top of the box; a single line is centred vertically.
            VerticalContentAlignment = request2.Lines > 1 ? "Top" : "Center";

            // A coachmark is shown only while the button is in the Red state; any other state
            // clears it.
            Coachmark = (request.State == ButtonState.Red) ? request2.CoachmarkText : null;
        }

        protected override void OnUseWizardStyleChanged()
        {
            base.OnUseWizardStyleChanged();

            // KeyboardLayout is computed from UseWizardStyle, so the view must be told that it
            // changed too.
            OnPropertyChanged("KeyboardLayout");
        }

        #endregion
    }
}
