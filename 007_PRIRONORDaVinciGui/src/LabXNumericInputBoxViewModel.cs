/*
 * Numeric input box view model. Each update copies the value, prefix, suffix, capture-weight flag,
 * coachmark and keyboard type from the request. The value is formatted in the current culture. The
 * keyboard type combined with the wizard style selects the on-screen keyboard layout name, which
 * is recomputed whenever either changes. ShowEditor sets IsKeyboardShown, and HideEditor hides any
 * keyboard reported as shown by the keyboard service. Cancel and end edit both clear
 * IsKeyboardShown and report the value through NotifyInput, with commas turned into dots.
 */
using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;


namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// LabXNumericInputBoxViewModel .
    /// </summary>
    public class LabXNumericInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Static Members

        /// <summary>
        /// ValueString and IsKeyboardShown are mapped read/write for the binding layer; Prefix,
        /// Suffix, KeyboardLayout and CustomButtonId are read-only.
        /// </summary>
        private static readonly ITypeDescriptor<LabXNumericInputBoxViewModel> TypeDescriptor;

        #endregion

        #region Constructor

        static LabXNumericInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXNumericInputBoxViewModel>();
            RegisterInputBoxPropertyMapping(TypeDescriptor);
            TypeDescriptor.MapProperty(
                "ValueString",
                model => model.ValueString,
                (model, s) => model.ValueString = s);
            TypeDescriptor.MapProperty(
                "Prefix",
                model => model.Prefix);
            TypeDescriptor.MapProperty(
                "Suffix",
                model => model.Suffix);
            TypeDescriptor.MapProperty(
                "KeyboardLayout",
                model => model.KeyboardLayout);
            TypeDescriptor.MapProperty(
                "CustomButtonId",
                model => model.CustomButtonId);
            TypeDescriptor.MapProperty(
                "IsKeyboardShown",
                model => model.IsKeyboardShown,
                (model, value) => model.IsKeyboardShown = value);
        }

        public LabXNumericInputBoxViewModel(int index)
            : base(TypeDescriptor, index, true)
        {
            // Defaulting to DecimalSigned guarantees that UpdateKeyboardLayout has a supported
            // type, so KeyboardLayout is valid before the first update arrives.
            _requestedKeyboardType = NumericKeyboardType.DecimalSigned;
            UpdateKeyboardLayout();
        }

        #endregion

        #region Public Members

        #region Properties

        /// <summary>
        /// The value which is equivalent to the displayed text.
        /// </summary>
        public string ValueString
        {
            get
            {
                return _valueString;
            }
            set
            {
                if (_valueString != value)
                {
                    _valueString = value;
                    OnPropertyChanged("ValueString");
                }
            }
        }

        public string Suffix
        {
            get
            {
                return _suffix;
            }
            set
            {
                if (_suffix != value)
                {
                    _suffix = value;
                    OnPropertyChanged("Suffix");
                }
            }
        }

        public string Prefix
        {
            get
            {
                return _prefix;
            }
            set
            {
                if (_prefix != value)
                {
                    _prefix = value;
                    OnPropertyChanged("Prefix");
                }
            }
        }

        public string KeyboardLayout
        {
            get
            {
                return _keyboardLayout;
            }
            private set
            {
                if (_keyboardLayout != value)
                {
                    _keyboardLayout = value;
                    OnPropertyChanged("KeyboardLayout");
                }
            }
        }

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
        /// Set by InternalUpdate to 1 when the request has a capture-weight button and to 0
        /// otherwise.
        /// </summary>
        public int CustomButtonId
        {
            get
            {
                return _customButtonId;
            }
            set
            {
                if (_customButtonId != value)
                {
                    _customButtonId = value;
                    OnPropertyChanged("CustomButtonId");
                }
            }
        }


        #endregion

        /// <summary>
        /// Shows the editor.
        /// </summary>
        public override void ShowEditor()
        {
            base.ShowEditor();
            IsKeyboardShown = true;
        }

        /// <summary>
        /// Hide the editor.
        /// </summary>
        /// <param name="acceptInput">Is the input accepted.</param>
        public override void HideEditor(bool acceptInput)
        {
            // Calls the base class first, then asks the keyboard service to hide a keyboard only
            // if one is shown, forwarding acceptInput.
            base.HideEditor(acceptInput);
            // The service is resolved from ServiceLocator.Default on every call rather than
            // cached.
            IKeyboardService kbService = ServiceLocator.Default.GetInstance<IKeyboardService>();
            if (kbService.IsKeyboardShown)
            {
                kbService.HideAnyKeyboard(acceptInput);
            }
        }

        /// <summary>
        /// Invoked when the user cancels the edit operation.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();
            IsKeyboardShown = false;
            // While barcode processing is active, cancelling reports nothing. Otherwise the call
            // differs from OnEndEdit only in its last argument, false instead of true.
            if (!IsBarcodeProcessingActive)
            {
                NotifyInput(InvariantValueString, false, false);
            }
        }

        /// <summary>
        /// Invoked when the user finishes editing the value.
        /// </summary>
        public override void OnEndEdit()
        {
            base.OnEndEdit();
            IsKeyboardShown = false;
            NotifyInput(InvariantValueString, false, true);
        }

        #endregion

        #region Non-Public Members

        private void UpdateValueString(decimal? decimalValue)
        {
            // A null value becomes an empty string. Formatting uses
            // LabXButtonBaseViewModel.CurrentCulture, so under a comma-decimal culture 1.5 is
            // shown as "1,5".
            ValueString = decimalValue.HasValue ? decimalValue.Value.ToString(LabXButtonBaseViewModel.CurrentCulture) : string.Empty;
        }

        private string InvariantValueString
        {
            get
            {
                string value = this.ValueString;
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }
                // Converts the displayed text back for NotifyInput, for example "1,5" to "1.5".
                // Null or empty text yields an empty string.
                return value.Replace(",", ".");
            }
        }

        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            base.InternalUpdate(request, width);
            // The cast requires a LabXNumericInputBox; another request type throws
            // InvalidCastException after the base update has already run.
            LabXNumericInputBox numericInputBox = (LabXNumericInputBox)request;
            UpdateValueString(numericInputBox.Value.ToNullableDecimal());
            Prefix = numericInputBox.Prefix;
            Suffix = numericInputBox.Suffix;
            CustomButtonId = numericInputBox.HasCaptureWeightButton ? 1 : 0;
            // The coachmark is shown only for an Enabled request; every other state clears it to
            // null.
            Coachmark = (numericInputBox.State == ButtonState.Enabled) ? numericInputBox.CoachmarkText : null;
            // The type must be stored before UpdateKeyboardLayout reads it. If the type is
            // unsupported, the exception thrown there leaves the properties set above already
            // updated.
            _requestedKeyboardType = numericInputBox.KeyboardType;
            UpdateKeyboardLayout();
        }

        private void UpdateKeyboardLayout()
        {     
            string layoutName;
            // Only the four listed types map to layout names; any other value throws
            // NotSupportedException and KeyboardLayout keeps its previous value.
            switch (_requestedKeyboardType)
            {
                case NumericKeyboardType.DecimalSigned:
                    layoutName = "NumericDecimalSigned";
                    break;
                case NumericKeyboardType.Decimal:
                    layoutName = "NumericDecimal";
                    break;
                case NumericKeyboardType.IntegerSigned:
                    layoutName = "NumericIntegerSigned";
                    break;
                case NumericKeyboardType.Integer:
                    layoutName = "NumericInteger";
                    break;
                default:
                    throw new NotSupportedException("Unsupported keyboard type specified.");
            }
            // Example: Integer with wizard style gives "NumericIntegerWizard", and the same type
            // without wizard style gives "NumericInteger".
            KeyboardLayout = UseWizardStyle ? (layoutName + "Wizard") : layoutName;
        }

        protected override void OnUseWizardStyleChanged()
        {
            base.OnUseWizardStyleChanged();
            // Recomputing here makes the Wizard suffix follow a style change without waiting for
            // the next update.
            UpdateKeyboardLayout();
        }

        private string _valueString;
        private string _prefix;
        private string _suffix;
        private NumericKeyboardType _requestedKeyboardType;
        private string _keyboardLayout;
        private int _customButtonId;
        private bool _isKeyboardShown;

        #endregion
    }
}
