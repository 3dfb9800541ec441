using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// View model for quick edit numbers.
    /// </summary>
    public class QuickEditNumberViewModel : NotifyPropertyChangedBase, IQuickEditNumberViewModel
    {
        private static readonly ITypeDescriptor<QuickEditNumberViewModel> TypeDescriptor = GetTypeDescriptor<QuickEditNumberViewModel>();
        private readonly INudgeEditorService _nudgeEditorService;
        private readonly decimal _originalValue;
        private readonly INumber _number;
        private DigitViewModel _selectedDigit;
        private bool _disposed;

        /// <summary>
        /// Event that is raised when the selected cursor moves.
        /// </summary>
        public event EventHandler<SelectedDigitChangedEventArgs> SelectedDigitChanged;

        /// <summary>
        /// Event that is raised when the number value changes.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the QuickEditNumberViewModel class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Call to OnPropertyChanged in SelectedDigit.")]
        public QuickEditNumberViewModel(INudgeEditorService nudgeEditorService, INudgeEditorViewModelFactory viewModelFactory, INumber number)
            : this(TypeDescriptor, nudgeEditorService, viewModelFactory, number)
        {
        }

        /// <summary>
        /// Initializes a new instance of the QuickEditNumberViewModel class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Call to OnPropertyChanged in SelectedDigit.")]
        public QuickEditNumberViewModel(ITypeDescriptor typeDescriptor, INudgeEditorService nudgeEditorService, INudgeEditorViewModelFactory viewModelFactory, INumber number)
            : base(typeDescriptor)
        {
            if (nudgeEditorService == null)
            {
                throw new ArgumentNullException("nudgeEditorService");
            }

            if (viewModelFactory == null)
            {
                throw new ArgumentNullException("viewModelFactory");
            }

            _nudgeEditorService = nudgeEditorService;
            _number = number.ThrowIfNull("number");
            // The handler is removed again in Dispose; without that, the number would keep this
            // view model alive.
            _number.ValueChanged += OnNumberValueChanged;
            // Validation runs after the handler is attached and before the original value is
            // captured, so an invalid number throws before any digit view models are created.
            NumberValidator.ValidateNumber(Number);
            // This is the value that HasChanged compares against and that RestoreOriginalValue
            // returns to.
            _originalValue = number.Value;

            Digits = new ObservableCollection<NumberElementViewModel>();
            IncrementCommand = new RelayCommand(OnIncrement);
            DecrementCommand = new RelayCommand(OnDecrement);
            MoveCursorLeftCommand = new RelayCommand(OnMoveCursorLeft);
            MoveCursorRightCommand = new RelayCommand(OnMoveCursorRight);
            // These commands go through the Value setter, so rollover handling and ValueChanged
            // apply to them as well.
            SetMaximumValueCommand = new RelayCommand(() => Value = Number.MaximumValue);
            SetDefaultValueCommand = new RelayCommand(() => Value = Number.DefaultValue);
            SetMinimumValueCommand = new RelayCommand(() => Value = Number.MinimumValue);

            // Create the digit view models to wrap the view model and mirror the number
            decimal itemValue = 1;
            // Start at the place value of the leftmost integer digit; for an integer part of
            // length 3 the loop leaves 100, so the digits below get increments 100, 10 and 1.
            for (int index = 1; index < Number.LengthOfIntegerPart; index++)
            {
                itemValue *= 10;
            }

            // Digits was created just above and is still empty here; clearing it keeps the list in
            // a known state before the elements are added.
            Digits.Clear(true);
            if (Number.IsSigned)
            {
                // The sign goes first so that the visual order is sign, integer digits, separator,
                // fraction digits, unit.
                Digits.Add(viewModelFactory.CreateSignViewModel(this));
            }

            // Each digit takes the current place value as its increment, and the value is divided
            // by ten after each one. With two fraction digits the increments go 100, 10, 1, then
            // 0.1 and 0.01.
            for (int index = 0; index < Number.LengthOfIntegerPart; index++)
            {
                var item = viewModelFactory.CreateDigitViewModel(this, itemValue);
                Digits.Add(item);

                // The cursor starts on the most significant integer digit. If the integer part has
                // length zero, no digit is selected here, and the Value setter and the increment
                // and decrement handlers would dereference a null selection.
                if (SelectedDigit == null)
                {
                    SelectedDigit = item;
                }

                itemValue /= 10;
            }

            // The separator is added only when there are fraction digits, so an integer-only
            // number shows no trailing separator.
            if (Number.LengthOfFractionalPart > 0)
            {
                Digits.Add(viewModelFactory.CreateDecimalSeparatorViewModel(this));
                for (int index = 0; index < Number.LengthOfFractionalPart; index++)
                {
                    Digits.Add(viewModelFactory.CreateDigitViewModel(this, itemValue));
                    itemValue /= 10;
                }
            }

            // create the units of measure view model
            if (!string.IsNullOrEmpty(Number.UnitOfMeasure))
            {
                Digits.Add(viewModelFactory.CreateUnitOfMeasureViewModel(this));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the increment command should be enabled.
        /// </summary>
        public bool IsIncrementEnabled
        {
            get
            {
                // Under any rollover mode other than Cap, increment stays enabled at the maximum
                // because the value can still wrap.
                return ((Value < Number.MaximumValue) || (Number.RolloverBehavior != RolloverBehavior.Cap));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the decrement command should be enabled.
        /// </summary>
        public bool IsDecrementEnabled
        {
            get
            {
                return ((Value > Number.MinimumValue) || (Number.RolloverBehavior != RolloverBehavior.Cap));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the move cursor left command should be enabled.
        /// </summary>
        public bool IsCursorLeftEnabled
        {
            // Only DigitViewModel elements count as cursor stops; the sign, separator and unit are
            // skipped. First() throws if there are no digits.
            get { return (_nudgeEditorService.AllowCursorWrapping || (Digits.OfType<DigitViewModel>().First() != SelectedDigit)); }
        }

        /// <summary>
        /// Gets a value indicating whether the move cursor right command should be enabled.
        /// </summary>
        public bool IsCursorRightEnabled
        {
            get { return (_nudgeEditorService.AllowCursorWrapping || (Digits.OfType<DigitViewModel>().Last() != SelectedDigit)); }
        }

        /// <summary>
        /// Gets the increment command.
        /// </summary>
        public ICommand IncrementCommand { get; private set; }

        /// <summary>
        /// Gets the decrement command.
        /// </summary>
        public ICommand DecrementCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor left command.
        /// </summary>
        public ICommand MoveCursorLeftCommand { get; private set; }

        /// <summary>
        /// Gets the move cursor right command.
        /// </summary>
        public ICommand MoveCursorRightCommand { get; private set; }

        /// <summary>
        /// Gets the set maximum value command.
        /// </summary>
        public ICommand SetMaximumValueCommand { get; private set; }

        /// <summary>
        /// Gets the set default value command.
        /// </summary>
        public ICommand SetDefaultValueCommand { get; private set; }

        /// <summary>
        /// Gets the set minimum value command.
        /// </summary>
        public ICommand SetMinimumValueCommand { get; private set; }

        /// <summary>
        /// Restores the original value of the number model.
        /// </summary>
        public void RestoreOriginalValue()
        {
            Value = _originalValue;
        }

        /// <summary>
        /// Gets the number this view model is based on.
        /// </summary>
        public INumber Number
        {
            get { return _number; }
        }

        /// <summary>
        /// Gets the number title.
        /// </summary>
        public string Title
        {
            get { return Number.Title; }
        }

        /// <summary>
        /// Gets the UnitOfMeasure string representation.
        /// </summary>
        public string UnitOfMeasureString
        {
            get { return Number.UnitOfMeasure ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the selected digit.
        /// </summary>
        public DigitViewModel SelectedDigit
        {
            get
            {
                return _selectedDigit;
            }

            set
            {
                // Only elements of this view model's own Digits collection can be selected. A null
                // value is rejected as well, because IndexOf(null) returns -1.
                if (Digits.IndexOf(value) < 0)
                {
                    throw new ArgumentException("The digit is not part of this view model", "value");
                }

                if (_selectedDigit != value)
                {
                    var oldValue = _selectedDigit;
                    _selectedDigit = value;
                    if (SelectedDigitChanged != null)
                    {
                        // The event carries the previous selection, so listeners can clear the
                        // highlight on the old digit.
                        SelectedDigitChanged(this, new SelectedDigitChangedEventArgs(this, oldValue));
                    }

                    OnPropertyChanged("SelectedDigit");
                }
            }
        }

        /// <summary>
        /// Gets the collection of digits that make up the number.
        /// </summary>
        public ObservableCollection<NumberElementViewModel> Digits { get; private set; }

        /// <summary>
        /// Gets or sets the value as a decimal
        /// </summary>
        public decimal Value
        {
            get
            {
                return Number.Value;
            }

            set
            {
                var newValue = value;

                // Cap clamps to the range. SoftStop stops at a limit first: one more step past the
                // limit, by at least the selected digit's increment, wraps to the opposite limit.
                // With range 0..100 and increment 10, a value of 95+10=105 becomes 100, and a
                // further 100+10=110 becomes 0. Any other mode stores the value unchanged.
                switch (Number.RolloverBehavior)
                {
                    case RolloverBehavior.Cap:
                        if (newValue < Number.MinimumValue)
                        {
                            newValue = Number.MinimumValue;
                        }

                        if (newValue > Number.MaximumValue)
                        {
                            newValue = Number.MaximumValue;
                        }

                        break;

                    case RolloverBehavior.SoftStop:
                        // This reads _selectedDigit.Increment, so under SoftStop a selected digit
                        // is required even for the set-min, set-max and restore commands.
                        if (newValue <= Number.MinimumValue - _selectedDigit.Increment)
                        {
                            newValue = Number.MaximumValue;
                        }
                        else if (newValue <= Number.MinimumValue)
                        {
                            newValue = Number.MinimumValue;
                        }
                        else if (newValue >= Number.MaximumValue + _selectedDigit.Increment)
                        {
                            newValue = Number.MinimumValue;
                        }
                        else if (newValue >= Number.MaximumValue)
                        {
                            newValue = Number.MaximumValue;
                        }

                        break;
                }

                // Storing an equal value raises nothing, so clamping at a limit produces no
                // events.
                if (!decimal.Equals(Number.Value, newValue))
                {
                    decimal previousValue = Number.Value;
                    // The number raises its own ValueChanged event, and OnNumberValueChanged
                    // refreshes every dependent binding from that event.
                    Number.Value = newValue;
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, new ValueChangedEventArgs(this, previousValue));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value string.
        /// </summary>
        public string ValueString
        {
            get { return Value.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Gets the maximum value string.
        /// </summary>
        public string MaximumValueString
        {
            get { return Number.MaximumValue.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Gets the default value string
        /// </summary>
        public string DefaultValueString
        {
            get { return Number.DefaultValue.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Gets the minimum value string.
        /// </summary>
        public string MinimumValueString
        {
            get { return Number.MinimumValue.ToString(System.Globalization.CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Gets a value indicating whether the editor has changed.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return !decimal.Equals(Value, _originalValue);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the number is at its minimum value.
        /// </summary>
        /// <remarks>Using the setter will SetMinimumValue when the value is set to true.</remarks>
        public bool IsMinimumValue
        {
            get
            {
                return decimal.Equals(Value, Number.MinimumValue);
            }

            set
            {
                // Setting the flag to false never changes the value; the notification is still
                // raised so that a toggle bound to it snaps back to the real state.
                if (value != IsMinimumValue)
                {
                    if (value)
                    {
                        SetMinimumValueCommand.Execute(null);
                    }
                }

                OnPropertyChanged("IsMinimumValue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the number is at its default value.
        /// </summary>
        /// <remarks>Using the setter will SetDefaultValue when the value is set to true.</remarks>
        public bool IsDefaultValue
        {
            get
            {
                return decimal.Equals(Value, Number.DefaultValue);
            }

            set
            {
                if (value != IsDefaultValue)
                {
                    if (value)
                    {
                        SetDefaultValueCommand.Execute(null);
                    }
                }

                OnPropertyChanged("IsDefaultValue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the number is at its maximum value.
        /// </summary>
        /// <remarks>Using the setter will SetMaximumValue when the value is set to true.</remarks>
        public bool IsMaximumValue
        {
            get
            {
                return decimal.Equals(Value, Number.MaximumValue);
            }

            set
            {
                if (value != IsMaximumValue)
                {
                    if (value)
                    {
                        SetMaximumValueCommand.Execute(null);
                    }
                }

                OnPropertyChanged("IsMaximumValue");
            }
        }

        /// <summary>
        /// These are all the properties derived from Value. A new derived property must be added
        /// here or its binding goes stale.
        /// </summary>
        private void OnNumberValueChanged(object sender, NumberChangedEventArgs args)
        {
            OnPropertyChanged("Value");
            OnPropertyChanged("ValueString");
            OnPropertyChanged("HasChanged");
            OnPropertyChanged("IsIncrementEnabled");
            OnPropertyChanged("IsDecrementEnabled");
            OnPropertyChanged("IsMinimumValue");
            OnPropertyChanged("IsDefaultValue");
            OnPropertyChanged("IsMaximumValue");
        }

        private void OnIncrement()
        {
            Value += _selectedDigit.Increment;
        }

        private void OnDecrement()
        {
            Value -= _selectedDigit.Increment;
        }

        private void OnMoveCursorLeft()
        {
            MoveCursorLeftRight(-1);
        }

        private void OnMoveCursorRight()
        {
            MoveCursorLeftRight(1);
        }

        private void MoveCursorLeftRight(int amount)
        {
            var digitList = Digits.OfType<DigitViewModel>().ToList();
            // Adding Count before the modulo keeps the index non-negative, so moving left from
            // index 0 with 5 digits gives (0-1+5)%5 = 4. The wrap happens regardless of
            // AllowCursorWrapping, which only affects the enabled flags.
            var index = (digitList.IndexOf(_selectedDigit) + amount + digitList.Count) % digitList.Count;

            SelectedDigit = digitList[index];

            // Whether the cursor can move depends on the new selection, so both enabled flags are
            // refreshed.
            OnPropertyChanged("IsCursorLeftEnabled");
            OnPropertyChanged("IsCursorRightEnabled");
        }

        /// <summary>
        /// Cleansup the managed and unmanaged state held by the class.
        /// </summary>
        /// <param name="disposing">Indication from the finalizer or Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The elements are cleared and disposed before the collection is released, so
                // SignViewModel instances detach from ValueChanged.
                Digits.Clear(true);
                Digits.Dispose();
                Digits = null;
                // Unhooking from the number stops notifications to a disposed view model.
                _number.ValueChanged -= OnNumberValueChanged;
            }

            base.Dispose(disposing);
            _disposed = true;
        }
    }
}
