using System.Globalization;
using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.Spectra.WebService;
using System.Xml.Serialization;
namespace PRIRONOR.DaVinci.WebServiceContracts.Common
{
    /// <summary>
    /// Value with unit.
    /// </summary>
    /// <remarks>
    /// Currently we had to introduce an artificial separation between value and unit because:
    /// a) serialization requires default constructors
    /// b) default constructors in conjunction with read-only properties do not make sense.
    /// </remarks>
    [MultilineDescription("A value with a unit.")]
    [System.Xml.Serialization.XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class ValueWithUnit
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueWithUnit"/> class.
        /// </summary>
        public ValueWithUnit()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueWithUnit"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit.</param>
        public ValueWithUnit(decimal value, Unit unit)
        {
            // Formatting with the invariant culture always gives a '.' separator, whatever the
            // server culture. A decimal keeps its scale, so 1.50m becomes "1.50" and 1.5m becomes
            // "1.5". Consumers parsing Value should use the invariant culture too, or "1.50" may
            // fail or misparse.
            this.Value = string.Format(CultureInfo.InvariantCulture, "{0}", value);

            // Value is stored as text, so nothing here checks the range or the number of decimal
            // places for the unit.
            this.Unit = unit;
        }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [MessageBodyMember(Order = 0)]
        [MultilineDescription("The value.")]
        public string Value { get; set; }        
        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        [MessageBodyMember(Order = 1)]
        [MultilineDescription("The unit.")]
        public Unit Unit { get; set; }
    }

    /// <summary>
    /// Weight with unit.        
    /// </summary>
    [MultilineDescription("The weight to set/read tolerances, target weight, pretare value.")]
    [System.Xml.Serialization.XmlType(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
    public class WeightWithUnit
    {
        /// <summary>
        /// Gets or sets the value. Undefined for unspecified tolerances, target weight, pretare value.
        /// </summary>
        /// <value>The value.</value>
        [MessageBodyMember]
        [MultilineDescription("The value.")]
        public decimal? Value { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        [MessageBodyMember]
        [MultilineDescription("The unit.")]
        public Unit Unit { get; set; }
    }

}
