/*
 * Immutable description of a command: its name, category and level. Equality and hashing use only
 * the name, so two descriptors with the same name but different category or level compare equal.
 * FromPellaLixPCommand builds a descriptor by splitting a six-character command name into its
 * parts.
 */
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.Spectra.PellaLix.Server
{
    public sealed class SicsCommandDescriptor
    {        
        #region Constructors

        public const string DefaultCategory = "";

        /// <summary>
        /// Uses DefaultCategory as the category.
        /// </summary>
        public SicsCommandDescriptor(string commandName, Int16 commandLevel) : this(commandName, DefaultCategory, commandLevel) { }

        public SicsCommandDescriptor(string commandName, string commandCategory, Int16 commandLevel)
        {
            // The name is checked with ThrowIfNullOrEmpty, the category only with ThrowIfNull.
            ParameterHelper.ThrowIfNullOrEmpty(commandName, "commandName");
            ParameterHelper.ThrowIfNull(commandCategory, "commandCategory");

            CommandName = commandName;
            CommandCategory = commandCategory;
            CommandLevel = commandLevel;
        }

        public static SicsCommandDescriptor FromPellaLixPCommand(string commandName)
        {
            ParameterHelper.ThrowIfNull(commandName, "commandName");
            // Only six-character names are accepted; any other length throws ArgumentException.
            if (commandName.Length != 6) throw new ArgumentException("Not an PellaLixPCommand: " + commandName, "commandName");

            try
            {
                // Category is the first two characters and level is the third parsed as Int16; for
                // example "AB3CDE" gives category "AB" and level 3, while a non-digit third
                // character throws FormatException, turned into ArgumentException below.
                return new SicsCommandDescriptor(commandName, commandName.Substring(0, 2), Int16.Parse(commandName.Substring(2, 1)));
            }
            catch (FormatException)
            {
                throw new ArgumentException("Not an PellaLixPCommand: " + commandName, "commandName");
            }
        }
        #endregion

        #region Properties

        public string CommandName { get; private set; }

        public Int16 CommandLevel { get; private set; }

        public string CommandCategory { get; private set; }
        #endregion

        #region Public members

        public bool Equals(SicsCommandDescriptor other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares names only; category and level are ignored.
            return Equals(other.CommandName, CommandName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so only SicsCommandDescriptor instances can be equal.
            if (obj.GetType() != typeof(SicsCommandDescriptor)) return false;
            return Equals((SicsCommandDescriptor)obj);
        }

        public override int GetHashCode()
        {
            return (CommandName != null ? CommandName.GetHashCode() : 0);
        }

        #endregion
    }
}
