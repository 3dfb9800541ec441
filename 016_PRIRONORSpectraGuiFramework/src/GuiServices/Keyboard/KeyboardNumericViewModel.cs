namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Provides the data for a keyboard as used as start up and configuration numerik keyboard.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("KeyboardGenerator", "0.0.0.1")]
    public class KeyboardNumericViewModel : KeyboardViewModelBase
    {
        /// <summary>
        /// The type desciber for the <see cref="KeyboardNumericViewModel"/>.
        /// </summary>
        static readonly XamlBridge.Framework.Base.ITypeDescriptor<KeyboardNumericViewModel> TypeDescriptor;

        /// <summary>
        /// Initializes static members of the KeyboardNumericViewModel class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static KeyboardNumericViewModel()
        {
            TypeDescriptor = XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase.GetTypeDescriptor<KeyboardNumericViewModel>();

            // Register the buttons of the 3 x 4 grid
            for (int i = 0; i < 12; ++i)
            {
                int column = i % 4;
                int row = i / 4;

                string keyName = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Row{0}Column{1}Button", row, column);
                string propertyNameContent = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonContent", row, column);
                string propertyNameCommand = string.Format(System.Globalization.CultureInfo.CurrentCulture, "Row{0}Column{1}ButtonCommand", row, column);

                TypeDescriptor.MapProperty<string>(propertyNameContent, (viewModel) => viewModel.GetKeyContent(keyName));
                TypeDescriptor.MapProperty<XamlBridge.Framework.Input.ICommand>(propertyNameCommand, (viewModel) => viewModel.GetKeyCommand(keyName));
            }

            // Register the decimal point button
            TypeDescriptor.MapProperty<string>("DecimalPointButtonContent", (viewModel) => viewModel.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey("DecimalPointButton") != null ? viewModel.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey("DecimalPointButton").ShiftedValue : string.Empty);

            TypeDescriptor.Update();
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericViewModel class.
        /// </summary>
        /// <param name="context">The context of the View.</param>
        /// <param name="keyboardService">The keyboard functionality.</param>
        /// <param name="navigationRoot">The <see cref="INavigationRoot"/> instance.</param>
        public KeyboardNumericViewModel(IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot)
            : this(TypeDescriptor, context, keyboardService, navigationRoot)
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyboardNumericViewModel class.
        /// </summary>
        /// <param name="typeDescriptor">The derived type descriptor.</param>
        /// <param name="context">The context of the View.</param>
        /// <param name="keyboardService">The keyboard functionality.</param>
        /// <param name="navigationRoot">The <see cref="INavigationRoot"/> instance.</param>
        protected KeyboardNumericViewModel(XamlBridge.Framework.Base.ITypeDescriptor typeDescriptor, IContext context, IKeyboardService keyboardService, INavigationRoot navigationRoot)
            : base(typeDescriptor, context, keyboardService, navigationRoot)
        {
            this.InitializeCommands();
        }

        /// <summary>
        /// Gets the over hidden decimal point button
        /// </summary>
        public XamlBridge.Framework.Input.ICommand DecimalPointButtonCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the over hidden sign button
        /// </summary>
        public XamlBridge.Framework.Input.ICommand SignButtonCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the content of a button accessed by its internal <paramref name="keyName"/>.
        /// </summary>
        /// <param name="keyName">The name of the key.</param>
        /// <returns>The content of the button; otherwise an empty string.</returns>
        private string GetKeyContent(string keyName)
        {
            var key = this.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
            return key != null ? key.ShiftedValue : string.Empty;
        }

        /// <summary>
        /// Gets the command for a button accessed by its internal <paramref name="keyName"/>.
        /// </summary>
        /// <param name="keyName">The name of the key.</param>
        /// <returns>A command for the button.</returns>
        private ICommand GetKeyCommand(string keyName)
        {
            return new RelayCommand(() =>
            {
                var key = this.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey(keyName);
                this.HandleButtonClick(key);
            });
        }

        /// <summary>
        /// Initialize the command bindings.
        /// </summary>
        private void InitializeCommands()
        {
            this.DecimalPointButtonCommand = new RelayCommand(() =>
            {
                var key = this.ActiveKeyboardLanguage.ActiveKeyboardPage.GetKey("DecimalPointButton");
                this.InsertValue(key);
            });

            this.SignButtonCommand = new RelayCommand(() => XamlBridge.Framework.Controller.KeyboardController.Instance.ReverseSign());
        }

        /// <summary>
        /// Handles the button click event for a given key.
        /// </summary>
        /// <param name="key">The key that was clicked.</param>
        private void HandleButtonClick(Key key)
        {
            this.InsertValue(key);
        }

        /// <summary>
        /// Enters this context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            KeyboardLanguages keyboardLanguages = this.KeyboardService.BuiltInKeyboardLanguages;

            if (this.Context.Key.Equals(ContextKeys.KeyboardNumericDecimalContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericDecimal;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericDecimalViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericDecimalUncheckedContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericDecimal;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericDecimalUncheckedViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericDecimalSignedContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericDecimalSigned;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericDecimalSignedViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericDecimalUnitContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericDecimalSigned;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericDecimalUnitViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericDecimalSignedUnitContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericDecimalSigned;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericDecimalSignedUnitViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericIntegerContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericInteger;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericIntegerViewKey, navigationTicket);
            }
            else if (this.Context.Key.Equals(ContextKeys.KeyboardNumericIntegerSignedContextKey))
            {
                this.ActiveKeyboardLanguage = keyboardLanguages.NumericIntegerSigned;
                this.ActiveKeyboardLanguage.ActiveKeyboardPage = this.ActiveKeyboardLanguage.Page1;
                this.OnEnterContext(ViewKeys.KeyboardNumericIntegerSignedViewKey, navigationTicket);
            }
            else
            {
                base.OnEnterContext(navigationTicket);
            }
        }

        /// <summary>
        /// Gets the content of the decimal point button.
        /// </summary>
        public string DecimalPointButtonContent
        {
            get
            {
                return this.GetKeyContent("DecimalPointButton");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 0, column 0.
        /// </summary>
        public string Row0Column0ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row0Column0Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 0, column 0.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row0Column0ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row0Column0Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 0, column 1.
        /// </summary>
        public string Row0Column1ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row0Column1Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 0, column 1.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row0Column1ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row0Column1Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 0, column 2.
        /// </summary>
        public string Row0Column2ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row0Column2Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 0, column 2.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row0Column2ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row0Column2Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 0, column 3.
        /// </summary>
        public string Row0Column3ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row0Column3Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 0, column 3.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row0Column3ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row0Column3Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 1, column 0.
        /// </summary>
        public string Row1Column0ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row1Column0Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 1, column 0.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row1Column0ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row1Column0Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 1, column 1.
        /// </summary>
        public string Row1Column1ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row1Column1Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 1, column 1.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row1Column1ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row1Column1Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 1, column 2.
        /// </summary>
        public string Row1Column2ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row1Column2Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 1, column 2.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row1Column2ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row1Column2Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 1, column 3.
        /// </summary>
        public string Row1Column3ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row1Column3Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 1, column 3.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row1Column3ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row1Column3Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 2, column 0.
        /// </summary>
        public string Row2Column0ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row2Column0Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 2, column 0.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row2Column0ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row2Column0Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 2, column 1.
        /// </summary>
        public string Row2Column1ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row2Column1Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 2, column 1.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row2Column1ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row2Column1Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 2, column 2.
        /// </summary>
        public string Row2Column2ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row2Column2Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 2, column 2.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row2Column2ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row2Column2Button");
            }
        }

        /// <summary>
        /// Gets the content of the button in row 2, column 3.
        /// </summary>
        public string Row2Column3ButtonContent
        {
            get
            {
                return this.GetKeyContent("Row2Column3Button");
            }
        }

        /// <summary>
        /// Gets the command of the button in row 2, column 3.
        /// </summary>
        public XamlBridge.Framework.Input.ICommand Row2Column3ButtonCommand
        {
            get
            {
                return this.GetKeyCommand("Row2Column3Button");
            }
        }
    }
}
