/*
 * Carries an adjustment definition's settings as a plain object behind
 * IAdjustmentDefinitionAccessor; code in the same assembly fills the properties and supplies start
 * times through SetStartTimes, which readers then see via StartTimes.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    public class AdjustmentDefinitionTransferObject : IAdjustmentDefinitionAccessor
    {
        public AdjustmentType AdjustmentType { get; internal set; }
        public Guid ExternalId { get; internal set; }
        public Guid ModificationId { get; internal set; }
        public bool ShouldPrintToStrip { get; internal set; }
        public decimal? WarnLimit { get; internal set; }
        public decimal ErrorLimit { get; internal set; }
        public bool AsFoundTest { get; internal set; }
        public bool AsLeftActive { get; internal set; }
        public bool BlockOnError { get; internal set; }
        public bool StartAfterLeveling { get; internal set; }
        public bool StartAfterTemperatureChange { get; internal set; }
        public bool HasStartTime { get; internal set; }
        public SchedulingWeekdays Weekdays { get; internal set; }
        /// <summary>
        /// Stays null until SetStartTimes is called, since the backing field has no initializer.
        /// </summary>
        public IEnumerable<TimeSpan> StartTimes => _startTimes;
        private TimeSpan[] _startTimes;

        public void SetStartTimes(TimeSpan[] startTimes)
        {
            // Keeps the caller's array itself, not a copy, so later changes to that array show
            // through StartTimes.
            _startTimes = startTimes;
        }
    }
}
