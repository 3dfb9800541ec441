using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This is a base class containing all input box properties that are common to controls that
    /// use a popup editor (<see cref="LabXButtonInputBoxViewModel"/>) and <see cref="LabXContainerScreenListInputBoxViewModel"/>.
    /// <see cref="LabXInputBoxViewModel" /> is not meant to be instantiated directly. However, it provides
    /// methods or may raise events that are specifically meant to be called or handled be derived classes.
    /// </summary>
    public abstract class LabXInputBoxViewModel : LabXButtonBaseViewModel
    {
        private bool _useWizardStyle;

        private string _coachmark;

        private readonly bool _usesPopupEditor;

        private IBarcodeGuiService _barcodeGuiService;

        private bool _isEditorShown;

        /// <summary>
        /// Registers the type specific properties of this class.
        /// </summary>
        /// <typeparam name="TViewModel"><see cref="LabXInputBoxViewModel" /> or a type derived from it.</typeparam>
        /// <param name="descriptor">The descriptor.</param>
        protected static void RegisterInputBoxPropertyMapping<TViewModel>(ITypeDescriptor<TViewModel> descriptor)
            where TViewModel : LabXInputBoxViewModel
        {
            // Base mappings must be registered first so every input box also exposes the common
            // button properties through the same descriptor.
            RegisterButtonBasePropertyMapping(descriptor);

            descriptor.MapProperty<string>("Coachmark", model => model.Coachmark);
            descriptor.MapProperty<bool>("UseWizardStyle", model => model.UseWizardStyle);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXInputBoxViewModel" /> class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="index">The index of the button input box. Negative indices are used for buttons that are part of a dialog.</param>
        /// <param name="usesPopupEditor">If set to <c>true</c> the input box will use a popup editor for user input.</param>
        protected LabXInputBoxViewModel(ITypeDescriptor typeDescriptor, int index, bool usesPopupEditor)
            : base(typeDescriptor, index, ButtonGroup.If)
        {
            // Only popup-editor boxes get a barcode service; for others the field stays null, and
            // the register and unregister helpers then do nothing.
            _usesPopupEditor = usesPopupEditor;
            if (_usesPopupEditor)
            {
                // The service is resolved once per instance at construction, so a service
                // registered later with the locator is not picked up.
                _barcodeGuiService = ServiceLocator.Default.GetInstance<IBarcodeGuiService>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this control should be drawn as wizard style or system style.
        /// </summary>
        /// <value><c>true</c> to use wizard style; otherwise <c>false</c>.</value>
        public bool UseWizardStyle
        {
            get
            {
                return _useWizardStyle;
            }
            set
            {
                // The change hook runs only on a real change and after the notification, so
                // derived classes see the new value already set.
                if (_useWizardStyle != value)
                {
                    _useWizardStyle = value;
                    OnPropertyChanged("UseWizardStyle");
                    OnUseWizardStyleChanged();
                }
            }
        }

        /// <summary>
        /// Gets a string which should be drawn instead of the value field as a coachmark.
        /// This message guides the user.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Coachmark")]
        public string Coachmark
        {
            get
            {
                return _coachmark;
            }
            set
            {
                if (_coachmark != value)
                {
                    _coachmark = value;
                    OnPropertyChanged("Coachmark");
                }
            }
        }

        /// <summary>
        /// True only while a scanned barcode is being handled, so derived code can tell scanner
        /// input from touch input.
        /// </summary>
        protected bool IsBarcodeProcessingActive { get; private set; }

        public bool IsEditorShown
        {
            get
            {
                return _isEditorShown;
            }
            private set
            {
                if (value != _isEditorShown)
                {
                    _isEditorShown = value;
                    OnPropertyChanged("IsEditorShown");
                }
            }
        }

        /// <summary>
        /// Shows the editor (if input box uses one).
        /// </summary>
        public virtual void ShowEditor()
        {
            if (_usesPopupEditor)
            {
                // Boxes without a popup editor ignore this call and the flag stays false.
                IsEditorShown = true;
            }
        }

        /// <summary>
        /// Hides the editor (if input box uses one).
        /// <para>If input box is not editing then this method does nothing.</para>
        /// </summary>
        /// <param name="acceptInput">If set to <c>true</c> then the user input is accepted,
        /// otherwise the user input is rejected.</param>
        public virtual void HideEditor(bool acceptInput)
        {
            // This clears the flag even for boxes without a popup editor; acceptInput is not used
            // here and is left to overrides.
            IsEditorShown = false;
        }

        /// <summary>
        /// Called by the container screen when the user selects to start data entry on the input box.
        /// </summary>
        public override void OnBeginEdit()
        {
            // The flag is set before the base call so listeners already see the editor as shown
            // when editing begins.
            IsEditorShown = true;
            base.OnBeginEdit();

            // Subscribing per edit session means only the box being edited receives scans;
            // OnEndEdit and OnCancelEdit must unsubscribe to keep handlers from piling up.
            RegisterBarcodeProcessingIfSupported();
        }

        /// <summary>
        /// Called by the container screen when the user selects a different input box or command button.
        /// </summary>
        public override void OnEndEdit()
        {
            // Unsubscribing first stops a scan arriving during teardown from reaching a box that
            // is leaving edit mode.
            UnregisterBarcodeProcessingIfSupported();
            base.OnEndEdit();

            IsEditorShown = false;
        }

        /// <summary>
        /// Called by the container screen when the user cancels data entry, such as pressing Escape.
        /// </summary>
        public override void OnCancelEdit()
        {
            UnregisterBarcodeProcessingIfSupported();
            base.OnCancelEdit();

            IsEditorShown = false;
        }

        /// <summary>
        /// Registers the barcode processing handler if this control uses a popup editor.
        /// </summary>
        /// <remarks>
        /// Called when editing of an input box starts.
        /// </remarks>
        protected void RegisterBarcodeProcessingIfSupported()
        {
            if (_barcodeGuiService != null)
            {
                _barcodeGuiService.ProcessBarcode += HandleProcessBarcode;
            }
        }

        /// <summary>
        /// Unregisters the barcode processing handler if this control uses a popup editor.
        /// </summary>
        /// <remarks>
        /// Called when editing of an input box ends.
        /// </remarks>
        protected void UnregisterBarcodeProcessingIfSupported()
        {
            if (_barcodeGuiService != null)
            {
                _barcodeGuiService.ProcessBarcode -= HandleProcessBarcode;
            }
        }

        private void HandleProcessBarcode(object sender, ProcessBarcodeEventArgs e)
        {
            // The finally block resets the flag even if ProcessBarcode throws, so a failed scan
            // does not leave it stuck at true.
            IsBarcodeProcessingActive = true;
            try
            {
                if (ProcessBarcode(e.Barcode))
                {
                    // The flag is set only on success; an unhandled barcode stays unprocessed so
                    // other handlers can still see it.
                    e.IsProcessed = true;
                }
            }
            finally
            {
                IsBarcodeProcessingActive = false;
            }
        }

        /// <summary>
        /// Processes the given barcode string, from the hardware barcode scanner.
        /// </summary>
        /// <remarks>
        /// This implementation reports the barcode string as a new user input.
        /// </remarks>
        /// <returns>Flag, if the given barcode string could be processed and reported as a user input.</returns>
        protected virtual bool ProcessBarcode(string barcode)
        {
            // Boxes without a popup editor refuse scanner input, so the event stays unprocessed.
            if (!_usesPopupEditor)
            {
                return false;
            }

            // The barcode is reported first and the editor is hidden after, with acceptInput
            // false. The scanned value therefore goes through NotifyInput and not through the
            // editor's accept path.
            NotifyInput(barcode, true, false);
            HideEditor(false);

            return true;
        }

        protected virtual void OnUseWizardStyleChanged()
        {
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Hiding the editor on dispose clears IsEditorShown. The barcode handler is
                // removed before the service is dropped.
                HideEditor(false);

                UnregisterBarcodeProcessingIfSupported();
                _barcodeGuiService = null;
            }
            base.Dispose(disposing);
        }
    }
}
