/*
 * Reads and writes service-history records through the ServiceDal repository and turns each
 * returned record into a ServiceHistoryEntry. CreateNewEntry copies the current service settings
 * (technician name, last and next service date) into a new entry, and that entry saves itself.
 * Load reads the newest entries inside a lock transaction scope. FilterHistory chooses either a
 * date-range query or a technician-name query, based on the filter configuration. Load and both
 * filter queries copy their results into a list before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public class ServiceHistoryService : IServiceHistoryService
    {
        private readonly ServiceDal _dal;

        public ServiceHistoryService()
        {
            _dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().ServiceDal;
        }

        public void CreateNewEntry()
        {
            var newHistory = new ServiceHistoryEntry(new ServiceHistory())
            { 
                UserName = TypeDataSettings.Service.ServiceTechnicianName,
                LastServiceDate = TypeDataSettings.Service.LastServiceDate,
                NextServiceDate = TypeDataSettings.Service.NextServiceDate
            };
            newHistory.Save();
        }

        public IEnumerable<ServiceHistoryEntry> Load(int count)
        {
            var entries = new List<ServiceHistoryEntry>();
            using (var transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                // AddRange enumerates the query while the scope is still open, so all rows are
                // read before Complete and disposal.
                entries.AddRange(_dal.ServiceHistoryRepository.SelectNewestEntries(count)
                                               .Select(e => new ServiceHistoryEntry(e)));
                transaction.Complete();
            }
            return entries;
        }

        public IEnumerable<ServiceHistoryEntry> FilterHistory(DataFilterConfiguration configuration)
        {
            // A null configuration throws from ThrowIfNull; any filter type other than date or
            // users throws NotImplementedException carrying the configuration's text.
            switch (ParameterHelper.ThrowIfNull(configuration, "configuration").FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    return FindByTimestamp(configuration.MinDate, configuration.MaxDate);
                case DataFilterConfigurationType.UsersFilter:
                    return FindByUserId(configuration.UserNames);
                default:
                    throw new NotImplementedException(configuration.ToString());
            }
        }

        public IEnumerable<string> HistoryServiceTechnicianNames
        {
            get
            {
                var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().ServiceDal;
                return dal.ServiceHistoryRepository.SelectServiceTechnicianNames();
            }
        }

        private static IEnumerable<ServiceHistoryEntry> FindByUserId(IEnumerable<string> serviceTechnicianNames)
        {
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().ServiceDal;
            var entries = dal.ServiceHistoryRepository.SelectByServiceTechnicianList(serviceTechnicianNames);
            // Unlike Load, this runs without a lock transaction scope; ToList materializes the
            // entries before the method returns.
            return entries.Select(e => new ServiceHistoryEntry(e)).ToList();
        }

        private static IEnumerable<ServiceHistoryEntry> FindByTimestamp(DateTime? minDate, DateTime? maxDate)
        {
            // Open bounds are filled in: with neither min nor max given, the range runs from
            // DateTime.MinValue to the current time, so entries whose last service date lies in
            // the future are left out.
            var timestampMinDate = minDate ?? DateTime.MinValue;
            var timestampMaxDate = maxDate ?? DateTime.Now;
            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().ServiceDal;
            // Both bounds are treated as local time and converted to UTC before the repository is
            // queried by last service date.
            return dal.ServiceHistoryRepository.SelectRangeByLastServiceDate(
                timestampMinDate.ToUniversalTime(), timestampMaxDate.ToUniversalTime())
                .Select(e => new ServiceHistoryEntry(e)).ToList();
        }
    }
}
