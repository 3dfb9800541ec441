/*
 * Maps an RPC adjustment definition onto an adjustment configuration model.
 * ToAdjustmentConfiguration asks the adjustment service for an empty configuration of the matching
 * kind and then fills it through UpdateFromDefinition. UpdateFromDefinition can also be called on
 * its own against an existing configuration, overwriting the fields it sets. For every type it
 * copies the identifiers, and for internal adjustments it also copies the print, test, limit,
 * trigger and schedule settings. GetScheduledWeekdays folds the seven per-day flags into one
 * weekday flags value.
 */
#region Using directives

using System;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;

#endregion

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// This class converts from RPC structures to instances of <see cref="BaseAdjustmentConfiguration"/>.
    /// </summary>
    internal static class BaseAdjustmentConfigurationMappingExtensions
    {
        #region Methods

        /// <summary>
        /// Converts a rpc structure to an instance of <see cref="BaseAdjustmentConfiguration"/>.
        /// </summary>
        /// <param name="definition">The definition.</param>
        public static void UpdateFromDefinition(this BaseAdjustmentConfiguration configuration, AdjustmentDefinition definition)
        {
            // Identifiers are copied for every adjustment type; the remaining fields exist only on
            // the internal configuration.
            configuration.ExternalId = definition.Id.ToGuid();
            configuration.ModificationId = definition.VersionId.ToGuid();
            // The branch tests the configuration's own type, not the definition's, so external and
            // unspecified configurations receive only the two identifiers.
            if (configuration.AdjustmentType == Base.AdjustmentType.Internal)
            {
                var internalConfig1 = (InternalAdjustmentConfiguration)configuration;
                internalConfig1.ShouldPrintToStrip = definition.IsAutomaticPrintEnabled;
                internalConfig1.AsFoundActive = definition.AsFoundTest;
                internalConfig1.AsLeftActive = definition.AsLeftTest;
                // A null warning limit becomes a null decimal, which clears any earlier value.
                internalConfig1.WarnLimit = definition.WarningLimit?.ToDecimal();
                // A control limit is required only when at least one test is active, and it is
                // null-checked before conversion. With both tests off, ErrorLimit keeps whatever
                // value it already had.
                if (definition.AsFoundTest || definition.AsLeftTest)
                {
                    definition.ControlLimit.ThrowIfNull(nameof(definition.ControlLimit));
                    internalConfig1.ErrorLimit = definition.ControlLimit.ToDecimal();
                }

                internalConfig1.BlockOnError = definition.BlockBalanceOnError;
                internalConfig1.StartAfterLeveling = definition.StartAfterLeveling;
                internalConfig1.StartAfterTemperatureChange = definition.StartAfterTemperatureChange;
                // Schedule fields are applied only when scheduling is active and a schedule object
                // exists. Otherwise all three start times are reset, while Weekdays keeps its
                // previous value.
                if (definition.IsScheduleActive && definition.Schedule != null)
                {
                    internalConfig1.Weekdays = GetScheduledWeekdays(definition.Schedule);
                    // Each slot takes the entry at its index or becomes null. For example,
                    // StartTimes of length 2 sets StartTime1 and StartTime2 and nulls StartTime3,
                    // and entries beyond the third are ignored.
                    if (definition.Schedule.StartTimes != null && definition.Schedule.StartTimes.Length >= 1)
                    {
                        internalConfig1.StartTime1 = definition.Schedule.StartTimes[0].ToTimeSpan();
                    }
                    else
                    {
                        internalConfig1.StartTime1 = null;
                    }

                    if (definition.Schedule.StartTimes != null && definition.Schedule.StartTimes.Length >= 2)
                    {
                        internalConfig1.StartTime2 = definition.Schedule.StartTimes[1].ToTimeSpan();
                    }
                    else
                    {
                        internalConfig1.StartTime2 = null;
                    }

                    if (definition.Schedule.StartTimes != null && definition.Schedule.StartTimes.Length >= 3)
                    {
                        internalConfig1.StartTime3 = definition.Schedule.StartTimes[2].ToTimeSpan();
                    }
                    else
                    {
                        internalConfig1.StartTime3 = null;
                    }
                }
                else
                {
                    // The chained assignment nulls all three start times in one statement.
                    internalConfig1.StartTime3 = internalConfig1.StartTime2 = internalConfig1.StartTime1 = null;
                }
            }
        }

        /// <summary>
        /// Converts the definition data from roh format to a full featured DataBase model,
        /// it is required by the IAdjustmentService for internal validation.
        /// </summary>
        /// <param name="definition">The MIDL defined  rpc adjustment definition, eg. the rpc data format.</param>
        /// <param name="adjustmentService">The adjustment service, eg. needed to create the db model with it.</param>
        public static BaseAdjustmentConfiguration ToAdjustmentConfiguration(this AdjustmentDefinition definition, IAdjustmentService adjustmentService)
        {
            // Creation goes through the service so that the concrete type matches the definition's
            // type; the update then fills in that object.
            BaseAdjustmentConfiguration configuration = CreateConfigurationObject(definition.AdjustmentType, adjustmentService);
            UpdateFromDefinition(configuration, definition);
            return configuration;
        }

        /// <summary>
        /// Creates an empty configuration object.
        /// </summary>
        /// <param name="type">The <see cref="T:PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentType" /> of the adjustment.</param>
        /// <param name="adjustmentService">The adjustment service, eg. needed to create the db model with it.</param>
        /// <returns>The created empty adjustment configuration.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="type"/> is not know.</exception>
        private static BaseAdjustmentConfiguration CreateConfigurationObject(AdjustmentType type,
                                                                             IAdjustmentService adjustmentService)
        {
            // Translates the RPC enum into the model's enum, where Unspecified becomes None.
            switch (type)
            {
                case AdjustmentType.External:
                    return adjustmentService.CreateEmptyAdjustmentConfiguration(Base.AdjustmentType.External);
                case AdjustmentType.Internal:
                    var internalAdjustmentConfig = (InternalAdjustmentConfiguration)adjustmentService.CreateEmptyAdjustmentConfiguration(Base.AdjustmentType.Internal);
                    // Triggers are applied before UpdateFromDefinition runs, so any field set by
                    // both ends up with the definition's value.
                    internalAdjustmentConfig.ApplyLastAdjustmentTriggers();
                    return internalAdjustmentConfig;
                case AdjustmentType.Unspecified:
                    return adjustmentService.CreateEmptyAdjustmentConfiguration(Base.AdjustmentType.None);
                default:
                    // Any other value, such as an integer cast to the enum, is rejected.
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        private static Base.SchedulingWeekdays GetScheduledWeekdays(AdjustmentSchedule schedule)
        {
            Base.SchedulingWeekdays weekdays = Base.SchedulingWeekdays.None;
            // A null schedule yields None, although UpdateFromDefinition only calls this method
            // after checking that the schedule is not null.
            if (schedule != null)
            {
                // Each enabled day ORs in its own bit. For example, with only Monday and Friday
                // true, the result is Monday | Friday.
                weekdays |= schedule.ExecuteOnMonday ? Base.SchedulingWeekdays.Monday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnTuesday ? Base.SchedulingWeekdays.Tuesday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnWednesday ? Base.SchedulingWeekdays.Wednesday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnThursday ? Base.SchedulingWeekdays.Thursday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnFriday ? Base.SchedulingWeekdays.Friday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnSaturday ? Base.SchedulingWeekdays.Saturday : Base.SchedulingWeekdays.None;
                weekdays |= schedule.ExecuteOnSunday ? Base.SchedulingWeekdays.Sunday : Base.SchedulingWeekdays.None;
            }
            return weekdays;
        }

        #endregion
    }
}
