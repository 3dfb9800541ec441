using System;

namespace PRIRONOR.VALBEMEX.TestCases
{
    /// <summary>
    /// This attribute denotes that a test class should create result information for test which marked with <see cref="RequirementRelatedTestMethodAttribute"/> or <see cref="RequirementRelatedTestResultMethodAttribute"/> 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RequirementRelatedTestClassAttribute : Attribute
    {
        /// <summary>
        /// The area string is stored exactly as passed. Nothing here checks it for null, empty text
        /// or the path layout the documentation describes.
        /// </summary>
        private readonly string _testCaseArea;

        /// <summary>
        /// Constructs a new instance of <see cref="RequirementRelatedTestClassAttribute"/>
        /// </summary>
        /// <param name="testCaseArea">The area to which the test case belongs to: /TestCategory/RBS/SystemTest/S200/LastEightCharacters of TestId/<see cref="TFSWorkItemLinkAttribute.LinkedWorkItemId"/></param>
        /// <param name="level">The test level: signifies whether the test level (system, component or unit) which performed the test</param>
        public RequirementRelatedTestClassAttribute(string testCaseArea, TestLevel level)
        {
            // A test class may carry only one instance of this attribute, so this area and level
            // apply to every marked method in the class.
            _testCaseArea = testCaseArea;
            // Level is an enum value from the attribute arguments. An undefined numeric cast is
            // not rejected here.
            Level = level;
        }

        /// <summary>
        /// Gets the area to which the test case belongs to: /TestCategory/RBS/SystemTest/S200/LastEightCharacters of TestId/<see cref="TFSWorkItemLinkAttribute.LinkedWorkItemId"/>
        /// </summary>
        public string TestCaseArea
        {
            // This may return null when the attribute was declared with a null area.
            get { return _testCaseArea; }
        }

        /// <summary>
        /// Gets the test level: signifies whether the test level (system, component or unit) which performed the test
        /// </summary>
        public TestLevel Level { get; private set; }
    }
}
