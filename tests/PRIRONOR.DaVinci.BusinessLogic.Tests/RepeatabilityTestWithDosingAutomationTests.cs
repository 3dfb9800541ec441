using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    public class RepeatabilityTestWithDosingAutomationTests
    {
        /// <summary>Reports the zero step as executed, as the step does once it has its result.</summary>
        private sealed class Probe : RepeatabilityTestWithDosingAutomation
        {
            public Probe() : base(true)
            {
            }

            public void ZeroStepExecuted()
            {
                OnStepExecuted(ExecutingStep, TestStepError.None, (step, error) => { });
            }
        }

        [Fact]
        public void ACanceledPinMoveToTheNextStepEndsTheTestCanceled()
        {
            var localization = new Mock<ILocalization>();
            var id = BlUtilities.InitializeUtilities(new Mock<IAuthorization>().Object, new Mock<IAuthenticatedUserProvider>().Object, new Mock<ITaskScheduler>().Object,
                localization.Object, new Mock<IDateTimeAccess>().Object, new Mock<ILockTransactionScopeFactory>().Object, new Mock<IResourcesReserverFactory>().Object, "BusinessLogic.Tests");
            try
            {
                using (var balance = new SimulatedBalance())
                {
                    balance.Container.RegisterStaticInstance(localization.Object);
                    balance.Container.RegisterStaticInstance(new Mock<IEnvironmentAwareWeighingService>().Object);
                    balance.Container.RegisterStaticInstance<IToleranceProfileService>(new ToleranceProfileService());
                    var permissions = new Mock<IPermissionService>();
                    permissions.Setup(p => p.IsPermitted(It.IsAny<Operation>())).Returns(true);
                    balance.Container.RegisterStaticInstance(permissions.Object);
                    var support = new Mock<IRoutineTestExecutionSupport>();
                    support.Setup(s => s.PrepareTestExecution(It.IsAny<AsyncCallback<IPrepareCleanupTestExecutionResult>>()))
                        .Callback((AsyncCallback<IPrepareCleanupTestExecutionResult> done) => AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(done, null));
                    support.Setup(s => s.MovePinUp(It.IsAny<AsyncCallback<MovePinResult>>()))
                        .Callback((AsyncCallback<MovePinResult> done) => AsyncResult<MovePinResult>.NotifyCanceled(done));
                    var test = new Probe();
                    var tare = test.TestSteps.OfType<TareTestStep>().Single();
                    tare.TareName = "Vial";
                    tare.TareValue = 1m;
                    tare.TareValueUnit = WeightUnit.Gram;
                    var weight = test.TestSteps.OfType<WeightTestStep>().Single();
                    weight.NominalWeight = 0.075m;
                    weight.NominalWeightUnit = WeightUnit.Gram;
                    Assert.True(test.Start(RoutineTestTrigger.Manual, support.Object));
                    Assert.IsType<ZeroTestStep>(test.ExecutingStep);

                    test.ZeroStepExecuted();

                    Assert.Null(test.ExecutingStep);
                    Assert.False(test.IsProcessing);
                    Assert.Equal(RoutineTestResult.Canceled, test.ResultData.Result);
                }
            }
            finally
            {
                BlUtilities.Teardown(id);
            }
        }
    }
}
