using System;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This attribute denotes that a test method should create result with a test link based on <see cref="LinkType"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class TFSWorkItemLinkAttribute : Attribute
    {
        /// <summary>
        /// Constructs a new instance of <see cref="TFSWorkItemLinkAttribute"/>
        /// </summary>
        /// <param name="linkedWorkItemId">The workitem id of the item to create a link to</param>
        /// <param name="comment">A comment field used when creating relations</param>
        /// <param name="linkType">Link type. Supported values: implements or tests</param>
        public TFSWorkItemLinkAttribute(int linkedWorkItemId, string comment, string linkType)
        {
            // None of the values is validated. The link type is free text, and the id can be 0 or
            // negative.
            Comment = comment;
            // This id is the last segment of the area path documented on
            // RequirementRelatedTestClassAttribute.TestCaseArea.
            LinkedWorkItemId = linkedWorkItemId;
            // Unlike the other attributes, these properties have public setters. Named arguments
            // in the attribute declaration can override the constructor values.
            LinkType = linkType;
        }

        /// <summary>
        /// Link type. Supported values: implements or tests
        /// </summary>
        public string LinkType { get; set; }

        /// <summary>
        /// A comment field used when creating relations.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        ///  The id of the Linked WorkItem.
        /// </summary>
        public int LinkedWorkItemId { get; set; }
    }
}
