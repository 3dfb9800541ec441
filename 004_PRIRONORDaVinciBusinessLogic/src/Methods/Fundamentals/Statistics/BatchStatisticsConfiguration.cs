/*
 * Describes batch statistics settings: two batch statistics, each with an on/off flag and a name,
 * plus fixed answers to the IStatisticsConfiguration capability questions. The four settings live
 * in readonly fields and change only through the Change methods, each of which returns a new
 * object with one value swapped. The capability flags and tolerance label keys are constants,
 * unlike TaskStatisticsConfiguration, which takes them from its constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    public class BatchStatisticsConfiguration : IStatisticsConfiguration
    {
        private readonly bool _isBatch1StatisticEnabled;

        private readonly bool _isBatch2StatisticEnabled;

        private readonly string _batch1StatisticName;
        
        private readonly string _batch2StatisticName;
                        
        /// <summary>
        /// Stores the names as given. Their length limits are checked by
        /// BatchStatisticsConfigurationValidator, not here, so an object built here may still fail
        /// validation.
        /// </summary>
        public BatchStatisticsConfiguration(bool isBatch1StatisticEnabled, bool isBatch2StatisticEnabled, string batch1StatisticName, string batch2StatisticName)
        {
            _isBatch1StatisticEnabled = isBatch1StatisticEnabled;
            _isBatch2StatisticEnabled = isBatch2StatisticEnabled;

            _batch1StatisticName = batch1StatisticName;
            _batch2StatisticName = batch2StatisticName;                       
        }

        public bool IsBatch1StatisticEnabled
        {
            get { return _isBatch1StatisticEnabled; }
        }

        public bool IsBatch2StatisticEnabled
        {
            get { return _isBatch2StatisticEnabled; }
        }

        public string Batch1StatisticName
        {
            get { return _batch1StatisticName; }
        }

        public string Batch2StatisticName
        {
            get { return _batch2StatisticName; }
        }

        /// <summary>
        /// Always builds a new object, even when the flag is unchanged. A caller cannot use
        /// reference equality to detect a change here, unlike with
        /// TaskStatisticsConfiguration.ChangeIsTaskStatisticEnabled.
        /// </summary>
        public BatchStatisticsConfiguration ChangeIsBatch1StatisticEnabled(bool isBatch1StatisticEnabled)
        {
            return new BatchStatisticsConfiguration(isBatch1StatisticEnabled, _isBatch2StatisticEnabled, _batch1StatisticName, _batch2StatisticName);
        }

        public BatchStatisticsConfiguration ChangeIsBatch2StatisticEnabled(bool isBatch2StatisticEnabled)
        {
            return new BatchStatisticsConfiguration(_isBatch1StatisticEnabled, isBatch2StatisticEnabled, _batch1StatisticName, _batch2StatisticName);
        }

        public BatchStatisticsConfiguration ChangeBatch1StatisticName(string batch1StatisticName)
        {
            return new BatchStatisticsConfiguration(_isBatch1StatisticEnabled, _isBatch2StatisticEnabled, batch1StatisticName, _batch2StatisticName);
        }

        public BatchStatisticsConfiguration ChangeBatch2StatisticName(string batch2StatisticName)
        {
            return new BatchStatisticsConfiguration(_isBatch1StatisticEnabled, _isBatch2StatisticEnabled, _batch1StatisticName, batch2StatisticName);
        }
        
        /// <summary>
        /// Sum is never offered for batches, while range and both tolerance bands always are.
        /// </summary>
        public bool IsSumAvailable
        {
            get { return false; }
        }

        public bool IsRangeAvailable
        {
            get { return true; }
        }

        public bool AreLowerAndUpperToleranceAvailable
        {
            get { return true; }
        }


        public bool AreSecondLowerAndUpperToleranceAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// Dosing statistics are off for batches, while task info and task count further down are
        /// on.
        /// </summary>
        public bool IsDosingStatisticsAvailable
        {
            get { return false; }
        }

        /// <summary>
        /// The five label keys are fixed brace-wrapped strings, the same for every batch
        /// configuration, whatever the constructor was given.
        /// </summary>
        public string BelowLowerToleranceLabelKey
        {
            get { return "{TaskProtocolNumberOfItemsSqcBelowLowerToleranceLabel}"; }
        }

        public string AboveUpperToleranceLabelKey
        {
            get { return "{TaskProtocolNumberOfItemsSqcAboveUpperToleranceLabel}"; }
        }

        public string AboveLowerToleranceLabelKey
        {
            get { return "{TaskProtocolNumberOfItemsSqcAboveLowerToleranceLabel}"; }
        }

        public string BelowUpperToleranceLabelKey
        {
            get { return "{TaskProtocolNumberOfItemsSqcBelowUpperToleranceLabel}"; }
        }

        public string InToleranceLabelKey
        {
            get { return "{TaskProtocolNumberOfItemsSqcInToleranceLabel}"; }
        }

        /// <summary>
        /// Task info and task count are both fixed true here; TaskStatisticsConfiguration reports
        /// task count as false.
        /// </summary>
        public bool IsTaskInfoAvailable
        {
            get { return true; }
        }

        public bool IsTaskCountAvailable
        {
            get { return true; }
        }
    }
}
