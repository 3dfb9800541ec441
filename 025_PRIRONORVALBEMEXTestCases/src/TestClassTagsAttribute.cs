using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This attribute denotes that a test class should create results for specific tags by matching the namespace
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class TestClassTagsAttribute : Attribute
    {
        /// <summary>
        /// This wraps the params array as given, without copying it.
        /// </summary>
        private readonly ReadOnlyCollection<string> tags;

        /// <summary>
        /// Constructs a new instance of <see cref="TestClassTagsAttribute"/>
        /// </summary>
        /// <param name="tags">The tags to match to the first namespace after the namespace of the test class</param>
        public TestClassTagsAttribute(params string[] tags)
        {
            // The ReadOnlyCollection constructor throws ArgumentNullException if an explicit null
            // array is passed. With no arguments, params gives an empty array, and Tags is then
            // empty.
            this.tags = new ReadOnlyCollection<string>(tags);
        }

        /// <summary>
        /// Gets the tags
        /// </summary>
        public ReadOnlyCollection<string> Tags
        {
            get { return tags; }
        }
    }
}
