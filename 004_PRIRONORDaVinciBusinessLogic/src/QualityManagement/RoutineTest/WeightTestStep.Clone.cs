namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public partial class WeightTestStep
    {
        /// <summary>
        /// A copy of the step for a new execution, as a step of type <typeparamref name="T"/>: a fresh
        /// entity with the same nominal weight, weight class, tolerances and test weight, belonging to
        /// the same routine test; results are not copied and the copy does not count as changed.
        /// </summary>
        public T CloneToType<T>() where T : WeightTestStep, new()
        {
            var copy = new T();
            WeightTestStep target = copy;
            target.TestId = TestId;
            target.RoutineTest = RoutineTest;

            var source = Entity;
            var entity = target.Entity;
            entity.NominalWeight = source.NominalWeight;
            entity.NominalWeightPrecision = source.NominalWeightPrecision;
            entity.NominalWeightUnit = source.NominalWeightUnit;
            entity.WeightClass = source.WeightClass;
            entity.WarnLimit = source.WarnLimit;
            entity.WarnLimitPrecision = source.WarnLimitPrecision;
            entity.WarnLimitUnit = source.WarnLimitUnit;
            entity.ErrorLimit = source.ErrorLimit;
            entity.ErrorLimitPrecision = source.ErrorLimitPrecision;
            entity.ErrorLimitUnit = source.ErrorLimitUnit;

            target._testWeight = _testWeight;
            target.AreInternalWeightsUsed = AreInternalWeightsUsed;
            target.UseGrossWeight = UseGrossWeight;
            target.IgnoreTolerances = IgnoreTolerances;

            target.UpdateState();
            target.ResetChanged();
            return copy;
        }
    }
}
