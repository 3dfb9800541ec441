/*
 * Gathers the quality-management repositories behind one interface as get-only properties, so
 * callers reach entity and history tables for adjustments, routine tests and their steps, test
 * weights, combined test weights, audit trails, tolerance profiles and calibrations through a
 * single object.
 */
namespace PRIRONOR.DaVinci.Database
{
    #region

    

    #endregion

    /// <summary>
    /// Dual representation of the <see cref="QualityManagementDal"/>.
    /// </summary>
    public interface IQualityManagementDal
    {
        #region Properties

        IAdjustmentHistoryRepository AdjustmentHistoryRepository { get; }
        IRoutineTestEntityRepository RoutineTestEntityRepository { get; }
        IRoutineTestHistoryRepository RoutineTestHistoryRepository { get; }
        IRoutineTestStepEntityRepository RoutineTestStepEntityRepository { get; }
        IRoutineTestStepHistoryRepository RoutineTestStepHistoryRepository { get; }
        ITestWeightEntityRepository TestWeightEntityRepository { get; }
        ITestWeightHistoryRepository TestWeightHistoryRepository { get; }
        ICombinedTestWeightEntityRepository CombinedTestWeightEntityRepository { get; }
        /// <summary>
        /// The property name ends in Relation, while the type name pairs combined test weights with
        /// test weights; search by the type name when tracing implementations.
        /// </summary>
        ICombinedTestWeightTestWeightEntityRepository CombinedTestWeightEntityRelationRepository { get; }
        /// <summary>
        /// The same naming gap applies here, on the history side.
        /// </summary>
        ICombinedTestWeightTestWeightHistoryRepository CombinedTestWeightHistoryRelationRepository { get; }
        IAuditTrailHistoryRepository AuditTrailHistoryRepository { get; }
        IAuditTrailParameterHistoryRepository AuditTrailParameterHistoryRepository { get; }
        IToleranceProfileEntityRepository ToleranceProfileRepository { get; }
        ICalibrationEntityRepository CalibrationRepository { get; }
       
        #endregion
    }
}
