using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using System;
using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// A view model for displaying a digit of a number.
    /// </summary>
    public class DigitViewModel : NumberElementViewModel
    {
        /// <summary>
        /// The type descriptor initializer.
        /// </summary>
        private static readonly ITypeDescriptor<DigitViewModel> TypeDescriptor = GetTypeDescriptor<DigitViewModel>();

        /// <summary>
        /// Call dispose only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// The number this instance is associated with.
        /// </summary>
        private readonly IQuickEditNumberViewModel _number;

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitViewModel"/> class.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <param name="increment">The increment.</param>
        public DigitViewModel(IQuickEditNumberViewModel number, decimal increment)
            : this(TypeDescriptor, number, increment)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitViewModel"/> class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="number">The number.</param>
        /// <param name="increment">The increment.</param>
        public DigitViewModel(ITypeDescriptor typeDescriptor, IQuickEditNumberViewModel number, decimal increment)
            : base(typeDescriptor)
        {
            // A null parent throws before any event subscription, so Dispose never unsubscribes
            // from null.
            _number = ParameterHelper.ThrowIfNull(number, "number");
            // Subscribing makes the parent hold a reference to this digit until Dispose removes
            // the handlers.
            _number.SelectedDigitChanged += OnSelectedDigitChanged;
            _number.ValueChanged += OnValueChanged;

            // An increment of zero makes Digit divide by zero, so callers must pass a non-zero
            // place value.
            Increment = increment;
        }

        #region Properties

        /// <summary>
        /// Gets the increment.
        /// </summary>
        /// <value>The increment.</value>
        public decimal Increment
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a byte representation of the digit.
        /// </summary>
        /// <value>A byte representation of the digit.</value>
        public byte Digit
        {
            // The magnitude is divided by the place value, truncated and the last digit taken. For
            // example, 123.45 with increment 0.1 gives 1234.5, truncated to 1234, so the digit is
            // 4; the sign is ignored. Values at or above 10^19 times the increment overflow the
            // cast to long.
            get { return (byte)(((long)(Math.Abs(_number.Value) / Increment)) % 10); }
        }

        /// <summary>
        /// Gets a string representation of the digit.
        /// </summary>
        /// <value>A string representation of the digit.</value>
        public string DigitString
        {
            get { return Digit.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this view model is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                // Selection is stored only on the parent, so at most one digit is selected at a
                // time.
                return this == _number.SelectedDigit;
            }

            set
            {
                // Selecting goes through the parent, which raises SelectedDigitChanged and
                // refreshes every digit.
                if (value)
                {
                    _number.SelectedDigit = this;
                }
                else
                {
                    // Clearing does not change the parent; it only re-notifies, so a binding that
                    // tried to clear the selection reverts to the parent's state.
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when the selected digit changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event arguments.</param>
        private void OnSelectedDigitChanged(object sender, EventArgs args)
        {
            OnPropertyChanged("IsSelected");
        }

        /// <summary>
        /// Called when the value changed.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="args">Event arguments</param>
        private void OnValueChanged(object sender, EventArgs args)
        {
            // Every digit refreshes on any value change, since a carry can alter digits other than
            // the one edited.
            OnPropertyChanged("DigitString");
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing">Whether we are managed dispose.</param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op, so handlers are not removed twice and the
            // base is not disposed twice.
            if (_disposed)
            {
                return;
            }

            // Handlers are removed so the parent number no longer holds this digit alive.
            _number.SelectedDigitChanged -= OnSelectedDigitChanged;
            _number.ValueChanged -= OnValueChanged;

            base.Dispose(disposing);
            // The flag is set after the base call, so an exception from base.Dispose leaves it
            // unset and a retry runs again.
            _disposed = true;
        }
    }
}
