/*
 * Produces SQC calculators in place of plain ones: Create is overridden to build a
 * SqcWeighingInCalculator with the base factory's MaximumWeight, and CreateSqcWeighingInCalculator
 * casts that result to the SQC interface.
 */
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcWeighingInCalculatorFactory : WeighingInCalculatorFactory, ISqcWeighingInCalculatorFactory
    {
        public SqcWeighingInCalculatorFactory(ILoadcellSettings loadcellSettings)
            : base(loadcellSettings)
        {
        }

        public override IWeighingInCalculator Create()
        {
            return new SqcWeighingInCalculator(MaximumWeight);
        }

        public ISqcWeighingInCalculator CreateSqcWeighingInCalculator()
        {
            return (ISqcWeighingInCalculator)Create();
        }
    }
}
