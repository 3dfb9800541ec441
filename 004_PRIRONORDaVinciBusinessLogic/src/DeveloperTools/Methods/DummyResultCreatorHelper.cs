using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using D=PRIRONOR.DaVinci.Database;
using W=PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    /// <summary>
    /// Builds minimal dummy results holding only a net weight and a step number.
    /// </summary>
    internal static class DummyResultCreatorHelper
    {
        #region --Private, static-- = = = = =

        /// <summary>
        ///   Factory method for creating a new result.
        /// </summary>
        /// <param name="netWeight"> The measured net weight of the result. </param>
        /// <returns> The created result. </returns>
        public static WeighingResult CreateNewWeighingResult(Weight netWeight)
        {
            // Defaults to step 1.
            return CreateNewWeighingResult(netWeight, 1);
        }

        /// <summary>
        ///   Factory method for creating a new result.
        /// </summary>
        /// <param name="netWeight"> The measured net weight of the result. </param>
        /// <param name="step"> weighing step number. </param>
        /// <returns> The created result. </returns>
        public static WeighingResult CreateNewWeighingResult(Weight netWeight, int step)
        {
            return new WeighingResult
            {
                NetWeight = CreateNetWeight(netWeight),
                WeighingStepNumber = step
            };
        }

        /// <summary>
        /// Copies value, precision and unit into a result entity so the weight is built the same
        /// way as a stored result; the false argument is passed unchanged to ResultWeight.Create.
        /// </summary>
        private static W::ResultWeight CreateNetWeight(Weight netWeight)
        {
            return W::ResultWeight.Create(new D::ResultEntity
            {
                NetWeight = netWeight.Value,
                NetWeightPrecision = netWeight.Precision,
                WeightUnit = (int)netWeight.Unit
            }, W::ResultWeightUsage.NetWeight, false, netWeight.CustomUnit);
        }

        #endregion --Private, static-- - - - - -
    }
}
