using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This attribute denotes that a test method is a result method due to RCS Requirement structure
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RequirementRelatedTestResultMethodAttribute : Attribute
    {
        /// <summary>
        /// Constructs an instance of <see cref="RequirementRelatedTestResultMethodAttribute"/>
        /// </summary>
        /// <param name="requirementids">The requirement identities that the testing results covers</param>
        /// <exception cref="ArgumentNullException">If <paramref name="requirementids"/> is null</exception>
        /// <exception cref="ArgumentException">If <paramref name="requirementids"/> does not contain any elements</exception>
        /// <exception cref="ArgumentOutOfRangeException">If <paramref name="requirementids"/> contains values of 0 or lower</exception>
        public RequirementRelatedTestResultMethodAttribute(params int[] requirementids)
        {
            // All three checks run before assignment, so a created instance always holds one or
            // more ids, and each is above 0.
            if (requirementids == null)
            {
                throw new ArgumentNullException("requirementids");
            }

            if (!requirementids.Any())
            {
                throw new ArgumentException("At least one requirement id must be provided", "requirementids");
            }

            // For example, (7, -1) fails here, after the null and empty checks.
            if (requirementids.Any(i => i <= 0))
            {
                throw new ArgumentOutOfRangeException("requirementids", "Requirement ids must be above value '0'");
            }

            // The caller's array is stored as it is, not copied.
            RequirementIds = requirementids;
        }

        /// <summary>
        /// Gets the requirement ids
        /// </summary>
        public IEnumerable<int> RequirementIds { get; private set; }
    }
}
