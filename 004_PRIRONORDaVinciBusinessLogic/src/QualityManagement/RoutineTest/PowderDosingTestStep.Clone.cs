using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public partial class PowderDosingTestStep
    {
        /// <summary>
        /// A copy of the step for a new execution: a fresh entity with the same settings, belonging
        /// to the same routine test; the copy does not count as changed.
        /// </summary>
        public override object Clone()
        {
            var copy = new PowderDosingTestStep(ServiceLocator.Default.GetInstance<ILocalization>(), NominalWeight, IsInitializationStep, StepIndex) { TestId = TestId, RoutineTest = RoutineTest };
            copy.ResetChanged();
            return copy;
        }
    }
}
