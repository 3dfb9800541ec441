/*
 * Holds a whole-number value kept between a minimum and a maximum, exposed as an int and, through
 * the explicit INumber members, as a decimal. Every constructor overload passes its arguments to
 * the seven-argument constructor, which uses no unit and RolloverBehavior.Cap when those are left
 * out. That constructor validates the lengths and range before storing anything, and it sets the
 * bounds before assigning the default so that the Value setter checks against them. Setting Value
 * raises ValueChanged with the previous value, and only when the value actually changes.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public class IntegerNumber : INumber
    {
        /// <summary>
        /// Starts at 0, so a default of 0 goes through the Value setter with no range check and no
        /// event.
        /// </summary>
        private int _value;

        /// <summary>
        /// Uses no unit of measure and RolloverBehavior.Cap.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public IntegerNumber(string title, int lengthOfIntegerPart, int minimumValue, int defaultValue, int maximumValue)
            : this(title, null, lengthOfIntegerPart, minimumValue, defaultValue, maximumValue, RolloverBehavior.Cap)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public IntegerNumber(string title, int lengthOfIntegerPart, int minimumValue, int defaultValue, int maximumValue, RolloverBehavior rolloverBehavior)
            : this(title, null, lengthOfIntegerPart, minimumValue, defaultValue, maximumValue, rolloverBehavior)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public IntegerNumber(string title, string unitOfMeasure, int lengthOfIntegerPart, int minimumValue, int defaultValue, int maximumValue)
            : this(title, unitOfMeasure, lengthOfIntegerPart, minimumValue, defaultValue, maximumValue, RolloverBehavior.Cap)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public IntegerNumber(string title, string unitOfMeasure, int lengthOfIntegerPart, int minimumValue, int defaultValue, int maximumValue, RolloverBehavior rolloverBehavior)
        {
            // The fractional length is passed as 0, and int bounds have no decimals, so the
            // fractional checks pass. The integer length must cover the digits of both bounds: a
            // length of 2 with the range [-5, 120] throws, because 120 needs three digits.
            NumberValidator.ValidateNumberProperties(lengthOfIntegerPart, 0, minimumValue, defaultValue, maximumValue);

            Title = ParameterHelper.ThrowIfNull(title, "title");
            // A null unit is stored as an empty string.
            UnitOfMeasure = unitOfMeasure ?? string.Empty;

            // A number is signed only when its minimum is negative, so [0, 10] counts as unsigned.
            IsSigned = minimumValue < 0;
            LengthOfIntegerPart = lengthOfIntegerPart;
            MinimumValue = minimumValue;
            DefaultValue = defaultValue;
            MaximumValue = maximumValue;
            // This must come after the bounds are set. Before that, MinimumValue and MaximumValue
            // are both 0, so any default other than 0 would fail the setter's range check.
            // ValueChanged has no subscribers yet, so no event is raised here.
            Value = defaultValue;
            RolloverBehavior = rolloverBehavior;
        }

        public string Title { get; private set; }

        public string UnitOfMeasure { get; private set; }

        public bool IsSigned { get; private set; }

        public int LengthOfIntegerPart { get; private set; }

        public int LengthOfFractionalPart
        {
            get { return 0; }
        }

        /// <summary>
        /// Decimal view used by INumber consumers; the setter accepts only whole values and sends
        /// them through the int setter.
        /// </summary>
        decimal INumber.Value
        {
            get { return _value; }
            set
            {
                // decimal.ToInt32 truncates toward zero and throws OverflowException outside the
                // int range. Comparing the result with the input then rejects fractions: 2.5
                // becomes 2, which differs, so the code throws, while 2.0 passes.
                var newValue = decimal.ToInt32(value);

                if (!decimal.Equals(newValue, value))
                {
                    throw new ArgumentException("Non-int value given");
                }

                Value = newValue;
            }
        }

        public int Value
        {           
            get { return _value; }
            set
            {
                // Assigning the current value does nothing, with no range check and no event. An
                // out-of-range value throws before _value is touched.
                if (_value != value)
                {
                    if ((value < MinimumValue) || (value > MaximumValue))
                    {
                        throw new ArgumentOutOfRangeException("value", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Value {0} is out of range [{1}, {2}]", value, MinimumValue, MaximumValue));
                    }

                    var oldValue = _value;
                    _value = value;

                    // The handler is copied to a local first, so a subscriber removed after the
                    // null check cannot cause a null call.
                    var handler = ValueChanged;
                    if (handler != null)
                    {
                        // The args carry only the old value, as a decimal; handlers read the new
                        // value from the number.
                        handler(this, new NumberChangedEventArgs(this, oldValue));
                    }
                }
            }
        }

        decimal INumber.DefaultValue
        {
            get { return DefaultValue; }
        }

        public int DefaultValue { get; private set; }

        decimal INumber.MinimumValue
        {
            get { return MinimumValue; }
        }

        public int MinimumValue { get; private set; }

        decimal INumber.MaximumValue
        {
            get { return MaximumValue; }
        }

        public int MaximumValue { get; private set; }

        public RolloverBehavior RolloverBehavior { get; private set; }

        /// <summary>
        /// Raised only by the Value setter, after the new value is stored.
        /// </summary>
        public event EventHandler<NumberChangedEventArgs> ValueChanged;
    }
}
