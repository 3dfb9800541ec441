using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.Gui.Tests
{
    /// <summary>
    /// 007's tare from a key or a remote command: a tare that cannot start on an overloaded balance still answers
    /// its caller, which waits for the result.
    /// </summary>
    public class EnvironmentAwareWeighingGuiServiceTests
    {
        [Fact]
        public void ATareRefusedOnOverloadAnswersFalse()
        {
            var localization = new Mock<ILocalization>();
            localization.Setup(l => l.Translate(It.IsAny<string>())).Returns<string>(text => text);
            var id = BlUtilities.InitializeUtilities(new Mock<IAuthorization>().Object, new Mock<IAuthenticatedUserProvider>().Object, new Mock<ITaskScheduler>().Object,
                localization.Object, new Mock<IDateTimeAccess>().Object, new Mock<ILockTransactionScopeFactory>().Object, new Mock<IResourcesReserverFactory>().Object, "Gui.Tests");
            var weighing = new Mock<IEnvironmentAwareWeighingService>();
            weighing.Setup(w => w.DisplayWeight).Returns(new FullWeightSample { GrossValue = new RoundedWeight { Value = "999.0", Status = WeightStatus.Overload } });
            var strategy = new Mock<ICommandExecutionStrategy>();
            strategy.Setup(s => s.IsTareAllowed).Returns(true);
            var results = new List<bool>();

            try
            {
                var service = new EnvironmentAwareWeighingGuiService(new Mock<IWorker>().Object, new Mock<IStatusBarService>().Object, new Mock<IMessageBoxGuiService>().Object,
                    weighing.Object, strategy.Object, new Mock<IWeighingResultHandler>().Object, new Mock<IWeighingTaskApplicationFacade>().Object, localization.Object);
                service.Tare(results.Add);
            }
            finally
            {
                BlUtilities.Teardown(id);
            }

            Assert.Equal(new[] { false }, results);
        }
    }
}
