namespace PRIRONOR.VALBEMEX.TestCases.Tests
{
    using System;
    using Xunit;

    public class AttributeRuleTests
    {
        private const string Id = "5b0c8a3e-2f7d-4c1e-9a6b-0d3f2e1c4b5a";

        [Fact]
        public void TestMethodAttribute_KeepsACopyOfTheRequirementIds()
        {
            int[] ids = { 12, 34 };
            var attribute = new RequirementRelatedTestMethodAttribute("Title", Id, TestStatus.Ready, ValidFrom.SW3, ids);
            ids[0] = 0;

            Assert.Equal(new[] { 12, 34 }, attribute.RequirementIds);
            Assert.Equal(new Guid(Id), attribute.TestId);
            Assert.Equal(TestCaseRequirementStatus.RequirementAvailable, attribute.RequirementStatus);
        }

        [Fact]
        public void TestMethodAttribute_RefusesMissingOrNonPositiveIdsAndBadGuids()
        {
            Assert.Throws<ArgumentNullException>(() => new RequirementRelatedTestMethodAttribute("T", Id, TestStatus.Design, ValidFrom.SW1));
            Assert.Throws<ArgumentException>(() => new RequirementRelatedTestMethodAttribute("T", Id, TestStatus.Design, ValidFrom.SW1, 12, 0));
            Assert.Throws<ArgumentException>(() => new RequirementRelatedTestMethodAttribute("T", Id, 0, TestStatus.Design, ValidFrom.SW1));
            Assert.Throws<FormatException>(() => new RequirementRelatedTestMethodAttribute("T", "not-a-guid", 7, TestStatus.Design, ValidFrom.SW1));
        }

        [Fact]
        public void TestResultMethodAttribute_NeedsPositiveIds()
        {
            Assert.Equal(new[] { 3 }, new RequirementRelatedTestResultMethodAttribute(3).RequirementIds);
            Assert.Throws<ArgumentException>(() => new RequirementRelatedTestResultMethodAttribute());
            Assert.Throws<ArgumentOutOfRangeException>(() => new RequirementRelatedTestResultMethodAttribute(4, -1));
            Assert.Throws<ArgumentNullException>(() => new RequirementRelatedTestResultMethodAttribute(null));
        }
    }
}
