using System;
using System.Collections.Generic;

using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Summary description for RoutineTestData.
    /// </summary>
    public interface IRoutineTestData
    {
        /// <summary>
        /// Gets a value indicating whether this instance has a file serialization driver.
        /// </summary>
        bool IsAuditTrailEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        bool IsNew { get; }

        /// <summary>
        /// Gets the routine test data's Entity ID.
        /// </summary>
        long EntityId { get; }

        /// <summary>
        /// Gets the date and time of data creation.
        /// </summary>
        DateTime CreatedAt { get; }

        /// <summary>
        /// Gets the routine test data's Original ID.
        /// </summary>
        long OriginalId { get; }

        /// <summary>
        /// Gets the routine test data's original revision.
        /// </summary>
        long OriginalRevision { get; }

        /// <summary>
        /// Gets or sets the routine test data's external id.
        /// </summary>
        /// <value>The unique identifier.</value>
        Guid ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the routine test data's modification id.
        /// </summary>
        /// <value>The unique identifier.</value>
        Guid ModificationId { get; set; }

        /// <summary>
        /// Gets the routine test data's test type.
        /// </summary>
        RoutineTestType TestType { get; }

        /// <summary>
        /// Gets the routine test data's automation.
        /// </summary>
        RoutineTestAutomation Automation { get; }

        /// <summary>
        /// Gets the routine test data's name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the routine test data's abbreviation.
        /// </summary>
        string Abbreviation { get; }

        /// <summary>
        /// Gets the routine test data's trigger.
        /// </summary>
        RoutineTestTrigger Trigger { get; }

        /// <summary>
        /// Gets the routine test data's start date.
        /// </summary>
        DateTime StartDate { get; }

        /// <summary>
        /// Gets the routine test data's end date.
        /// </summary>
        DateTime EndDate { get; }

        /// <summary>
        /// Gets the routine test data's user name.
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// Gets the routine test data's result.
        /// </summary>
        RoutineTestResult Result { get; }

        /// <summary>
        /// Gets the routine test data's in leveling flag at start.
        /// </summary>
        bool? InLevel { get; }

        /// <summary>
        /// Gets the routine test data's in leveling flag at start refers to a required in-level or in-auto-leveling at start.
        /// </summary>
        bool? IsInLevelRequirementFulfilled { get; }

        /// <summary>
        /// Gets the routine test data's temperature.
        /// </summary>
        decimal? Temperature { get; }

        /// <summary>
        /// Gets the routine test data's standarddeviation.
        /// </summary>
        decimal? StandardDeviation { get; }

        /// <summary>
        /// Gets the routine test data's DeviationResult.
        /// </summary>
        RoutineTestDeviationResult? DeviationResult { get; }

        /// <summary>
        /// Gets the routine test data's routine test data.
        /// </summary>
        PowderTestRoutineData PowderTestData { get; }

        /// <summary>
        /// Gets the routine test data's instructionConfirmed.
        /// </summary>
        bool InstructionConfirmed { get; }

        /// <summary>
        /// Gets the routine test data's step data sequence.
        /// </summary>
        IEnumerable<RoutineTestStepData> StepData { get; }
    }
}
