using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// A decimal number that can be edited with the nudge editor.
    /// </summary>
    public class DecimalNumber : INumber
    {
        /// <summary>
        /// Property backing field.
        /// </summary>
        private decimal _value;

        /// <summary>
        /// Notifies listeners whenever the value changes.
        /// </summary>
        public event EventHandler<NumberChangedEventArgs> ValueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalNumber"/> class with RolloverBehavior.Cap.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="lengthOfIntegerPart">Length of the integer part.</param>
        /// <param name="lengthOfFractionalPart">Length of the fractional part.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="maximumValue">The maximum value.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public DecimalNumber(string title, int lengthOfIntegerPart, int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue)
            : this(title, null, lengthOfIntegerPart, lengthOfFractionalPart, minimumValue, defaultValue, maximumValue, RolloverBehavior.Cap)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalNumber"/> class with the given RolloverBehavior.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="lengthOfIntegerPart">Length of the integer part.</param>
        /// <param name="lengthOfFractionalPart">Length of the fractional part.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="maximumValue">The maximum value.</param>
        /// <param name="rolloverBehavior">The RolloverBehavior.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public DecimalNumber(string title, int lengthOfIntegerPart, int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue, RolloverBehavior rolloverBehavior)
            : this(title, null, lengthOfIntegerPart, lengthOfFractionalPart, minimumValue, defaultValue, maximumValue, rolloverBehavior)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalNumber"/> class with RolloverBehavior.Cap.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="unitOfMeasure">The unit of measure.</param>
        /// <param name="lengthOfIntegerPart">Length of the integer part.</param>
        /// <param name="lengthOfFractionalPart">Length of the fractional part.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="maximumValue">The maximum value.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public DecimalNumber(string title, string unitOfMeasure, int lengthOfIntegerPart, int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue)
            : this(title, unitOfMeasure, lengthOfIntegerPart, lengthOfFractionalPart, minimumValue, defaultValue, maximumValue, RolloverBehavior.Cap)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DecimalNumber"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="unitOfMeasure">The unit of measure.</param>
        /// <param name="lengthOfIntegerPart">Length of the integer part.</param>
        /// <param name="lengthOfFractionalPart">Length of the fractional part.</param>
        /// <param name="minimumValue">The minimum value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="maximumValue">The maximum value.</param>
        /// <param name="rolloverBehavior">The RolloverBehavior.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "integer")]
        public DecimalNumber(string title, string unitOfMeasure, int lengthOfIntegerPart, int lengthOfFractionalPart, decimal minimumValue, decimal defaultValue, decimal maximumValue, RolloverBehavior rolloverBehavior)
        {
            // Validation runs before any property is set, so an invalid combination throws without
            // leaving a half-built object.
            NumberValidator.ValidateNumberProperties(lengthOfIntegerPart, lengthOfFractionalPart, minimumValue, defaultValue, maximumValue);

            // Title is required; a null unit of measure becomes an empty string instead.
            Title = ParameterHelper.ThrowIfNull(title, "title");
            UnitOfMeasure = unitOfMeasure ?? String.Empty;
            // The sign is derived only from the minimum: a range such as -5 to 10 is signed, while
            // 0 to 10 is not.
            IsSigned = minimumValue < 0.0m;
            LengthOfIntegerPart = lengthOfIntegerPart;
            LengthOfFractionalPart = lengthOfFractionalPart;
            // The limits must be set before Value, because the Value setter checks against them.
            MinimumValue = minimumValue;
            DefaultValue = defaultValue;
            MaximumValue = maximumValue;
            // The range check applies only when the value differs from the current one, so a
            // default of 0 skips the check; ValidateNumberProperties is relied on to keep the
            // default in range. No listener can be attached yet, so no event is seen.
            Value = defaultValue;
            RolloverBehavior = rolloverBehavior;
        }

        #region Properties

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the unit of measure.
        /// </summary>
        /// <value>
        /// The unit of measure.
        /// </value>
        public string UnitOfMeasure
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is signed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is signed; otherwise, <c>false</c>.
        /// </value>
        public bool IsSigned
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the length of the integer part.
        /// </summary>
        /// <value>
        /// The length of the integer part.
        /// </value>
        public int LengthOfIntegerPart
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the length of the fractional part.
        /// </summary>
        /// <value>
        /// The length of the fractional part.
        /// </value>
        public int LengthOfFractionalPart
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public decimal Value
        {
            get
            {
                return _value;
            }

            set
            {
                // decimal.Equals compares numerically, so 1.0 and 1.00 count as equal and raise no
                // event.
                if (!decimal.Equals(_value, value))
                {
                    // Values outside the inclusive range throw rather than clamp; the rollover
                    // behaviour is left to callers.
                    if (value < MinimumValue || value > MaximumValue)
                    {
                        throw new ArgumentOutOfRangeException("value", String.Format(CultureInfo.InvariantCulture, "Value {0} is out of range [{1}, {2}]", value, MinimumValue, MaximumValue));
                    }

                    // The old value is carried in the event arguments so listeners can compare or
                    // undo the change.
                    decimal oldValue = _value;
                    _value = value;

                    var handler = ValueChanged;
                    if (handler != null)
                    {
                        handler(this, new NumberChangedEventArgs(this, oldValue));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the default value.
        /// </summary>
        /// <value>
        /// The default value.
        /// </value>
        public decimal DefaultValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public decimal MinimumValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public decimal MaximumValue
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the RolloverBehavior.
        /// </summary>
        /// <value>
        /// The RolloverBehavior.
        /// </value>
        public RolloverBehavior RolloverBehavior
        {
            get;
            private set;
        }

        #endregion
    }
}
