using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// A sensitivity test with a stored test weight, run on the simulated balance and stored in a
    /// database in a temporary folder: the weight read decides, by the step's tolerances, whether
    /// the test passes.
    /// </summary>
    public sealed class RoutineTestTests : IDisposable
    {
        private readonly SimulatedBalance _balance = new SimulatedBalance();
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-qm-" + Guid.NewGuid().ToString("N"));
        private readonly DaVinciDatabase _database;
        private readonly RoutineTestService _service;
        private readonly IIndividualTestWeight _testWeight;
        private readonly TestWeightService _testWeights;

        public RoutineTestTests()
        {
            Directory.CreateDirectory(_directory);
            var transactions = new TransactionService();
            _database = WeighingMethodServiceTests.OpenDatabase(_directory, transactions);

            var container = _balance.Container;
            var permissions = new Mock<IPermissionService>();
            permissions.Setup(p => p.IsPermitted(It.IsAny<Operation>())).Returns(true);
            var clock = new Mock<IDateTimeAccess>();
            clock.Setup(c => c.Now).Returns(() => DateTime.Now);
            clock.Setup(c => c.UtcNow).Returns(() => DateTime.UtcNow);
            var leveling = new Mock<ILevelingMonitor>();
            leveling.Setup(l => l.BalanceInLevel).Returns(true);
            leveling.Setup(l => l.ResultCreationAllowed).Returns(true);
            container.RegisterStaticInstance(_database);
            container.RegisterStaticInstance(_database.QualityManagementDal);
            container.RegisterStaticInstance(permissions.Object);
            container.RegisterStaticInstance(leveling.Object);
            container.RegisterStaticInstance(new Mock<ILocalization>().Object);
            container.RegisterStaticInstance<IToleranceProfileService>(new ToleranceProfileService());
            container.RegisterStaticInstance<IEnvironmentAwareWeighingService>(new EnvironmentAwareWeighingService(_balance.Worker, _balance.WeighingService,
                new Mock<IDoorAutomationService>().Object, new Mock<IResourceManager<IAntistaticService>>().Object,
                new Mock<IResourceManager<IStaticDetectionService>>().Object, new Mock<ITimerFactory>().Object));
            var testWeights = new TestWeightService(_balance.Worker,
                new TestWeightFactory(permissions.Object, transactions, clock.Object, _database.QualityManagementDal), transactions, _database.QualityManagementDal);
            container.RegisterStaticInstance<ITestWeightService>(testWeights);
            _testWeights = testWeights;

            var support = new Mock<IRoutineTestExecutionSupport>();
            support.Setup(s => s.PrepareTestExecution(It.IsAny<AsyncCallback<IPrepareCleanupTestExecutionResult>>()))
                .Callback((AsyncCallback<IPrepareCleanupTestExecutionResult> done) => AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(done, null));
            support.Setup(s => s.CleanupAfterTestExecution(It.IsAny<AsyncCallback<IPrepareCleanupTestExecutionResult>>()))
                .Callback((AsyncCallback<IPrepareCleanupTestExecutionResult> done) => AsyncResult<IPrepareCleanupTestExecutionResult>.NotifyCompleted(done, null));
            support.Setup(s => s.CloseAutoDoors(It.IsAny<AsyncCallback<bool>>()))
                .Callback((AsyncCallback<bool> done) => AsyncResult<bool>.NotifyCompleted(done, true));
            _service = new RoutineTestService(_balance.Worker, container.GetInstance<IDaVinciApplication>(),
                new Mock<IResourceManager<IAntistaticService>>().Object, permissions.Object, () => support.Object, _balance.Settings);

            _testWeight = testWeights.CreateIndividualTestWeight();
            _testWeight.Name = "TW-5g";
            _testWeight.NominalWeight = 5m;
            _testWeight.NominalWeightUnit = WeightUnit.Gram;
            _testWeight.WeightClass = WeightClass.F2;
            testWeights.AddIndividualTestWeight(_testWeight);
            _balance.Start();
        }

        /// <summary>Makes a sensitivity test (zero, then the test weight) with the given tolerances in percent.</summary>
        private SensitivityTest MakeTest(decimal tolerancePercent, decimal? warningPercent = null)
        {
            var test = new SensitivityTest(1, false);
            test.Name = "SE-5g";
            test.IsEnabled = true;
            var step = test.TestSteps.OfType<WeightTestStep>().Single();
            step.NominalWeightUnit = WeightUnit.Gram;
            step.NominalWeight = 5m;
            step.WeightClass = WeightClass.F2;
            step.ErrorToleranceUnit = WeightUnit.Percent;
            step.ErrorToleranceValue = tolerancePercent;
            step.WarningToleranceUnit = WeightUnit.Percent;
            step.WarningToleranceValue = warningPercent;
            _service.AddTest(test);
            step.TestWeight = _testWeight;
            Assert.True(_service.StartTest(test, RoutineTestTrigger.Manual));
            Assert.True(SpinWait.SpinUntil(() => test.ExecutingStep != null, 3000));
            return test;
        }

        /// <summary>
        /// Puts the load on the pan and confirms the executing step, as the operator does; returns the
        /// step's error once the test has gone on (to the next step, or none after the last).
        /// </summary>
        private TestStepError Weigh(BaseRoutineTest test, decimal grams)
        {
            var step = test.ExecutingStep;
            _balance.Put(grams, true);
            Thread.Sleep(300);
            var error = (TestStepError)SimulatedBalance.Await<object>(done => test.ConfirmStep((s, e) => done(e)));
            Assert.True(SpinWait.SpinUntil(() => error != TestStepError.None || test.ExecutingStep != step, 3000));
            return error;
        }

        private IRoutineTestData Finish(BaseRoutineTest test)
        {
            Assert.Null(test.ExecutingStep);
            test.Complete();
            return _service.FilterHistory(new DataFilterConfiguration()).Single();
        }

        [Fact]
        public void ASensitivityTestWeighsTheTestWeightAndStoresItsResult()
        {
            var test = MakeTest(1m);
            Assert.IsType<ZeroTestStep>(test.ExecutingStep);
            Assert.Equal(TestStepError.None, Weigh(test, 0m));
            Assert.IsType<WeightTestStep>(test.ExecutingStep);
            Assert.Equal(TestStepError.None, Weigh(test, 5.02m));

            var stored = Finish(test);
            Assert.Equal("SE-5g", stored.Name);
            Assert.Equal(RoutineTestResult.Passed, stored.Result);
            Assert.Equal(2, stored.StepData.Count());
            Assert.Equal(RoutineTestResult.Passed, (RoutineTestResult)_database.QualityManagementDal.RoutineTestEntityRepository.SelectByName("SE-5g").Single().LastResult);
        }

        [Fact]
        public void AReadingOutsideTheTolerancesFailsTheTestAndAWrongWeightIsWeighedAgain()
        {
            var test = MakeTest(0.1m);
            Weigh(test, 0m);
            var step = test.TestSteps.Last();

            Assert.Equal(TestStepError.OutOfSpecification, Weigh(test, 7m));
            Assert.Same(step, test.ExecutingStep);

            Assert.Equal(TestStepError.None, Weigh(test, 5.02m));
            Assert.Equal(RoutineTestStepResult.Error, step.ResultData.Result);
            Assert.Equal(RoutineTestResult.Failed, Finish(test).Result);
        }

        [Fact]
        public void AReadingOutsideTheWarningLimitsOnlyPassesWithWarning()
        {
            var test = MakeTest(1m, 0.1m);
            Weigh(test, 0m);
            Assert.Equal(TestStepError.None, Weigh(test, 5.02m));
            Assert.Equal(RoutineTestResult.PassedWithWarning, Finish(test).Result);
        }

        [Fact]
        public void CancellingACompletedTestEndsIt()
        {
            var test = MakeTest(1m);
            Weigh(test, 0m);
            Weigh(test, 5.02m);
            Finish(test);

            var result = SimulatedBalance.Await<AsyncResult>(done => _service.StopTest(RoutineTestStopAction.Cancel, r => done(r)));
            Assert.Null(result.Exception);
            Assert.Null(_service.ExecutingTest);
        }

        [Fact]
        public void OneSaveCanReplaceAnIndividualWeightByACombinedWeightOfTheSameName()
        {
            var parts = new[] { 2m, 3m }.Select(grams =>
            {
                var part = _testWeights.CreateIndividualTestWeight();
                part.Name = "TW-" + grams + "g";
                part.NominalWeight = grams;
                part.NominalWeightUnit = WeightUnit.Gram;
                part.WeightClass = WeightClass.F2;
                return part;
            }).ToList();
            var combined = _testWeights.CreateCombinedTestWeight();
            combined.Name = "TW-5g";
            combined.WeightClass = WeightClass.F2;
            combined.UpdateIndividualTestWeights(parts);

            _testWeights.SaveAllChanges(new List<ITestWeight> { parts[0], parts[1], combined });

            Assert.Equal("TW-5g", _testWeights.CombinedTestWeights.Single().Name);
            Assert.Equal(new[] { "TW-2g", "TW-3g" }, _testWeights.IndividualTestWeights.Select(w => w.Name).OrderBy(n => n));
        }

        public void Dispose()
        {
            _service.Dispose();
            _balance.Dispose();
            _database.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
