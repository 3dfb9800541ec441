/*
 * Drives an input box shown as a button. It copies the value text and the icon choice from a
 * LabXButtonInputBox request. The static constructor extends the input-box mappings with Value and
 * UseDrilldownStyle, and every instance passes false for the popup editor to its base.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// This is the ViewModel for a ButtonInputBox.
    /// </summary>
    public class LabXButtonInputBoxViewModel : LabXInputBoxViewModel
    {
        private static readonly ITypeDescriptor<LabXButtonInputBoxViewModel> TypeDescriptor;

        private string _value;
        private bool _useDrilldownStyle;

        static LabXButtonInputBoxViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<LabXButtonInputBoxViewModel>();
            RegisterInputBoxPropertyMapping(TypeDescriptor);

            TypeDescriptor.MapProperty<string>("Value", model => model.Value);
            TypeDescriptor.MapProperty<bool>("UseDrilldownStyle", model => model.UseDrilldownStyle);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXButtonInputBoxViewModel" /> class.
        /// </summary>
        /// <param name="index">The index of the button input box. Negative indices are used for buttons that are part of a dialog.</param>
        public LabXButtonInputBoxViewModel(int index)
            : base(TypeDescriptor, index, false)
        {
        }

        public string Value
        {
            get
            {
                return _value;
            }

            set
            {
                // Notifies only when the text actually changes; null and empty count as different
                // values.
                if (value != _value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        public bool UseDrilldownStyle
        {
            get
            {
                return _useDrilldownStyle;
            }

            set
            {
                if (value != _useDrilldownStyle)
                {
                    _useDrilldownStyle = value;
                    OnPropertyChanged("UseDrilldownStyle");
                }
            }
        }

        /// <inheritdoc />
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            // The base update runs first, then the setters below, which notify only on a change.
            base.InternalUpdate(request, width);

            var buttonInputBox = (LabXButtonInputBox)request;
            Value = buttonInputBox.Value;

            // Drilldown turns the drilldown style on and Complex turns it off; any other icon
            // throws ArgumentOutOfRangeException after Value has already been updated.
            switch (buttonInputBox.Icon)
            {
            case ButtonInputBoxIcon.Drilldown:
                UseDrilldownStyle = true;
                break;
            case ButtonInputBoxIcon.Complex:
                UseDrilldownStyle = false;
                break;
            default:
                throw new ArgumentOutOfRangeException("request", "Unsupported Icon value.");
            }
        }
    }
}
