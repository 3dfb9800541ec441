using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    /// <summary>
    /// Definition of sqc band name.
    /// </summary>
    public enum SqcToleranceBandName
    {
        /// <summary>
        /// Above the upper T2 limit.
        /// </summary>
        AboveUpperT2,

        /// <summary>
        /// On the upper T2 limit, or just below it.
        /// </summary>
        UpperT2AndLower,

        /// <summary>
        /// Between the upper T1 and T2 limits.
        /// </summary>
        BetweenUpperT1AndT2,

        /// <summary>
        /// On the upper T1 limit, or just below it.
        /// </summary>
        UpperT1AndLower,

        /// <summary>
        /// The section from the nominal weight up to upper T1 is split into three; this is the
        /// third, next to T1.
        /// </summary>
        ThirdBetweenNominalAndUpperT1,

        /// <summary>
        /// Middle third between the nominal weight and upper T1.
        /// </summary>
        SecondBetweenNominalAndUpperT1,

        /// <summary>
        /// First third above the nominal weight.
        /// </summary>
        FirstBetweenNominalAndUpperT1,

        /// <summary>
        /// At or close to the nominal weight.
        /// </summary>
        NearNominal,

        /// <summary>
        /// First third below the nominal weight.
        /// </summary>
        FirstBetweenNominalAndLowerT1,

        /// <summary>
        /// Middle third between the nominal weight and lower T1.
        /// </summary>
        SecondBetweenNominalAndLowerT1,

        /// <summary>
        /// Third next to lower T1.
        /// </summary>
        ThirdBetweenNominalAndLowerT1,

        /// <summary>
        /// On the lower T1 limit, or just above it.
        /// </summary>
        LowerT1AndAbove,

        /// <summary>
        /// Between the lower T1 and T2 limits.
        /// </summary>
        BetweenLowerT1AndT2,

        /// <summary>
        /// On the lower T2 limit, or just above it.
        /// </summary>
        LowerT2AndAbove,

        /// <summary>
        /// Below the lower T2 limit.
        /// </summary>
        BelowLowerT2
    }

    /// <summary>
    /// Definition of SQC tolerance state.
    /// </summary>
    public enum SqcToleranceState
    {
        /// <summary>
        /// No state has been calculated yet.
        /// </summary>
        Undefined,

        /// <summary>
        /// Within tolerance.
        /// </summary>
        Ok,

        /// <summary>
        /// Outside tolerance.
        /// </summary>
        NotOk,

        /// <summary>
        /// Between the limits and close to failing.
        /// </summary>
        Marginal
    }

    /// <summary>
    /// Definition of SQC interim tolerance state.
    /// </summary>
    public enum SqcInterimToleranceState
    {
        /// <summary>
        /// The interim weight lies below the tolerance range.
        /// </summary>
        BelowTolerance,

        /// <summary>
        /// The interim weight lies within the tolerance range.
        /// </summary>
        InTolerance,

        /// <summary>
        /// The interim weight lies above the tolerance range.
        /// </summary>
        AboveTolerance
    }

    /// <summary>
    /// Interface of SQC weighing in calculator.
    /// </summary>
    public interface ISqcWeighingInCalculator : IWeighingInCalculator
    {
        #region Public methods

        /// <summary>
        /// Calculates the state of the sqc tolerance.
        /// </summary>
        /// <param name="netWeightValue">Net weight value without packaging tare.</param>
        /// <param name="resultWeightUnit">Unit of net and nominal weight.</param>
        /// <returns>The calculated sqc tolerance state.</returns>
        SqcToleranceState CalculateSqcToleranceState(decimal netWeightValue, WeightUnit resultWeightUnit);

        /// <summary>
        /// Prepares the sqc tolerance band calculation.
        /// </summary>
        void PrepareSqcToleranceBandCalculation();

        /// <summary>
        /// Calculates the sqc tolerance band.
        /// </summary>
        /// <param name="netWeightValue">The net weight value without packaging tare.</param>
        /// <param name="resultWeightUnit">Unit of net and nominal weight.</param>
        /// <returns>
        /// The name of the band according to the weight value as SqcToleranceBandName elements.
        /// </returns>
        SqcToleranceBandName CalculateSqcToleranceBand(decimal netWeightValue, WeightUnit resultWeightUnit);
        
        #endregion
    }
}
