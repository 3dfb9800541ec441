/*
 * Converts test weights between the LabX RPC contract types (IndividualTestWeight and
 * CombinedTestWeight, both handled as TestWeightBase) and the business-logic test weight
 * interfaces, in both directions. Public methods check the runtime type and hand off to private
 * overloads for individual or combined weights. Combined overloads convert each member weight
 * through the matching individual overload. Inbound conversion builds transient objects through a
 * caller-supplied ITestWeightFactory and cuts names to 22 characters. Outbound conversion fills
 * new contract objects and sets optional values only when the source has them.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using System.Linq;
using WeightUnit = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit;
using Weight = PRIRONOR.DaVinci.Devices.Utilities.Weight;
using CombinedTestWeight = PRIRONOR.DaVinci.LabXContracts.Midl.CombinedTestWeight;
using IndividualTestWeight = PRIRONOR.DaVinci.LabXContracts.Midl.IndividualTestWeight;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    internal static class TestWeightMappingExtensions
    {
        #region Public methods

        /// <summary>
        /// Builds a short summary for listing. An individual weight supplies its own WeightSetId. A
        /// combined weight joins its members' set ids, so members with "A", null and "B" give "A /
        /// B". Any other subtype leaves the id null.
        /// </summary>
        public static TestWeightSummary ToTestWeightSummary(this TestWeightBase labXTestWeight)
        {
            string weightSetId = null;
            bool isIndividual = false;

            if (labXTestWeight is IndividualTestWeight)
            {
                IndividualTestWeight individualLabXTestWeight = (IndividualTestWeight)labXTestWeight;
                weightSetId = individualLabXTestWeight.WeightSetId;
            }
            else if (labXTestWeight is CombinedTestWeight)
            {
                CombinedTestWeight combinedLabXTestWeight = (CombinedTestWeight)labXTestWeight;

                // Null or empty set ids are dropped before joining, so a combined weight whose
                // members have no set id gets an empty string, not null.
                weightSetId = string.Join(" / ", combinedLabXTestWeight.TestWeights.Where(w => !string.IsNullOrEmpty(w.WeightSetId))
                                                                                    .Select(w => w.WeightSetId)
                                                                                    .ToArray());

                // The flag is true only in the combined branch. Individual weights and
                // unrecognized subtypes pass false.
                isIndividual = true;
            }

            return new TestWeightSummary(labXTestWeight.Id.ToGuid(),
                                         labXTestWeight.Name,
                                         labXTestWeight.UserDefinedId,
                                         weightSetId,
                                         isIndividual);
        }

        /// <summary>
        /// Dispatches by runtime type to the private overloads. Any subtype other than individual
        /// or combined returns null, not an exception.
        /// </summary>
        public static ITestWeight ToTransientTestWeight(this TestWeightBase labXTestWeight, ITestWeightFactory testWeightFactory)
        {
            ITestWeight result = null;

            IndividualTestWeight individualTestWeight = labXTestWeight as IndividualTestWeight;
            if (individualTestWeight != null)
            {
                result = individualTestWeight.ToTransientTestWeight(testWeightFactory);
            }
            else
            {
                CombinedTestWeight combinedTestWeight = labXTestWeight as CombinedTestWeight;
                if (combinedTestWeight != null)
                {
                    result = combinedTestWeight.ToTransientTestWeight(testWeightFactory);
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse direction: it checks for the internal interfaces, not the public ones, because
        /// the private overloads read members declared on them. An object implementing neither
        /// returns null.
        /// </summary>
        public static TestWeightBase ToTestWeight(this ITestWeight testWeight)
        {
            IInternalIndividualTestWeight individualTestWeight = testWeight as IInternalIndividualTestWeight;
            if (individualTestWeight != null)
            {
                return individualTestWeight.ToTestWeight();
            }

            IInternalCombinedTestWeight combinedTestWeight = testWeight as IInternalCombinedTestWeight;
            if (combinedTestWeight != null)
            {
                return combinedTestWeight.ToTestWeight();
            }

            return null;
        }
        #endregion

        #region Private methods

		/// <summary>
		/// Always sets the identity, name, class, set, certificate id and nominal fields. Actual
		/// weight and both dates are set only when present, so the contract leaves them unset
		/// otherwise.
		/// </summary>
		private static IndividualTestWeight ToTestWeight(this IInternalIndividualTestWeight testWeight)
		{
			IndividualTestWeight labXTestWeight = new IndividualTestWeight
			{
				Id = testWeight.ExternalId.ToRpcGuid(true),
				VersionId = testWeight.ModificationId.ToRpcGuid(true),
				Name = testWeight.Name,
				WeightClass = testWeight.WeightClass.ToWeightClass(),
				UserDefinedId = testWeight.WeightId,
				WeightSetId = testWeight.WeightSetId,
				NominalWeight = new MassValue { Value = testWeight.NominalWeight.ToRpcDecimal(), Unit = testWeight.NominalWeightUnit.ToMassUnit() },
				CertificateId = testWeight.CertificateId,
			};

			if(testWeight.ActualWeight != null)
			{
				// ActualWeight is nullable here; the null check above makes reading .Value safe
				// from an empty value.
				labXTestWeight.ActualWeight = new MassValue { Value = testWeight.ActualWeight.Value.ToRpcDecimal(), Unit = testWeight.ActualWeightUnit.ToMassUnit() };
			}
			if (testWeight.CertificateDate != null)
			{
				labXTestWeight.CertificateDate = testWeight.CertificateDate.ToRpcDateTime();
			}
			if (testWeight.NextCalibrationDate != null)
			{
				labXTestWeight.NextCalibrationDate = testWeight.NextCalibrationDate.ToRpcDateTime();
			}

			return labXTestWeight;
		}

        private static CombinedTestWeight ToTestWeight(this IInternalCombinedTestWeight testWeight)
        {
            // Unlike the individual mapping, this sets no weight set id, certificate id or dates
            // at the combined level. Those values travel only on the member weights.
            CombinedTestWeight labXTestWeight = new CombinedTestWeight
			{
				Id = testWeight.ExternalId.ToRpcGuid(true),
				VersionId = testWeight.ModificationId.ToRpcGuid(true),
				Name = testWeight.Name,
				WeightClass = testWeight.WeightClass.ToWeightClass(),
				UserDefinedId = testWeight.WeightId,
				NominalWeight = new MassValue { Value = testWeight.NominalWeight.ToRpcDecimal(), Unit = testWeight.NominalWeightUnit.ToMassUnit() },
                TestWeights = testWeight.IndividualTestWeights.Select(w => ((IInternalIndividualTestWeight)w).ToTestWeight()).ToArray()
			};

			if (testWeight.ActualWeight != null)
			{
				labXTestWeight.ActualWeight = new MassValue { Value = testWeight.ActualWeight.Value.ToRpcDecimal(), Unit = testWeight.ActualWeightUnit.ToMassUnit() };
			}

			return labXTestWeight;
        }

        private static ICombinedTestWeight ToTransientTestWeight(this CombinedTestWeight labXTestWeight, ITestWeightFactory testWeightFactory)
        {
            // The nominal weight goes through nullable conversions into Weight.Create, so the
            // factory receives a Weight object rather than separate value and unit fields.
            var nominalWeight = Weight.Create(labXTestWeight.NominalWeight.Value.ToNullableDecimal(), labXTestWeight.NominalWeight.Unit.ToNullableWeightUnit());

            Weight actualWeight = null;
            // The actual weight stays null when the contract omits it, and the factory receives
            // that null.
            if (labXTestWeight.ActualWeight != null)
            {
                actualWeight = Weight.Create(labXTestWeight.ActualWeight.Value.ToNullableDecimal(), labXTestWeight.ActualWeight.Unit.ToNullableWeightUnit());
            }

            var combinedTestWeight = testWeightFactory.CreateTransientCombinedTestWeight(labXTestWeight.Id.ToGuid(),
                                                                                labXTestWeight.VersionId.ToGuid(),
                                                                                labXTestWeight.UserDefinedId,
                                                                                nominalWeight,
                                                                                actualWeight);

            // Names longer than 22 characters keep only the first 22, so a 30-character name loses
            // its last 8 characters. The individual mapping below uses the same limit.
            combinedTestWeight.Name = labXTestWeight.Name.Length > 22 ? labXTestWeight.Name.Substring(0, 22) : labXTestWeight.Name;
            combinedTestWeight.WeightClass = labXTestWeight.WeightClass.ToWeightClass();

            // Select is deferred, so each member is converted only when the sequence is
            // enumerated, and again on every enumeration.
            System.Collections.Generic.IEnumerable<IIndividualTestWeight> individualTestWeights = labXTestWeight.TestWeights
                .Select(individualLabXTestWeight => individualLabXTestWeight.ToTransientTestWeight(testWeightFactory));

            // The members are attached after the combined weight is created. They are not factory
            // arguments.
            combinedTestWeight.UpdateIndividualTestWeights(individualTestWeights);

            return combinedTestWeight;
        }

        private static IIndividualTestWeight ToTransientTestWeight(this IndividualTestWeight labXTestWeight, ITestWeightFactory testWeightFactory)
        {
            // The factory takes only the id and version. Every other field is assigned afterwards
            // as a property.
            IIndividualTestWeight individualTestWeight = testWeightFactory.CreateTransientIndividualTestWeight(labXTestWeight.Id.ToGuid(),
                                                                                                               labXTestWeight.VersionId.ToGuid());

            individualTestWeight.Name = labXTestWeight.Name.Length > 22 ? labXTestWeight.Name.Substring(0, 22) : labXTestWeight.Name;
            individualTestWeight.WeightClass = labXTestWeight.WeightClass.ToWeightClass();

            individualTestWeight.WeightId = labXTestWeight.UserDefinedId;
            // The nominal value uses the non-nullable ToDecimal, while the actual value below uses
            // ToNullableDecimal, because only the actual weight is optional.
            individualTestWeight.NominalWeight = labXTestWeight.NominalWeight.Value.ToDecimal();
            individualTestWeight.NominalWeightUnit = labXTestWeight.NominalWeight.Unit.ToWeightUnit();

            // When the contract has no actual weight, both actual weight and unit keep whatever
            // the factory set.
            if (labXTestWeight.ActualWeight != null)
            {
                individualTestWeight.ActualWeight = labXTestWeight.ActualWeight.Value.ToNullableDecimal();
                individualTestWeight.ActualWeightUnit = labXTestWeight.ActualWeight.Unit.ToWeightUnit();
            }

            individualTestWeight.WeightSetId = labXTestWeight.WeightSetId;
            individualTestWeight.CertificateId = labXTestWeight.CertificateId;
            
            
            RpcDateTime labXCertificateDate = labXTestWeight.CertificateDate;
            RpcDateTime labXNextCalibrationDate = labXTestWeight.NextCalibrationDate;

            // Dates are copied only when present. A missing certificate or next calibration date
            // leaves the transient object's value untouched.
            if (labXCertificateDate != null)
            {
                individualTestWeight.CertificateDate = labXCertificateDate.ToDateTime();
            }

            if (labXNextCalibrationDate != null)
            {
                individualTestWeight.NextCalibrationDate = labXNextCalibrationDate.ToDateTime();
            }

            return individualTestWeight;
        }
        #endregion
    }
}
