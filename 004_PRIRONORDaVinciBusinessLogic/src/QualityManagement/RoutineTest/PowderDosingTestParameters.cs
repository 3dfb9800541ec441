using System;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Defines the <see cref="PowderDosingTest"/> parameters.
    /// </summary>
    public class PowderDosingTestParameters
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowderDosingTestParameters"/> class.
        /// </summary>
        /// <param name="targetWeight">Target weight limit for the dosing process.</param>
        /// <param name="tolerance">Tolerance range around the target weight.</param>
        /// <param name="standardDeviationLimit">Limit of the standard deviation.</param>
        /// <param name="dosingTimeLimitInS">Dosing time limit in seconds.</param>
        /// <param name="dosingHeadId">Dosing head Id.</param>
        /// <param name="headType">Dosing head type id.</param>
        /// <param name="headId">Dosing head id.</param>
        /// <param name="dosingHeadSubstance">Substance that is in the dosing head.</param>
        /// <param name="dosingHeadExpiryDate"><see cref="DateTime"/> when the test substance will expire.</param>
        /// <param name="remainingDoses">Number of doses that are stored in the Dosing Head powder test data.</param>
        /// <param name="addInitializationStep">Parameter that determines wether an initialization step shall be added to the powder dosing test. This step shall be true only for the cases where something is added to the <see cref="PowderDosingTest"/> that cannot be changed afterwards.</param>
        /// <param name="remainingQuantityInMilligram">Remaining test item quantity in the pan in mg.</param>
        public PowderDosingTestParameters(
            Weight targetWeight,
            Weight tolerance,
            Weight standardDeviationLimit,
            int dosingTimeLimitInS,
            Guid dosingHeadId,
            string headType,
            string headId,
            string dosingHeadSubstance,
            DateTime dosingHeadExpiryDate,
            int remainingDoses,
            bool addInitializationStep,
            decimal remainingQuantityInMilligram)
        {
            // The three weights and both head strings are mandatory. The substance name, expiry
            // date, dose count and remaining quantity are stored without any check.
            TargetWeight = targetWeight.ThrowIfNull("targetWeight");
            Tolerance = tolerance.ThrowIfNull("tolerance");
            StandardDeviationLimit = standardDeviationLimit.ThrowIfNull("standardDeviationLimit");
            DosingTimeLimitInS = dosingTimeLimitInS;
            // An empty Guid is rejected here as well as in the factory, so parameters built
            // elsewhere are held to the same rule.
            if (dosingHeadId == Guid.Empty)
            {
                throw new ArgumentException("Dosing head id cannot be empty.", "dosingHeadId");
            }
            DosingHeadId = dosingHeadId;
            HeadType = headType.ThrowIfNullOrEmpty("headType");
            HeadId = headId.ThrowIfNullOrEmpty("headId");
            DosingHeadSubstance = dosingHeadSubstance;
            DosingHeadExpiryDate = dosingHeadExpiryDate;
            // Only the starting count is stored here. Steps decrement the test's own
            // RemainingDoses, so this property keeps the value read from the head.
            RemainingDoses = remainingDoses;
            AddInitializationStep = addInitializationStep;
            RemainingQuantityInMilligram = remainingQuantityInMilligram;
        }

        /// <summary>
        /// Gets the target weight limit for the dosing process.
        /// </summary>
        public Weight TargetWeight { get; private set; }

        /// <summary>
        /// Gets the tolerance range around the target weight.
        /// </summary>
        public Weight Tolerance { get; private set; }

        /// <summary>
        /// Gets the limit of the standard deviation.
        /// </summary>
        public Weight StandardDeviationLimit { get; private set; }

        /// <summary>
        /// Gets the Dosing time limit in seconds.
        /// </summary>
        public int DosingTimeLimitInS { get; private set; }

        /// <summary>
        /// Dosing head Id.
        /// </summary>
        public Guid DosingHeadId { get; private set; }

        /// <summary>
        /// Dosing head type id.
        /// </summary>
        public string HeadType { get; private set; }

        /// <summary>
        /// Dosing head id.
        /// </summary>
        public string HeadId { get; private set; }

        /// <summary>
        /// Substance that is in the dosing head.
        /// </summary>
        public string DosingHeadSubstance { get; private set; }

        /// <summary>
        /// <see cref="DateTime"/> when the test substance will expire.
        /// </summary>
        public DateTime DosingHeadExpiryDate { get; private set; }

        /// <summary>
        /// Number of doses that are stored in the Dosing Head powder test data.
        /// </summary>
        public int RemainingDoses { get; private set; }

        /// <summary>
        /// Parameter that determines wether an initialization
        /// step shall be added to the powder dosing test. This step
        /// shall be true only for the cases where something is added to the 
        /// <see cref="PowderDosingTest"/> that cannot be changed afterwards.
        /// </summary>
        public bool AddInitializationStep { get; private set; }

        /// <summary>
        /// Remaining test item quantity in the pan in mg.
        /// </summary>
        public decimal RemainingQuantityInMilligram { get; private set; }
    }
}
