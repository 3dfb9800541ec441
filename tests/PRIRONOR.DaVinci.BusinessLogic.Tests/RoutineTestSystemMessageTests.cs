using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Database;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class RoutineTestSystemMessageTests
    {
        [Fact]
        public void AFailedTestThatIsNotYetDueIsShownAsInterruptiveMessage()
        {
            var entity = new RoutineTestEntity { TestType = (int)RoutineTestType.Sensitivity, LastResult = (int)RoutineTestResult.Failed };
            var test = new SensitivityTest(entity, null, true, false);

            using (var message = new RoutineTestSystemMessage(test))
            {
                Assert.True(message.IsFailedTest);
                Assert.False(message.IsTestDue);
                Assert.True(message.IsInterruptive);
            }
        }
    }
}
