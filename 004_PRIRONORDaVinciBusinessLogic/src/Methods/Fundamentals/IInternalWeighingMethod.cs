namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Interface for internally used methods for accessing method class.
    /// </summary>
    internal interface IInternalWeighingMethod : IWeighingMethod, IDatabaseObject<MethodEntity>
    {
        /// <summary>
        /// Creates an instance that can be used to edit the data of an existing instance.
        /// </summary>
        /// <returns>Edit instance</returns>
        IInternalWeighingMethod CreateEditingInstance();

        /// <summary>
        /// Initializes an existing instance with the data collected in a separate instance.
        /// </summary>
        /// <param name="newMethodInstance"></param>
        void InitializeNewInstance(IInternalWeighingMethod newMethodInstance);

        /// <summary>
        /// Marks the Method as deleted.
        /// </summary>
        void MarkAsDeleted();

        /// <summary>
        /// Tells the method that it's current data is committed to the database. HasChanged flag should be reset.
        /// </summary>
        void ResetChanged();

        /// <summary>
        /// Save this instance to the database
        /// </summary>
        /// <param name="mode">Kind of deletion, if flagged as deleted</param>
        void Save(DeleteMode mode);

        /// <summary>
        /// Resets HasChanged flag to given value
        /// </summary>
        /// <param name="status">true if method has been changed; false otherwise</param>
        void SetHasChanged(bool status);

        /// <summary>
        /// Set IsLftStartupMethod flag to the given value.
        /// </summary>
        /// <param name="isLftStartupMethod">IsLftStartupMethod status</param>
        void SetLftStartup(bool isLftStartupMethod);

        /// <summary>
        /// Set method status to a certain value.
        /// </summary>
        /// <param name="status"></param>
        void SetStatus(MethodStatus status);

        /// <summary>
        /// Set method locked to a certain value.
        /// </summary>
        /// <param name="locked">true to set method locked;otherwise false.</param>
        void SetLocked(bool locked);
    }
}
