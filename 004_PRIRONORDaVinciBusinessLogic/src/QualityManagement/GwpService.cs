/*
 * Switches the system into GWP approved mode. It takes a routine test and a tolerance profile, or
 * creates default ones, and stores them together with an internal adjustment configuration and
 * forced leveling inside one lock transaction scope. Only after that does it set the quality state
 * flag. Every service is fetched from ServiceLocator.Default at the moment it is needed, and the
 * class keeps no state of its own. If any prerequisite step throws, the flag is never set.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>Provides functionality to enable GWP.</summary>
    public class GwpService : IGwpService
    {
        #region IGwpService implementation

        /// <summary>Creates the actual GWP configuration and enables GWP.</summary>
        public void EnableGwpApprovedMode()
        {
            // The parameterless overload builds the default profile and test with the public
            // factory methods below, then takes the same path as the explicit overload.
            var toleranceProfile = CreateGwpRelevantDefaultToleranceProfile();
            var routineTest = CreateGwpRelevantRoutineTest();

            EnableGwpApprovedMode(routineTest, toleranceProfile);
        }

        /// <summary>Creates the actual GWP configuration and enables GWP.</summary>
        public void EnableGwpApprovedMode(BaseRoutineTest routineTest, IToleranceProfile toleranceProfile)
        {
            SetGwpEnablePrerequisites(routineTest, toleranceProfile);
            // This runs only after SetGwpEnablePrerequisites returns. An exception there, such as
            // the InvalidOperationException from the adjustment step, leaves the flag unchanged.
            ServiceLocator.Default.GetInstance<IQualityStateService>().GwpApprovedModeEnabled = true;
        }
        private static void SetGwpEnablePrerequisites(BaseRoutineTest routineTest, IToleranceProfile toleranceProfile)
        {
            // All four steps share one lock transaction scope. Complete is reached only when every
            // step has succeeded, so an exception disposes the scope without completing it.
            using (var scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                SetGwpRelevantDefaultToleranceProfile(toleranceProfile);
                SetGwpRelevantRoutineTest(routineTest);
                CreateGwpCompatibleAdjustment();
                SetGwpLevelingWarning();

                scope.Complete();
            }
        }
        
        private static void SetGwpRelevantRoutineTest(BaseRoutineTest routineTest)
        {
            // The test is added under ServiceLock only when IsNew is true. A test that already
            // exists is neither added nor updated here.
            using (new LockScope(ServiceLock.Instance))
            {
                var routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
                if (routineTest.IsNew)
                {
                    routineTestService.AddTest(routineTest);
                }
            }            
        }

        private static void SetGwpRelevantDefaultToleranceProfile(IToleranceProfile toleranceProfile)
        {
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            // The profile goes to AddOrUpdateToleranceProfile whether it was just created or
            // already exists.
            toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile);
        }

        /// <summary>Creates the GWP relevant default toleranceProfile.</summary>
        /// <returns>The created GWP relevant tolerance profile.</returns>
        public IToleranceProfile CreateGwpRelevantDefaultToleranceProfile()
        {
            var toleranceProfileService = ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            return toleranceProfileService.CreateGwpRelevantToleranceProfile();
        }

        /// <summary>Creates the GWP relevant routine test.</summary>
        /// <returns>The created GWP relevant routine test.</returns>
        public BaseRoutineTest CreateGwpRelevantRoutineTest()
        {
            // The name is "RoutineTest" followed by the first 11 of the 32 hex digits that the "N"
            // format gives, so a name is 22 characters long. The test runs daily, blocks on error
            // and is marked as a GWP test.
            var routineTest = new SensitivityTest
                                  {
                                      Name = "RoutineTest" + Guid.NewGuid().ToString("N").Substring(0, 11),
                                      BlockOnError = true,
                                      Frequency = Database.SchedulingFrequency.Daily,
                                      IsGwpTest = true
                                  };
            // Every WeightTestStep of the new test gets a nominal weight of 1 gram. Steps of other
            // types keep their values.
            routineTest.TestSteps.OfType<WeightTestStep>().DoForEach(
                testStep =>
                    {
                        testStep.NominalWeightUnit = WeightUnit.Gram;
                        testStep.NominalWeight = 1;
                    });
            return routineTest;
        }

        

        private static void CreateGwpCompatibleAdjustment()
        {
            var adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();

            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // With legal-for-trade configured, the existing configuration is kept and only
            // adjusted. Otherwise a new internal configuration replaces it.
            if (loadcellSettings.IsLegalForTradeConfigured)
            {
                var adjustmentConfiguration = adjustmentService.AdjustmentConfiguration as InternalAdjustmentConfiguration;
                // The as cast yields null for any configuration that is not an
                // InternalAdjustmentConfiguration. Such a configuration throws just like one whose
                // StartAfterTemperatureChange is false.
                if (adjustmentConfiguration == null || !adjustmentConfiguration.StartAfterTemperatureChange)
                {
                    throw new InvalidOperationException("GWP cannot be enabled, if StartAfterTemperatureChange is configured to false by type data.");
                }
                adjustmentConfiguration.BlockOnError = true;
                adjustmentConfiguration.AsFoundActive = true;
                // This branch changes the existing object and persists it with Save. The other
                // branch instead assigns a new object to the service property.
                adjustmentConfiguration.Save();
            }
            else
            {
                var adjustmentConfiguration = (InternalAdjustmentConfiguration)adjustmentService.CreateEmptyAdjustmentConfiguration(AdjustmentType.Internal);
                adjustmentConfiguration.BlockOnError = true;
                adjustmentConfiguration.AsFoundActive = true;
                adjustmentConfiguration.StartAfterTemperatureChange = true;

                // The last-execution time, success time and result are copied from the previous
                // configuration, so replacing it keeps that history. With no previous
                // configuration they stay as created.
                if (adjustmentService.AdjustmentConfiguration != null)
                {
                    adjustmentConfiguration.LastExecuted = adjustmentService.AdjustmentConfiguration.LastExecuted;
                    adjustmentConfiguration.LastExecutedSuccessfully = adjustmentService.AdjustmentConfiguration.LastExecutedSuccessfully;
                    adjustmentConfiguration.LastResult = adjustmentService.AdjustmentConfiguration.LastResult;
                }

                adjustmentService.AdjustmentConfiguration = adjustmentConfiguration;
            }
        }

        private static void SetGwpLevelingWarning()
        {
            SystemSettings.Balance.LevelingWarning = LevelingWarningMode.ForcedLeveling;
        }
        #endregion
    }
}
