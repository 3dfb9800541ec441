using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Reads and writes the stored batch statistics (one row per method group and batch number)
    /// through the method data access layer of the database.
    /// </summary>
    public class BatchStatisticsAccessService : IBatchStatisticsAccessService
    {
        private readonly DaVinciDatabase _database;
        private readonly IDateTimeAccess _dateTimeAccess;

        public BatchStatisticsAccessService(DaVinciDatabase database, IDateTimeAccess dateTimeAccess)
        {
            _database = ParameterHelper.ThrowIfNull(database, "database");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
        }

        private IBatchStatisticRepository Repository
        {
            get { return _database.MethodDal.BatchStatisticRepository; }
        }

        public BatchStatistic GetBatchStatistic(long methodGroup, int batchNumber)
        {
            return Repository.SelectByMethodGroup(methodGroup).FirstOrDefault(b => b.BatchNr == batchNumber);
        }

        public void DeleteBatchStatistic(long methodGroup, int batchNumber)
        {
            var batchStatistic = GetBatchStatistic(methodGroup, batchNumber);
            if (batchStatistic != null)
            {
                Repository.Delete(new[] { batchStatistic });
            }
        }

        public void EnsureBatchStatisticExists(long methodGroup, int batchNumber)
        {
            if (GetBatchStatistic(methodGroup, batchNumber) == null)
            {
                Repository.Save(new BatchStatistic { CreatedAt = _dateTimeAccess.Now, MethodGroup = methodGroup, BatchNr = batchNumber });
            }
        }

        public void UpdateBatchStatistic(BatchStatistic batchStatisticEntity)
        {
            Repository.Save(ParameterHelper.ThrowIfNull(batchStatisticEntity, "batchStatisticEntity"));
        }

        public void DeleteBatchStatistics(long methodGroup)
        {
            Repository.DeleteByMethodGroup(methodGroup);
        }
    }
}
