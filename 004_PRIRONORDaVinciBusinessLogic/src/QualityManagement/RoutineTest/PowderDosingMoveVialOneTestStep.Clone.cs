namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public partial class PowderDosingMoveVialOneTestStep
    {
        /// <summary>
        /// A copy of the step for a new execution: a fresh entity with the same settings, belonging
        /// to the same routine test; the copy does not count as changed.
        /// </summary>
        public override object Clone()
        {
            var copy = new PowderDosingMoveVialOneTestStep(_predefinedPosition, IsLoadingVial, IsExecutable) { TestId = TestId, RoutineTest = RoutineTest };
            copy.ResetChanged();
            return copy;
        }
    }
}
