namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Interface of SQC WeighingInCalculator factory.
    /// </summary>
    public interface ISqcWeighingInCalculatorFactory
    {
        /// <summary>
        /// Creates the Sqc weighing in calculator, which performs calculations on SQC weighing in.
        /// </summary>
        /// <returns>Sqc weighing in calculator</returns>
        ISqcWeighingInCalculator CreateSqcWeighingInCalculator();
    }
}
