/*
 * Holds a fixed set of weighing-in values for one state: a target weight, a start and an end
 * value, and optional absolute tolerances. The target and each tolerance are given twice, once as
 * passed in and once in display units. All values are set once through the constructor, and the
 * private setters leave no way to change them from outside the class.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class SmartTracConfiguration
    {
        /// <summary>
        /// Stores its arguments unchanged with no checks, so nothing ties Start to End or either
        /// tolerance to the target.
        /// </summary>
        public SmartTracConfiguration(WeighingInState state, decimal targetWeight, decimal targetWeightInDisplayUnit, decimal start,
            decimal end, decimal? lowerToleranceAbsolute, decimal? upperToleranceAbsolute, 
            decimal? lowerToleranceAbsoluteInDisplayUnit, decimal? upperToleranceAbsoluteInDisplayUnit)
        {
            State = state;
            TargetWeight = targetWeight;
            TargetWeightInDisplayUnit = targetWeightInDisplayUnit;
            Start = start;
            End = end;
            LowerToleranceAbsolute = lowerToleranceAbsolute;
            UpperToleranceAbsolute = upperToleranceAbsolute;
            LowerToleranceAbsoluteInDisplayUnit = lowerToleranceAbsoluteInDisplayUnit;
            UpperToleranceAbsoluteInDisplayUnit = upperToleranceAbsoluteInDisplayUnit;
        }

        public WeighingInState State { get; private set; }
        public decimal TargetWeight { get; private set; }
        public decimal TargetWeightInDisplayUnit { get; private set; }
        public decimal Start { get; private set; }
        public decimal End { get; private set; }
        public decimal? LowerToleranceAbsolute { get; private set; }
        public decimal? UpperToleranceAbsolute { get; private set; }
        public decimal? LowerToleranceAbsoluteInDisplayUnit { get; private set; }
        public decimal? UpperToleranceAbsoluteInDisplayUnit { get; private set; }
    }
}
