namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    /// <summary>
    /// Contains calibration information of which multiple instances can be associated with tolerance profiles used for balance adjustment.
    /// </summary>
    public interface IPersistentCalibrationInformation : ICalibrationInformation
    {
        #region Public Methods and Operators

        /// <summary>
        /// Saves the current status of the instance to the database.
        /// </summary>
        /// <param name="updateOnly">if set to <c>true</c> [update only].</param>
        void Save(bool updateOnly);

        /// <summary>
        /// Deletes the tolerance profile associated with this instance.
        /// </summary>
        void Delete();

        #endregion
    }
}
