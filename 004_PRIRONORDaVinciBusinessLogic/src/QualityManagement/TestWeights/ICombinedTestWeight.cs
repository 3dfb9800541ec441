using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Describes a combined test weight that consists of 1 - n individual test weights.
    /// </summary>
    public interface ICombinedTestWeight : ITestWeight, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the name of the combined test weight. The name is unique and provided by the user.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the lowest <see cref="WeightClass"/> of all individual test weights.
        /// </summary>
        WeightClass WeightClass { get; set; }

        /// <summary>
        /// Gets the individual test weights that make up the combined test weight.
        /// </summary>
        IEnumerable<IIndividualTestWeight> IndividualTestWeights { get; }

        /// <summary>
        /// Updates the individual test weights. Does not execute property changed.
        /// </summary>
        /// <param name="individualTestWeights">New individual test weights collection.</param>
        void UpdateIndividualTestWeights(IEnumerable<IIndividualTestWeight> individualTestWeights);

        /// <summary>
        /// Determines whether the combined test weight contains the specified individual
        /// test weight.
        /// </summary>
        /// <param name="individualTestWeight">The individual test weight to query.</param>
        /// <returns>
        /// <c>true</c> if the specified individual test weight
        /// is included as part of this combined test weight; <c>false</c> otherwise.
        /// </returns>
        bool Contains(IIndividualTestWeight individualTestWeight);

        /// <summary>
        /// Gets a value indicating whether this instance has been modified and needs saving.
        /// </summary>
        bool HasChanged { get; }
    }
}
