using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// One row of a protocol section page: a check box that switches a protocol part on or off,
    /// the protocol title text box or a group heading. Rows listed in DependentEntries are shown
    /// only while this row's check box is on.
    /// </summary>
    public class ProtocolSectionEntryViewModel : NotifyPropertyChangedBase
    {
        private const string ValueTextBoxName = "ProtocolTitleTextBox";

        private static readonly ITypeDescriptor<ProtocolSectionEntryViewModel> TypeDescriptor;

        private readonly Action<Guid> _onChanged;
        private readonly Func<string, bool> _validateValue;
        private bool _isActive;
        private bool _isVisible = true;
        private string _value;

        static ProtocolSectionEntryViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ProtocolSectionEntryViewModel>();
            TypeDescriptor.MapProperty("Text", vm => vm.Text);
            TypeDescriptor.MapProperty("Value", vm => vm.Value, (vm, value) => vm.Value = value);
            TypeDescriptor.MapProperty("IsActive", vm => vm.IsActive, (vm, value) => vm.IsActive = value);
            TypeDescriptor.MapProperty("IsVisible", vm => vm.IsVisible);
            TypeDescriptor.MapProperty("IsEditable", vm => vm.IsEditable);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty("IsProtocolPart", vm => vm.IsProtocolPart);
            TypeDescriptor.MapProperty("IsTextBox", vm => vm.IsTextBox);
            TypeDescriptor.MapProperty("IsGroupTitle", vm => vm.IsGroupTitle);
            TypeDescriptor.MapProperty("ToggleCommand", vm => vm.ToggleCommand);
        }

        private ProtocolSectionEntryViewModel(string text, bool isEditable, bool isLocked, Action<Guid> onChanged, Func<string, bool> validateValue)
            : base(TypeDescriptor)
        {
            Id = Guid.NewGuid();
            Text = text;
            IsEditable = isEditable;
            IsLocked = isLocked;
            DependentEntries = new List<Guid>();
            _onChanged = onChanged;
            _validateValue = validateValue;
            ToggleCommand = new RelayCommand(() => IsActive = !IsActive);
        }

        /// <summary>
        /// A check box for the protocol part given as enum value.
        /// </summary>
        public static ProtocolSectionEntryViewModel CreateProtocolPart(object protocolPartEnumValue, string text, bool isActive, bool isEditable, bool isLocked, Action<Guid> onChanged)
        {
            return new ProtocolSectionEntryViewModel(text, isEditable, isLocked, onChanged, null)
            {
                IsProtocolPart = true,
                ProtocolPartEnumValue = protocolPartEnumValue,
                _isActive = isActive
            };
        }

        /// <summary>
        /// The protocol title text box.
        /// </summary>
        public static ProtocolSectionEntryViewModel CreateTextBox(CreateProtocolPartsTitleParameters parameters, bool isLocked, Action<Guid> onChanged)
        {
            var entry = new ProtocolSectionEntryViewModel(parameters.ProtocolTitleLabelText, parameters.IsProtocolTitleEnabled, isLocked, onChanged, parameters.ValidateTitle)
            {
                IsTextBox = true,
                _value = parameters.ProtocolTitleValueText
            };
            if (parameters.ValidateTitleForGui != null)
            {
                entry.RegisterValidator(ValueTextBoxName, (text, intermediate) => parameters.ValidateTitleForGui(text, intermediate));
            }

            return entry;
        }

        /// <summary>
        /// A group heading.
        /// </summary>
        public static ProtocolSectionEntryViewModel CreateGroupTitle(string text)
        {
            return new ProtocolSectionEntryViewModel(text, false, false, null, null) { IsGroupTitle = true };
        }

        public Guid Id { get; private set; }

        public string Text { get; private set; }

        public bool IsProtocolPart { get; private set; }

        public bool IsTextBox { get; private set; }

        public bool IsGroupTitle { get; private set; }

        /// <summary>
        /// The part enum value of a check box row; null for the other rows.
        /// </summary>
        public object ProtocolPartEnumValue { get; private set; }

        public bool IsEditable { get; private set; }

        public bool IsLocked { get; private set; }

        /// <summary>
        /// Ids of the rows shown only while this check box is on.
        /// </summary>
        public IList<Guid> DependentEntries { get; private set; }

        public ICommand ToggleCommand { get; private set; }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive == value || !IsProtocolPart || !IsEditable || IsLocked)
                {
                    return;
                }

                _isActive = value;
                OnPropertyChanged("IsActive");
                RaiseChanged();
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// The text of the title text box; a value the validation rejects is not taken.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (_value == value || !IsTextBox || !IsEditable || IsLocked)
                {
                    return;
                }

                if (_validateValue != null && !_validateValue(value))
                {
                    OnPropertyChanged("Value");
                    return;
                }

                _value = value;
                OnPropertyChanged("Value");
                RaiseChanged();
            }
        }

        private void RaiseChanged()
        {
            var onChanged = _onChanged;
            if (onChanged != null)
            {
                onChanged(Id);
            }
        }
    }
}
