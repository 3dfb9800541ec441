using System.Collections.Generic;
using System.ComponentModel;
using System;
using Database = PRIRONOR.DaVinci.Database;
using WeightClass = PRIRONOR.DaVinci.Database.WeightClass;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Defines methods to create wrappers for different types of test weights.
    /// </summary>
    public interface ITestWeightService : ITestWeightProvider, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds all the available test weights.
        /// </summary>
        IEnumerable<ITestWeight> TestWeights { get; }

        /// <summary>
        /// Holds all individual test weights.
        /// </summary>
        IEnumerable<IIndividualTestWeight> IndividualTestWeights { get; }

        /// <summary>
        /// Holds all combined test weights.
        /// </summary>
        IEnumerable<ICombinedTestWeight> CombinedTestWeights { get; }

        /// <summary>
        /// Gets a test weight from its history by the database id.
        /// </summary>
        /// <param name="historyId">Database id of the test weight history entry.</param>
        /// <returns>Specified test weight history entry.</returns>
        ITestWeight GetTestWeightFromHistory(long historyId);

        /// <summary>
        /// Creates an initialized instance of an IIndividualTestWeight interface. 
        /// </summary>
        /// <returns>Implementation of the IIndividualTestWeight interface.</returns>
        IIndividualTestWeight CreateIndividualTestWeight();

        /// <summary>
        /// Adds an individual test weight to the database,
        /// also if a combined type contains the weight, the stored single weight is updated.
        /// </summary>
        /// <param name="individualTestWeight">Individual test weight to add.</param>
        void AddIndividualTestWeight(IIndividualTestWeight individualTestWeight);

        /// <summary>
        /// Deletes the given individual test weight from the database if possible.
        /// </summary>
        /// <param name="individualTestWeight">The individual test weight to delete.</param>
        void DeleteIndividualTestWeight(IIndividualTestWeight individualTestWeight);

        /// <summary>
        /// Reloads the individual test weight from the database.
        /// </summary>
        /// <param name="weight">Individual test weight.</param>
        /// <returns>Reloaded individual test weight.</returns>
        IIndividualTestWeight ReloadIndividualTestWeight(IIndividualTestWeight weight);

        /// <summary>
        /// Imports individual and combined test weights (including all test weight histories).
        /// </summary>
        /// <param name="testWeights">The test weights.</param>
        void ImportTestWeights(IEnumerable<ITestWeight> testWeights);

        /// <summary>
        /// Creates an initialized instance of an ICombinedTestWeight interface. 
        /// </summary>
        /// <returns>Implementation of the ICombinedTestWeight interface.</returns>
        ICombinedTestWeight CreateCombinedTestWeight();

        /// <summary>
        /// Adds a combined test weight to the database, 
        /// also all the single type which make up the combined type are updated.
        /// </summary>
        /// <param name="combinedWeight">Combined test weight to add.</param>
        void AddCombinedTestWeight(ICombinedTestWeight combinedWeight);

        /// <summary>
        /// Deletes the given combined test weight from the database if possible.
        /// </summary>
        /// <param name="combinedTestWeight">The combined test weight to delete.</param>
        void DeleteCombinedTestWeight(ICombinedTestWeight combinedTestWeight);

        /// <summary>
        /// Reloads the given combined test weight from the database.
        /// </summary>
        /// <param name="combinedWeight">Combined test weight.</param>
        /// <returns>Reloaded combined test weight.</returns>
        ICombinedTestWeight ReloadCombinedTestWeight(ICombinedTestWeight combinedWeight);

        /// <summary>
        /// Saves all changes for the given test weights in the database.
        /// </summary>
        /// <param name="testWeightsToSave">Test weights to save.</param>
        void SaveAllChanges(IList<ITestWeight> testWeightsToSave);

        /// <summary>
        /// Holds all the available weight classes as defined by OIML.
        /// </summary>
        IEnumerable<WeightClass> AvailableWeightClasses { get; }

        /// <summary>
        /// When set replaces the current database providers with the given one. All events will then be invoked by the new provider.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void SetProvider(ITestWeightProvider provider);

        /// <summary>
        /// Equips the underlying service with the default providers again (that is, the database test weight provider).
        /// </summary>
        void ResetProvider();
    }

    /// <summary>
    /// Delegate for reacting on retrived test weights.
    /// </summary>
    /// <param name="testWeights">Test weights which are retreived by the in memory service.</param>
    public delegate void TestWeightSummaryResultCallback(IEnumerable<TestWeightSummary> testWeights);
}
