/*
 * Describes task statistics settings: whether the statistic is on, whether it must always stay on,
 * which figures and tolerance bands are offered, and which label keys to use. All fourteen values
 * come in through the constructor and sit in readonly fields. Only the enabled flag has a Change
 * method, and task count is the one capability fixed in code, always false.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
    public class TaskStatisticsConfiguration : IStatisticsConfiguration
    {
        /// <summary>
        /// Current on/off state, read through IsTaskStatisticEnabled and changed only by building a
        /// new object.
        /// </summary>
        private readonly bool _isTaskStatisticEnabled;
                
        /// <summary>
        /// When true, ChangeIsTaskStatisticEnabled refuses every call.
        /// </summary>
        private readonly bool _isTaskStatisticAlwaysEnabled;

        private readonly bool _isSumAvailable;

        private readonly bool _isRangeAvailable;

        private readonly bool _areLowerAndUpperToleranceAvailable;

        private readonly bool _areSecondLowerAndUpperToleranceAvailable;

        private readonly bool _isDosingStatisticsAvailable;

        private readonly string _aboveLowerToleranceLabelKey;

        private readonly string _belowLowerToleranceLabelKey;

        private readonly string _inToleranceLabelKey;

        private readonly string _aboveUpperToleranceLabelKey;

        private readonly string _belowUpperToleranceLabelKey;

        private readonly bool _isAverageUsedAsItemDisplay;

        private readonly bool _isTaskInfoAvailable;

        /// <summary>
        /// Parameter order differs from field order: areSecondLowerAndUpperToleranceAvailable comes
        /// after the five label keys. Follow the order here, not the fields, when adding an
        /// argument; ChangeIsTaskStatisticEnabled passes its properties in this order.
        /// </summary>
        public TaskStatisticsConfiguration(bool isTaskStatisticEnabled, bool isTaskStatisticAlwaysEnabled, bool isSumAvailable, bool isRangeAvailable, bool areLowerAndUpperToleranceAvailable, string aboveLowerToleranceLabelKey, string belowLowerToleranceLabelKey, string inToleranceLabelKey, string aboveUpperToleranceLabelKey, string belowUpperToleranceLabelKey, bool areSecondLowerAndUpperToleranceAvailable, bool isDosingStatisticsAvailable, bool isAverageUsedAsItemDisplay, bool isTaskInfoAvailable)
        {
            _isTaskStatisticEnabled = isTaskStatisticEnabled;
            _isTaskStatisticAlwaysEnabled = isTaskStatisticAlwaysEnabled;
            _isSumAvailable = isSumAvailable;
            _isRangeAvailable = isRangeAvailable;
            _areLowerAndUpperToleranceAvailable = areLowerAndUpperToleranceAvailable;
            _areSecondLowerAndUpperToleranceAvailable = areSecondLowerAndUpperToleranceAvailable;
            _isDosingStatisticsAvailable = isDosingStatisticsAvailable;
            _aboveLowerToleranceLabelKey = aboveLowerToleranceLabelKey;
            _belowLowerToleranceLabelKey = belowLowerToleranceLabelKey;
            _inToleranceLabelKey = inToleranceLabelKey;
            _aboveUpperToleranceLabelKey = aboveUpperToleranceLabelKey;
            _belowUpperToleranceLabelKey = belowUpperToleranceLabelKey;
            _isAverageUsedAsItemDisplay = isAverageUsedAsItemDisplay;
            _isTaskInfoAvailable = isTaskInfoAvailable;
        }
        
        public bool IsTaskStatisticEnabled
        {
            get { return _isTaskStatisticEnabled; }
        }
        
        public bool IsTaskStatisticAlwaysEnabled
        {
            get { return _isTaskStatisticAlwaysEnabled; }
        }
        
        public string AboveLowerToleranceLabelKey
        {
            get { return _aboveLowerToleranceLabelKey; }
        }

        public string BelowLowerToleranceLabelKey
        {
            get { return _belowLowerToleranceLabelKey; }
        }

        public string InToleranceLabelKey
        {
            get { return _inToleranceLabelKey; }
        }

        public bool IsTaskInfoAvailable
        {
            get { return _isTaskInfoAvailable; }
        }

        /// <summary>
        /// Fixed false for task statistics, whatever the constructor got;
        /// BatchStatisticsConfiguration returns true.
        /// </summary>
        public bool IsTaskCountAvailable
        {
            get { return false; }
        }

        public string AboveUpperToleranceLabelKey
        {
            get { return _aboveUpperToleranceLabelKey; }
        }

        public string BelowUpperToleranceLabelKey
        {
            get { return _belowUpperToleranceLabelKey; }
        }

        public bool IsSumAvailable
        {
            get { return _isSumAvailable; }
        }

        public bool IsRangeAvailable
        {
            get { return _isRangeAvailable; }
        }

        public bool AreLowerAndUpperToleranceAvailable
        {
            get { return _areLowerAndUpperToleranceAvailable; }
        }

        public bool AreSecondLowerAndUpperToleranceAvailable
        {
            get { return _areSecondLowerAndUpperToleranceAvailable; }
        }

        public bool IsDosingStatisticsAvailable
        {
            get { return _isDosingStatisticsAvailable; }
        }

        public bool IsAverageUsedAsItemDisplay
        {
            get { return _isAverageUsedAsItemDisplay; }
        }

        /// <summary>
        /// The always-enabled check comes first, so the call throws NotSupportedException even when
        /// the value equals the current flag. For example, with both flags true,
        /// ChangeIsTaskStatisticEnabled(true) still throws.
        /// </summary>
        public TaskStatisticsConfiguration ChangeIsTaskStatisticEnabled(bool value)
        {
            if (IsTaskStatisticAlwaysEnabled)
            {
                throw new NotSupportedException("it is not supported to change the task statistic, when task statistic must be always on");
            }
            // Returns this when the flag already matches, otherwise a copy with every other value
            // carried over.
            if(IsTaskStatisticEnabled != value)
            {
                return new TaskStatisticsConfiguration(value, IsTaskStatisticAlwaysEnabled, IsSumAvailable, IsRangeAvailable, AreLowerAndUpperToleranceAvailable, AboveLowerToleranceLabelKey, BelowLowerToleranceLabelKey, InToleranceLabelKey, AboveUpperToleranceLabelKey, BelowUpperToleranceLabelKey, AreSecondLowerAndUpperToleranceAvailable, IsDosingStatisticsAvailable, IsAverageUsedAsItemDisplay, IsTaskInfoAvailable);
            }
            return this;
        }
    }
}
