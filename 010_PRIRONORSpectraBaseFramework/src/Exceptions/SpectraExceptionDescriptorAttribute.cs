using System;

namespace PRIRONOR.Spectra.BaseFramework.Exceptions
{
    /// <summary>
    /// Describes an exception class for the user: what went wrong, how to solve it, and its kind and
    /// source.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class SpectraExceptionDescriptorAttribute : Attribute
    {
        public SpectraExceptionDescriptorAttribute(string description, string solution, string title, SpectraExceptionType type, SpectraExceptionSource source)
        {
            Description = description;
            Solution = solution;
            Title = title;
            Type = type;
            Source = source;
        }

        public string Description { get; private set; }

        public string Solution { get; private set; }

        public string Title { get; private set; }

        public SpectraExceptionType Type { get; private set; }

        public SpectraExceptionSource Source { get; private set; }
    }
}
