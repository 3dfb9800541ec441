using System.Collections.Generic;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Defines methods to create wrappers for different types of test weights.
    /// </summary>
    public interface ITestWeightFactory
    {
        /// <summary>
        /// Initializes a new instance of the ICombinedTestWeight interface.
        /// </summary>
        ICombinedTestWeight CreateCombinedTestWeight();

        /// <summary>
        /// Initializes a new instance of the ICombinedTestWeight interface.
        /// </summary>
        /// <param name="entity">Combined test weight entity</param>
        /// <param name="availableTestWeights">Available individual test weights</param>
        /// <returns>New instance</returns>
        ICombinedTestWeight CreateCombinedTestWeight(CombinedTestWeightEntity entity, IEnumerable<IIndividualTestWeight> availableTestWeights);

        /// <summary>
        /// Initializes a new instance of the ICombinedTestWeight interface from history data.
        /// </summary>
        /// <param name="entity">History entry of the test weight.</param>
        /// <returns>Created test weight data.</returns>
        ICombinedTestWeight CreateCombinedTestWeightFromHistory(TestWeightHistory entity);

        /// <summary>
        /// Initializes a new instance of the IIndividualTestWeight interface.
        /// </summary>
        IIndividualTestWeight CreateIndividualTestWeight();

        /// <summary>
        /// Initializes a new instance of the IIndividualTestWeight interface.
        /// </summary>
        /// <param name="entity">Individual test weight entity.</param>
        /// <returns>New instance</returns>
        IIndividualTestWeight CreateIndividualTestWeight(TestWeightEntity entity);

        /// <summary>
        /// Initializes a new instance of the IIndividualTestWeight interface from history data.
        /// </summary>
        /// <param name="entity">History entry of the test weight.</param>
        /// <returns>Created test weight data.</returns>
        IIndividualTestWeight CreateIndividualTestWeightFromHistory(TestWeightHistory entity);

        /// <summary>
        /// Initializes a new instance of the IIndividualTestWeight interface for adjustment purpose.
        /// </summary>
        /// <param name="externalId">the external ID of the weight.</param>
        /// <param name="modificationId">The modification id of the weight.</param>
        /// <returns>New instance</returns>
        IIndividualTestWeight CreateTransientIndividualTestWeight(System.Guid externalId, System.Guid modificationId);

        /// <summary>
        /// Initializes a new instance of the ICombinedTestWeight interface for Adjustment purposes.
        /// </summary>
        /// <param name="externalId">The external ID.</param>
        /// <param name="modificationId">The modification ID.</param>
        /// <param name="weightId">The weight ID.</param>
        /// <param name="nominalWeight">The nominal weight.</param>
        /// <param name="actualWeight">The actual weight.</param>
        ICombinedTestWeight CreateTransientCombinedTestWeight(System.Guid externalId, System.Guid modificationId, string weightId, Weight nominalWeight, Weight actualWeight);
    }
}
