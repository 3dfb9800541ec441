using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Base class for registry key and value entries.
    /// </summary>
    public abstract class RegistryEntry
    {
        private RegistryOperation _operation;
        private string _name;

        /// <summary>
        /// Constructor for <see cref="RegistryEntry"/>.
        /// </summary>
        protected RegistryEntry(RegistryOperation operation, string name)
        {
            // Name may be empty: value entries start unnamed and get their name later, during
            // reduction of the enclosing production.
            _operation = operation;
            _name = name;
        }

        /// <summary>
        /// Specifies the desired operation for a given registry entry.
        /// </summary>
        public RegistryOperation Operation
        {
            get { return _operation; }
            internal set { _operation = value; }
        }

        /// <summary>
        /// Name of the key/value pair.
        /// </summary>
        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }
    }

    /// <summary>
    /// Represents a generic registry key; specifies the registry hive and contains a collection of values.
    /// </summary>
    public class RegistryKeyEntry : RegistryEntry
    {
        private RegistryHive _hive;
        /// <summary>
        /// Created eagerly so Values and ValuesCount never see null, even for a key with no values.
        /// </summary>
        private List<RegistryValueEntry> _values = new List<RegistryValueEntry>();

        /// <summary>
        /// Constructor for <see cref="RegistryKeyEntry"/>.
        /// </summary>
        public RegistryKeyEntry(RegistryOperation operation, string name, RegistryHive hive)
            : base(operation, name)
        {
            _hive = hive;
        }

        /// <summary>
        /// The desired registry hive.
        /// </summary>
        public RegistryHive Hive
        {
            get { return _hive; }
        }

        /// <summary>
        /// A collection of registry values belonging to this registry key.
        /// </summary>
        public IEnumerable<RegistryValueEntry> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// Returns the number of value entries contained in this registry key entry.
        /// </summary>
        public int ValuesCount
        {
            get { return _values.Count; }
        }

        /// <summary>
        /// Returns a string represenation of this registry key entry.
        /// </summary>
        /// <returns>String respresentation.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RegistryKeyEntry: Name='{0}', Hive='{1}', Operation={2}", Name, Hive, Operation);
        }

        /// <summary>
        /// Adds the specified value to the internal list of value objects.
        /// </summary>
        /// <param name="value">Value to add.</param>
        internal void AddValue(RegistryValueEntry value)
        {
            _values.Add(value);
        }

        /// <summary>
        /// Adds the specified value range to the internal list of value objects.
        /// </summary>
        /// <param name="collection">Value to add.</param>
        internal void AddValueRange(IEnumerable<RegistryValueEntry> collection)
        {
            _values.AddRange(collection);
        }
    }

    /// <summary>
    /// Represents a generic registry key/value pair.
    /// </summary>
    public class RegistryValueEntry : RegistryEntry
    {
        private object _value;
        private RegistryValueKind _kind;

        /// <summary>
        /// Constructor for <see cref="RegistryValueEntry"/>.
        /// </summary>
        internal RegistryValueEntry(RegistryOperation operation)
            : base(operation, string.Empty)
        {
            // Used for delete entries, which carry no data; Value stays null.
            _kind = RegistryValueKind.Unknown;
        }

        /// <summary>
        /// Constructor for <see cref="RegistryValueEntry"/>.
        /// </summary>
        internal RegistryValueEntry(RegistryOperation operation, object value, RegistryValueKind kind)
            : base(operation, string.Empty)
        {
            _value = value;
            _kind = kind;
        }

        /// <summary>
        /// Constructor for <see cref="RegistryValueEntry"/>.
        /// </summary>
        public RegistryValueEntry(RegistryOperation operation, string name, object value, RegistryValueKind kind)
            : base(operation, name)
        {
            _value = value;
            _kind = kind;
        }

        /// <summary>
        /// A value associated with the registry value. The association and length of the value are defined by the associated <see cref="Kind"/>.
        /// </summary>
        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// A RegistryValueKind describing the type of this registry entry.
        /// </summary>
        public RegistryValueKind Kind
        {
            get { return _kind; }
        }

        /// <summary>
        /// Returns a string represenation of this registry value entry.
        /// </summary>
        /// <returns>String respresentation.</returns>
        public override string ToString()
        {
            // "Value" here prints the entry name and "Data" prints its payload, following the text
            // format's wording.
            return string.Format(CultureInfo.InvariantCulture, "RegistryValueEntry: Value='{0}', Data='{1}', Type={2}, Operation={3}", Name, Value, Kind, Operation);
        }
    }
}
