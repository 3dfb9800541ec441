using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// Describes an extended test weight that is visible by the Training component only.
    /// </summary>
    internal interface IInternalIndividualTestWeight : IIndividualTestWeight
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
        /// Gets the entity id of the test weight.
        /// </summary>
        /// <returns>
        /// A nullable, the entity id of the test weight.
        /// </returns>
        long? EntityId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is invalid anymore and can not be used for any actions.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets a value indicating whether this instance has been modified and needs saving.
        /// </summary>
        bool IsModified { get; }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save(bool updateOnly);

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        void Delete();

        /// <summary>
        /// Check configuration permission.
        /// </summary>
        void CheckConfigurationPermission();

        /// <summary>
        /// Refreshes the instance using the current data from database.
        /// </summary>
        void Refresh();
    }
}
