using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.DaVinci.Tools.MultilineDescription
{
    /// <summary>
    /// Adds multiple lines of description to a class, property or method.
    /// Note: System.ComponentModel.DescriptionAttribute does not support multiple lines.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class MultilineDescriptionAttribute : Attribute
    {
        /// <summary>
        /// One entry per description line, in the order given to the constructor.
        /// </summary>
        private string[] _descriptions;

        /// <summary>
        /// With multiple lines.
        /// </summary>
        /// <param name="descriptions">The descriptions.</param>
        public MultilineDescriptionAttribute(params string[] descriptions)
        {
            // The array is stored as passed. The parameterless constructor stores a single empty
            // line, not zero lines.
            _descriptions = descriptions;
        }

        /// <summary>
        /// With no lines.
        /// </summary>
        public MultilineDescriptionAttribute()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Gets the description lines.
        /// </summary>
        public IEnumerable<string> Descriptions
        {
            // Returns a fresh copy on each call, so callers cannot change the stored lines.
            get { return _descriptions.ToArray(); }
        }

        /// <summary>
        /// Gets or sets the description lines (named-argument form of the constructor).
        /// </summary>
        public string[] Lines
        {
            get { return _descriptions.ToArray(); }
            set { _descriptions = value; }
        }
    }
}
