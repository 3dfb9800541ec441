namespace PRIRONOR.DaVinci.Database
{
    #region

    

    #endregion

    /// <summary>
    /// Dual interface representation of the <see cref="SettingDal"/>.
    /// </summary>
    public interface ISettingDal
    {
        #region Properties

        /// <summary>
        /// Gets the system settings entity.
        /// </summary>
        ISystemSettingsEntityRepository SystemSettingsEntityRepository { get; }

        /// <summary>
        /// Gets the automatic door settings entity.
        /// </summary>
        IAutomaticDoorSettingsEntityRepository AutomaticDoorSettingsEntityRepository { get; }
        IHistorySettingsEntityRepository HistorySettingsEntityRepository { get; }
        /// <summary>
        /// Software history is one of the two sets the purge below keeps.
        /// </summary>
        ISoftwareHistoryRepository SoftwareHistoryRepository { get; }

        /// <summary>
        /// As its name states, this purge leaves service history and software history in place;
        /// every other history set is meant to be cleared.
        /// </summary>
        void PurgeHistoryExceptServiceAndSoftwareHistory();

        #endregion
    }
}
