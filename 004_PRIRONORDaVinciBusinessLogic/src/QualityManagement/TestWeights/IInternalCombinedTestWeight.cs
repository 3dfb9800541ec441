using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Describes an extended combined test weight that is visible by the Training component only.
    /// </summary>
    internal interface IInternalCombinedTestWeight : ICombinedTestWeight
    {
        /// <summary>
        /// Gets a value indicating whether this instance has already entity id.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Gets the modification id of the test weight.
        /// </summary>
        Guid ModificationId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is invalid anymore and can not be used for any actions.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has been modified and needs saving.
        /// </summary>
        bool IsModified { get; }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        void Delete();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save(bool updateOnly);

        /// <summary>
        /// Check configuration permission.
        /// </summary>
        void CheckConfigurationPermission();

        /// <summary>
        /// Refreshes the instance using the given list of available test weights.
        /// </summary>
        /// <param name="availableTestWeights">A list of available test weights.</param>
        void Refresh(IEnumerable<IIndividualTestWeight> availableTestWeights);
    }
}
