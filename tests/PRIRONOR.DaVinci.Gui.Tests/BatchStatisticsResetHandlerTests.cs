using Moq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// Resetting the batch statistics of a task whose method has no method group finds nothing to reset
    /// and neither throws nor asks the user.
    /// </summary>
    public class BatchStatisticsResetHandlerTests
    {
        [Fact]
        public void AResetWithoutAMethodGroupLeavesTheStatisticsAlone()
        {
            var statistics = new Mock<IBatchStatisticsService>();
            var messageBoxes = new Mock<IMessageBoxGuiService>();
            var validator = new Mock<IMethodChangePreventionValidator>();
            validator.Setup(v => v.CheckAndInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier.Batch1, null)).Returns(false);
            var handler = new BatchStatisticsResetHandler(statistics.Object, new Mock<ILocalization>().Object, messageBoxes.Object, validator.Object);

            handler.ResetBatchStatisticsOrInformUserIfTaskHasToBeCompleted(BatchStatisticsIdentifier.Batch1, null, "Batch 1");

            Assert.Empty(messageBoxes.Invocations);
            Assert.Empty(statistics.Invocations);
        }
    }
}
