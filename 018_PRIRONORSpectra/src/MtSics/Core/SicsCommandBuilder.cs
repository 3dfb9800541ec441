using System;
using System.Text;

namespace PRIRONOR.Spectra.MtSics.Core
{
    /// <summary>
    /// A builder, which is helpful in creating sics command strings and furthermore passing
    /// those built strings into an instance of a sics command.
    /// </summary>
    public class SicsCommandBuilder
    {
        private readonly StringBuilder _argumentsBuilder = new StringBuilder();

        /// <summary>
        /// Gets the current name of the command. Dependent on where the SicsCommandBuilder
        /// is placed in the program flow this value might be unset or already set
        /// to a particular value.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Sets the current name of the command. Subsequent calls to this method just
        /// override an already set name.
        /// </summary>
        /// <param name="name">the name of a sics command</param>
        /// <returns>a reference to the current instance</returns>
        public SicsCommandBuilder SetName(String name)
        {
            Name = name;
            return this;
        }

        /// <summary>
        /// Builds a new command argument out of the given parts and appends them (without
        /// any kind of white space). A white space is inserted only if an arguments has been
        /// built up already (nor mattering if the arguments are quoted or unqouted).
        /// </summary>
        /// <param name="parts">the parts to combine to a single argument</param>
        /// <returns>a reference to the current instance</returns>
        public SicsCommandBuilder AddArgument(params String[] parts)
        {
            // The separator is added only between arguments, so the first argument never has a
            // leading space.
            if (_argumentsBuilder.Length > 0)
            {
                _argumentsBuilder.Append(" ");
            }

            // The parts are concatenated without any quoting or escaping. A part that contains a
            // space becomes more than one argument when parsed again.
            foreach (var part in parts)
            {
                _argumentsBuilder.Append(part);
            }

            return this;
        }

        /// <summary>
        /// Works similar like <see cref="AddArgument"/> but expands the string by a quotation mark
        /// at its beginning and end.
        /// </summary>
        /// <param name="parts">the parts to combine to a single quoted argument</param>
        /// <returns>a reference to the current instance</returns>
        public SicsCommandBuilder AddQuotedArgument(params String[] parts)
        {
            if (_argumentsBuilder.Length > 0)
            {
                _argumentsBuilder.Append(" ");
            }

            _argumentsBuilder.Append('\"');
            foreach (var part in parts)
            {
                // Embedded quotes become backslash-quote, which ParseArgumentList turns back into
                // a quote. For example, a"b gives "a\"b". A null part throws here.
                _argumentsBuilder.Append(part.Replace("\"", "\\\""));
            }
            _argumentsBuilder.Append('\"');

            return this;
        }

        /// <summary>
        /// Returns the string representation of the currently build arguments. Please be
        /// note, that the call of this method doesn't reset the arguments builder or some
        /// other part. Therefore subsequent calls might return inconsistent or duplicate
        /// informations.
        /// </summary>
        /// <returns>a string representation of the currently build sics arguments</returns>
        public String BuildArguments()
        {
            return _argumentsBuilder.ToString();
        }

        /// <summary>
        /// Builds a SicsCommand out of the currently set name and the built arguments. Please
        /// note, that the call of this method doesn't reset the arguments builder or some
        /// other part. Therefore subsequent calls might return inconsistent or duplicate
        /// informations.
        /// </summary>
        /// <exception cref="InvalidOperationException">Name is null or empty</exception>
        /// <returns>the built <see cref="SicsCommand"/></returns>
        public SicsCommand BuildSicsCommand()
        {
            if (String.IsNullOrEmpty(Name))
            {
                throw new InvalidOperationException("Name must not be null or empty");
            }
            // Because the builder is not reset, each call returns a command holding all arguments
            // added so far.
            return new SicsCommand(Name, _argumentsBuilder.ToString());
        }

        /// <summary>
        /// Resets the current builder information. Be this the <see cref="Name"/> or the
        /// internal arguments builder.
        /// </summary>
        /// <returns>a reference to the current instance</returns>
        public SicsCommandBuilder Reset()
        {
            Name = null;
            // Reset returns this so that a single builder can be chained again for the next
            // command.
            _argumentsBuilder.Length = 0;
            return this;
        }
    }
}
