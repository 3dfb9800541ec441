using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    /// <summary>
    /// Provides an service for getting historic data
    /// </summary>
    public class AuditTrailService : IAuditTrailService
    {
        #region members

        private readonly DaVinciDatabase _daVinciDatabase;
        private readonly IHistorySettings _historySettings;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AuditTrailService" /> class.
        /// </summary>
        /// <param name="daVinciDatabase">The da vinci database.</param>
        /// <param name="historySettings">The history settings.</param>
        /// <exception cref="System.ArgumentNullException">daVinciDatabase</exception>
        public AuditTrailService(DaVinciDatabase daVinciDatabase, IHistorySettings historySettings)
        {
            _daVinciDatabase = daVinciDatabase.ThrowIfNull("daVinciDatabase");
            _historySettings = historySettings.ThrowIfNull("historySettings");
        }

        #endregion

        #region IAuditTrailService Members
        /// <summary>
        /// Gets all userids, which has been application by any savings, which are recorded in the audit trail! A userid matches the
        /// corresponding <see cref="IUser.Name"/>.
        /// </summary>
        public IEnumerable<string> UserIds
        {
            get
            {
                var service = _daVinciDatabase.QualityManagementDal;
                // The names returned are the ones stored in audit entries, which is what the user
                // filter below matches against.
                return service.AuditTrailHistoryRepository.SelectUserNames();
            }
        }

        /// <summary>
        /// Finds entities by userid.
        /// </summary>
        /// <param name="userIds">The user ids.</param>
        private IEnumerable<AuditTrailEntry> FindByUserId(IEnumerable<string> userIds)
        {
            var service = _daVinciDatabase.QualityManagementDal;
            return service.AuditTrailHistoryRepository.SelectByUserNameList(userIds).Select(e => new AuditTrailEntry(e)).ToList();
        }

        /// <summary>
        /// Finds entities by timestamp.
        /// </summary>
        /// <param name="minDate">The minimum date.</param>
        /// <param name="maxDate">The maximum date.</param>
        private IEnumerable<AuditTrailEntry> FindByTimestamp(DateTime? minDate, DateTime? maxDate)
        {
            // A missing lower bound means no lower limit, and a missing upper bound means up to
            // now in local time. Both bounds are then converted to UTC, matching how timestamps
            // are stored.
            minDate = minDate ?? DateTime.MinValue;
            maxDate = maxDate ?? DateTime.Now;
            var service = _daVinciDatabase.QualityManagementDal;
            return
                service.AuditTrailHistoryRepository.SelectRangeByTimestamp(minDate.Value.ToUniversalTime(),
                    maxDate.Value.ToUniversalTime())
                    .Select(e => new AuditTrailEntry(e))
                    .ToList();
        }

        /// <summary>
        /// Gets all audit trail entries, where certain filter criteria can be applied.
        /// Depending on the <see cref="DataFilterConfiguration"/> the entries may get filtered by dates (time range) or
        /// by user names.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        public IEnumerable<AuditTrailEntry> FilterHistory(DataFilterConfiguration configuration)
        {
            // Throws for a null configuration; any filter type other than date or users throws
            // NotImplementedException.
            switch (configuration.ThrowIfNull("configuration").FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    return FindByTimestamp(configuration.MinDate, configuration.MaxDate);
                case DataFilterConfigurationType.UsersFilter:
                    return FindByUserId(configuration.UserNames);
                default:
                    throw new NotImplementedException(configuration.ToString());
            }
        }

        /// <summary>
        /// Adds an audit trail entry.
        /// </summary>
        /// <param name="entry">The entry to add.</param>
        public void AddEntry(AuditTrailEntry entry)
        {
            // When the audit trail is switched off in settings, the entry is silently dropped.
            if (_historySettings.AuditTrailEnabled)
            {
                AddEntryIgnoreEnabledFlag(entry);
            }
        }

        /// <summary>
        /// Adds an audit trail entry ignoring the audit trail enabled setting! This method should <b>ONLY</b> be used by reactiveUI
        /// audit trail.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public void AddEntryIgnoreEnabledFlag(AuditTrailEntry entry)
        {
            // This throws if the entry has already been saved.
            entry.ThrowIfNull("entry").Save();
        }
        #endregion
    }
}
