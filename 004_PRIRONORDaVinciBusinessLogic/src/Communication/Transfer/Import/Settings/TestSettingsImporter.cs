/*
 * Copies routine tests and their steps from the import database into the running system through
 * IRoutineTestService. OnPreImport and OnAfterImport empty the two working collections. Between
 * them, ImportEntities fills those collections in a fixed order: steps are first grouped by the id
 * of their test, then each test is cloned, given its steps and handed over as a BaseRoutineTest.
 * The availability check, both cleanups and the whole build-and-import step run under
 * ServiceLock.Instance. A step whose nominal weight fails validation only produces a warning, and
 * its test is imported anyway.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Imports test settings from .pss file into the currently active database.
    /// </summary>
    internal class TestSettingsImporter : SettingsImporterBase
    {
        /// <summary>
        /// Tests built in CreateRoutineTests and handed to ImportRoutineTests as one batch; Cleanup
        /// empties it before and after each import.
        /// </summary>
        private readonly List<BaseRoutineTest> _routineTestList = new List<BaseRoutineTest>();
        /// <summary>
        /// Cloned steps grouped by their RoutineTestId from the import database, so that a test can
        /// find its steps by its own import EntityId.
        /// </summary>
        private readonly Dictionary<long, List<RoutineTestStepEntity>> _routineTestSteps = new Dictionary<long, List<RoutineTestStepEntity>>();

        private static IRoutineTestService RoutineTestService { get { return ServiceLocator.Default.GetInstance<IRoutineTestService>(); } }
        /// <summary>
        /// Each access runs a new ToList query on the import database, so every loop over tests or
        /// steps reads the repository anew.
        /// </summary>
        private static IEnumerable<RoutineTestEntity> ImportRoutineTestEntities { get { return ImportDatabase.QualityManagementDal.RoutineTestEntityRepository.ToList(); } }
        private static IEnumerable<RoutineTestStepEntity> ImportRoutineTestStepEntities { get { return ImportDatabase.QualityManagementDal.RoutineTestStepEntityRepository.ToList(); } }

        /// <inheritdoc />
        protected override bool CheckAvailabilityOfEntitiesToImport()
        {
            // Only routine tests count here; steps without any test do not make the import
            // available.
            return ServiceLock.Instance.DoSafe(() => ImportRoutineTestEntities.Any());
        }

        /// <inheritdoc />
        protected override void OnPreImport()
        {
            ServiceLock.Instance.DoSafe(Cleanup);
        }

        /// <inheritdoc />
        protected override void DeleteEntities()
        {
        }

        /// <inheritdoc />
        protected override void ImportEntities()
        {
            // The lock is held across building the steps and tests and handing them to the
            // service, so all three happen in one locked scope.
            using (new LockScope(ServiceLock.Instance))
            {
                // Must run before CreateRoutineTests, which reads the step groups that this call
                // fills.
                CreateRoutineTestSteps();
                CreateRoutineTests();

                RoutineTestService.ImportRoutineTests(_routineTestList);
            }
        }

        /// <inheritdoc />
        protected override void CreateAuditTrail()
        {
        }

        /// <inheritdoc />
        protected override void OnAfterImport()
        {
            ServiceLock.Instance.DoSafe(Cleanup);
        }

        /// <summary>
        /// Creates routine test steps.
        /// </summary>
        private void CreateRoutineTestSteps()
        {
            foreach (var routineTestStepEntity in ImportRoutineTestStepEntities)
            {
                var clonedRoutineTestStepEntity = (RoutineTestStepEntity)routineTestStepEntity.Clone();
                // The first step of a test creates its list; later steps with the same
                // RoutineTestId are appended to it.
                if (!_routineTestSteps.Keys.Contains(routineTestStepEntity.RoutineTestId))
                {
                    _routineTestSteps[routineTestStepEntity.RoutineTestId] = new List<RoutineTestStepEntity>();
                }

                _routineTestSteps[routineTestStepEntity.RoutineTestId].Add(clonedRoutineTestStepEntity);
            }
        }

        /// <summary>
        /// Creates routine tests.
        /// </summary>
        private void CreateRoutineTests()
        {
            foreach (var importRoutineTestEntity in ImportRoutineTestEntities)
            {
                // When a test has no steps this yields an empty list.
                var routineTestSteps = _routineTestSteps.FirstOrDefault(step => step.Key == importRoutineTestEntity.EntityId).Value ?? new List<RoutineTestStepEntity>();
                // At most one warning is logged per test, because the loop stops at the first
                // invalid step; the test and all its steps are still imported.
                foreach (var step in routineTestSteps)
                {
                    if (IsInvalidRoutineTestStep(step))
                    {
                        Log.WarnFormat("Routine test {0} has a step with nominal weight {1} that is not in weight range of balance.", importRoutineTestEntity.Name, step.NominalWeight);
                        break;
                    }
                }

                // CreatedAt is set on the Clone() result to the local time of the import, not
                // taken from the import file.
                var routineTestEntity = (RoutineTestEntity)importRoutineTestEntity.Clone();
                routineTestEntity.CreatedAt = DateTime.Now;
                var routineTest = BaseRoutineTest.FromEntity(routineTestEntity, routineTestSteps);

                // A GWP flag from the file is kept only if GWP approved mode is enabled on this
                // system; otherwise the test is imported as a normal test.
                if (!SystemSettings.QualityManagement.GwpApprovedModeEnabled && routineTest.IsGwpTest)
                {
                    routineTest.IsGwpTest = false;
                }

                // ResetResult is called on every test before it is added to the batch.
                routineTest.ResetResult();
                _routineTestList.Add(routineTest);
            }
        }

        private static bool IsInvalidRoutineTestStep(RoutineTestStepEntity routineTestStepEntity)
        {
            // StepType is stored as a number and cast to RoutineTestStepType; only Test steps are
            // checked, and every other step type counts as valid.
            var testStepType = (RoutineTestStepType)routineTestStepEntity.StepType;

            switch (testStepType)
            {
                case RoutineTestStepType.Test:
                    var nominalWeight = routineTestStepEntity.NominalWeight;
                    // A step without a stored unit is treated as kilograms; for example,
                    // NominalWeight 5 with NominalWeightUnit null is validated as 5 kg.
                    var nominalWeightUnit = routineTestStepEntity.NominalWeightUnit.HasValue ? (WeightUnit)(ushort)routineTestStepEntity.NominalWeightUnit.Value : WeightUnit.Kilogram;
                    // The validator returns a message for an invalid weight, and any non-empty
                    // message marks the step invalid.
                    return !string.IsNullOrEmpty(RoutineTestValidation.ValidateRoutineTestNominalWeight(nominalWeight, nominalWeightUnit));

                default:
                    return false;
            }
        }

        /// <summary>
        /// Empties both working collections so that a later import does not see tests or steps from
        /// an earlier run.
        /// </summary>
        private void Cleanup()
        {
            _routineTestList.Clear();
            _routineTestSteps.Clear();
        }
    }
}
