using System;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// The Test Weight Summary class contains the basic information for a test weight
    /// </summary>
    public class TestWeightSummary 
    {
        /// <summary>
        /// Builds the summary from a test weight; a combined weight without its own IDs takes them
        /// from its individual weights.
        /// </summary>
        public TestWeightSummary(ITestWeight testWeight)
        {
            ExternalId = testWeight.ExternalId;
            Name = testWeight.Name;
            var combinedWeight = testWeight as ICombinedTestWeight;
            IsCombinedWeight = combinedWeight != null;

            // Only when the combined weight has no WeightId of its own; an individual weight keeps
            // its value, even null or empty.
            if (string.IsNullOrEmpty(testWeight.WeightId) && combinedWeight != null)
            {
                // Blank IDs are skipped, so parts "A", "" and "C" give "A / C"; if every part is
                // blank the result is an empty string.
                WeightId = string.Join(" / ", combinedWeight.IndividualTestWeights
                                                            .Where(w => !string.IsNullOrEmpty(w.WeightId))
                                                            .Select(w => w.WeightId)
                                                            .ToArray());
            }
            else
            {
                WeightId = testWeight.WeightId;
            }

            if (string.IsNullOrEmpty(testWeight.WeightSetId) && combinedWeight != null)
            {
                // Same rule as for WeightId: non-empty set IDs joined with " / ", in the order of
                // the individual weights.
                WeightSetId = string.Join(" / ", combinedWeight.IndividualTestWeights
                                                 .Where(w => !string.IsNullOrEmpty(w.WeightSetId))
                                                 .Select(w => w.WeightSetId).ToArray());
            }
            else
            {
                WeightSetId = testWeight.WeightSetId;
            }
        }

        /// <summary>
        /// Takes the values as given; nothing is derived or checked here.
        /// </summary>
        public TestWeightSummary(Guid externalId, string name, string weightId, string weightSetId, bool isCombinedWeight)
        {
            IsCombinedWeight = isCombinedWeight;
            ExternalId = externalId;
            Name = name;
            WeightId = weightId;
            WeightSetId = weightSetId;
        }

        #region Properties

        public bool IsCombinedWeight { get; private set; }

        public Guid ExternalId { get; private set; }

        public string Name { get; private set; }

        /// <summary>
        /// The Weight ID is the unique ID of a single test weight.<br />
        /// e.g. an OIML E2 weight
        /// </summary>
        public string WeightId { get; private set; }

        /// <summary>
        /// The Weight Set ID is a number that your organization uses to group multiple weights together.<br />
        /// </summary>
        public string WeightSetId { get; private set; }
        #endregion

    }
}
