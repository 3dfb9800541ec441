/*
 * Wraps a routine test history entity so its fields can be read and changed with change
 * notification, and saved together with its step results. Setters are internal, write to the
 * entity only when the value differs, and then raise PropertyChanged. Dates are stored as UTC and
 * read back as local time. Once the record is saved, step data is loaded lazily from the database
 * and cached under a lock. Before that, step data is whatever LoadTransientStepData was given.
 * Save works only while the record is new: it writes this record and then all its steps, tagged
 * with the new id, in one lock transaction scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    public sealed class RoutineTestData : DatabaseObject<RoutineTestData, RoutineTestHistory>, IRoutineTestData
    {
        /// <summary>
        /// Filled on the first StepData read after the record is saved, and then returned for every
        /// later read.
        /// </summary>
        private IEnumerable<RoutineTestStepData> _loadedStepData;
        /// <summary>
        /// Returned by StepData only while the record is unsaved; it stays null until
        /// LoadTransientStepData is called.
        /// </summary>
        private IEnumerable<RoutineTestStepData> _transientStepData;
        /// <summary>
        /// Held only in memory. Nothing shown here writes it to the entity.
        /// </summary>
        private PowderTestRoutineData _powderTestData;

        public RoutineTestData()
            : this(new RoutineTestHistory())
        {
        }

        /// <summary>
        /// Makes concurrent first readers of StepData query the database only once.
        /// </summary>
        private readonly object _lockObject = new object();

        internal RoutineTestData(RoutineTestHistory entity)
            : base(entity.ThrowIfNull("entity"))
        {
        }

        #region DatabaseObject
        public override bool IsAuditTrailEnabled
        {
            get { return false; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// The order follows the database id and any assigned value is discarded. Unsaved records
        /// all sort as 0.
        /// </summary>
        public override long SortOrder
        {
            get { return EntityId; }
            set { }
        }
        #endregion

        /// <summary> 
        /// Id of this instance in the local database.
        /// </summary>
        public long EntityId
        {
            // Reads 0 until the database has assigned an id.
            get { return Entity.EntityId ?? 0; }
        }

        public DateTime CreatedAt
        {
            // Converted to local time for display; DateTime treats an Unspecified kind as UTC
            // here.
            get { return Entity.CreatedAt.ToLocalTime(); }
        }

        public long OriginalId
        {
            get { return Entity.OriginalId; }
            internal set
            {
                if (value != Entity.OriginalId)
                {
                    Entity.OriginalId = value;
                    OnPropertyChanged("OriginalId");
                }
            }
        }

        public long OriginalRevision
        {
            get { return Entity.OriginalRevision; }
            internal set
            {
                if (value != Entity.OriginalRevision)
                {
                    Entity.OriginalRevision = value;
                    OnPropertyChanged("OriginalRevision");
                }
            }
        }

        public Guid ExternalId
        {
            // The first read creates and stores a new Guid without raising PropertyChanged, so
            // merely reading the property gives the record an id. The setter raises the event when
            // the id was unset or differs.
            get
            {
                if (Entity.ExternalId == null)
                {
                    Entity.ExternalId = Guid.NewGuid();
                }
                return Entity.ExternalId.Value;
            }
            set
            {
                if (Entity.ExternalId == null || value != Entity.ExternalId.Value)
                {
                    Entity.ExternalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }

        public Guid ModificationId
        {
            // Same lazy creation as ExternalId: the first read stores a fresh Guid silently.
            get
            {
                if (Entity.ModificationId == null)
                {
                    Entity.ModificationId = Guid.NewGuid();
                }
                return Entity.ModificationId.Value;
            }
            set
            {
                if (Entity.ModificationId == null || value != Entity.ModificationId.Value)
                {
                    Entity.ModificationId = value;
                    OnPropertyChanged("ModificationId");
                }
            }
        }

        public RoutineTestType TestType
        {
            // The stored integer is cast without a range check.
            get { return (RoutineTestType)Entity.TestType; }
            internal set
            {
                if ((int)value != Entity.TestType)
                {
                    Entity.TestType = (int)value;
                    OnPropertyChanged("TestType");
                }
            }
        }

        public RoutineTestAutomation Automation
        {
            // A null stored value reads as None. Setting None on a null field still stores 0 and
            // raises PropertyChanged, because null never equals a value.
            get { return Entity.Automation == null ? RoutineTestAutomation.None : (RoutineTestAutomation)Entity.Automation.Value; }
            internal set
            {
                if (Entity.Automation == null || (int)value != Entity.Automation.Value)
                {
                    Entity.Automation = (int)value;
                    OnPropertyChanged("Automation");
                }
            }
        }

        [CanBeNull]
        public string Name
        {
            get { return Entity.Name; }
            internal set
            {
                if (value != Entity.Name)
                {
                    Entity.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [CanBeNull]
        public string Abbreviation
        {
            // The unlimited Abbreviation2 is preferred, with Abbreviation as the fallback for
            // records that lack it. The setter compares against Abbreviation2 only and stores at
            // most four characters in Abbreviation. For example, "ABCDEF" gives Abbreviation2
            // "ABCDEF" and Abbreviation "ABCD".
            get { return Entity.Abbreviation2 ?? Entity.Abbreviation; }
            internal set
            {
                if (value != Entity.Abbreviation2)
                {
                    Entity.Abbreviation2 = value;
                    Entity.Abbreviation = (value == null || value.Length <= 4) ? value : value.Substring(0, 4);
                    OnPropertyChanged("Abbreviation");
                }
            }
        }

        public RoutineTestTrigger Trigger
        {
            get { return (RoutineTestTrigger)Entity.Trigger; }
            internal set
            {
                if ((int)value != Entity.Trigger)
                {
                    Entity.Trigger = (int)value;
                    OnPropertyChanged("Trigger");
                }
            }
        }

        /// <summary>The date the TestStep was executed first.</summary>
        public DateTime StartDate
        {
            get { return Entity.StartDate.ToLocalTime(); }
            internal set
            {
                // The value is converted before the comparison, so the same instant given in local
                // time does not count as a change.
                value = value.ToUniversalTime();
                if (value != Entity.StartDate)
                {
                    Entity.StartDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }

        /// <summary>
        /// The date the TestStep was executed the last time.
        /// </summary>
        public DateTime EndDate
        {
            get { return Entity.EndDate.ToLocalTime(); }
            internal set
            {
                // Same UTC normalisation as StartDate, so the stored values stay comparable.
                value = value.ToUniversalTime();

                if (value != Entity.EndDate)
                {
                    Entity.EndDate = value;
                    OnPropertyChanged("EndDate");
                }
            }
        }

        [CanBeNull]
        public string UserName
        {
            get { return Entity.UserName; }
            internal set
            {
                if (value != Entity.UserName)
                {
                    Entity.UserName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Indicates if all parameters have been in it's predefined limits.
        /// </summary>
        public RoutineTestResult Result
        {
            get { return (RoutineTestResult)Entity.Result; }
            internal set
            {
                if ((int)value != Entity.Result)
                {
                    Entity.Result = (int)value;
                    OnPropertyChanged("Result");
                }
            }
        }

        public bool? InLevel
        {
            get { return Entity.InLevel; }
            internal set
            {
                // Lifted comparison: null and false are different, so switching between them is a
                // change.
                if (value != Entity.InLevel)
                {
                    Entity.InLevel = value;
                    OnPropertyChanged("InLevel");
                }
            }
        }

        public bool? IsInLevelRequirementFulfilled
        {
            get { return Entity.InLevelResult; }
            internal set
            {
                if (value != Entity.InLevelResult)
                {
                    Entity.InLevelResult = value;
                    OnPropertyChanged("IsInLevelRequirementFulfilled");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the temperature while test execution.
        /// </summary>
        public decimal? Temperature
        {
            get { return Entity.Temperature; }
            internal set
            {
                if (value != Entity.Temperature)
                {
                    Entity.Temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the standard deviation of all executed weigh steps.
        /// </summary>
        public decimal? StandardDeviation
        {
            get { return Entity.StandardDeviation; }
            internal set
            {
                if (value != Entity.StandardDeviation)
                {
                    Entity.StandardDeviation = value;
                    OnPropertyChanged("StandardDeviation");
                }
            }
        }
        
        /// <summary>
        /// Gets/Sets the routine test's deviation result.
        /// </summary>
        public RoutineTestDeviationResult? DeviationResult
        {
            get { return (RoutineTestDeviationResult?)Entity.DeviationResult; }
            internal set
            {
                // Both sides are compared as int?, so null to null is no change while null to a
                // value is one.
                if ((int?)value != Entity.DeviationResult)
                {
                    Entity.DeviationResult = value == null ? (int?)null : (int)value;
                    OnPropertyChanged("DeviationResult");
                }
            }
        }

        /// <summary>
        /// Gets/Sets whether the instructions have been confirmed.
        /// </summary>
        public bool InstructionConfirmed
        {
            get { return Entity.InstructionConfirmed; }
            internal set
            {
                if (value != Entity.InstructionConfirmed)
                {
                    Entity.InstructionConfirmed = value;
                    OnPropertyChanged("InstructionConfirmed");
                }
            }
        }

        public PowderTestRoutineData PowderTestData
        {
            get { return _powderTestData; }
            internal set
            {
                // An equal or identical value, judged by Equals, is ignored, and so is null
                // replacing null. Anything else is stored and announced.
                if ((_powderTestData == null && value == null) || (_powderTestData != null && _powderTestData.Equals(value)))
                {
                    return;
                }
                _powderTestData = value;
                OnPropertyChanged("PowderTestData");
            }
        }

        /// <summary>
        /// Gets the collection of preloaded steps.
        /// </summary>
        /// <seealso cref="DatabaseObject{TData,TEntity}.Values"/>
        public IEnumerable<RoutineTestStepData> StepData
        {
            // For a saved record, the steps are selected by this record's id, wrapped, ordered by
            // SortOrder and cached as a list. Later database changes are not reread. An unsaved
            // record returns the transient steps, which may be null.
            get
            {
                if (!IsNew)
                {
                    lock (_lockObject)
                    {
                        if (_loadedStepData == null)
                        {
                            var dal = ServiceLocator.Default.GetInstance<DaVinciDatabase>().QualityManagementDal;
                            _loadedStepData =
                                dal.RoutineTestStepHistoryRepository.SelectByRoutineTestId(Entity.EntityId.Value)
                                    .Select(e => new RoutineTestStepData(e))
                                    .OrderBy(e => e.SortOrder)
                                    .ToList();
                        }
                        return _loadedStepData;
                    }
                }

                return _transientStepData;
            }
        }

        /// <summary>
        /// Saves this data and the specified steps.
        /// </summary>
        /// <param name="steps">
        /// The steps to add to this routine test.
        /// </param>
        /// <seealso cref="RoutineTestData.StepData"/>
        internal void Save([NotNull] IEnumerable<RoutineTestStepData> steps)
        {
            if (!IsNew)
            {
                // A record can be saved once; after that IsNew is false and every further call
                // throws.
                throw new InvalidOperationException("History has already been saved!");
            }
            
            // Materialised once, so the TestId set in the loop below is on the same objects that
            // SaveAll writes, even if the caller passed a lazy query.
            steps = steps.ThrowIfNull("steps").ToList();
            var dal = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            // Complete is reached only after both saves succeed, so an exception in either save
            // skips it.
            using (var transaction = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                // The history record is saved first so its EntityId is available to stamp on the
                // steps; if it is still null, the steps get -1.
                SaveAll(new[] { this }, dal.RoutineTestHistoryRepository);
                foreach (RoutineTestStepData step in steps)
                {
                    step.TestId = Entity.EntityId ?? -1;
                }
                RoutineTestStepData.SaveAll(steps, dal.RoutineTestStepHistoryRepository);
                transaction.Complete();
            }

            
        }

        /// <summary>
        /// Loads the specified transient data that was not yet persisted from the database.
        /// </summary>
        /// <param name="steps">
        /// The steps that were not yet persisted, i.e. are not present in the database.
        /// </param>
        internal void LoadTransientStepData(IEnumerable<RoutineTestStepData> steps)
        {
            // Keeps the caller's sequence as is, without copying; StepData uses it only while the
            // record is new.
            _transientStepData = steps;
        }

        /// <summary>
        /// Does nothing; this object has no state to reset here.
        /// </summary>
        protected internal override void Reset()
        {

        }
    }
}
