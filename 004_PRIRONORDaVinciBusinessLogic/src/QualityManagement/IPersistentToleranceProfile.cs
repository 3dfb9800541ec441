namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    using System;

    /// <summary>
    /// Interface of a persistent tolerance profile.
    /// </summary>
    public interface IPersistentToleranceProfile : IToleranceProfile
    {
        #region Public Methods and Operators

        /// <summary>
        /// Saves the current status of the instance to the database.
        /// </summary>
        void Save();

        /// <summary>
        /// Saves the current status of the instance to the database.
        /// </summary>
        void Save(bool updateOnly, Guid modificationId);

        /// <summary>
        /// Deletes this instance from the database.
        /// </summary>
        void Delete();

        #endregion
    }
}
