/*
 * Models a test weight built from several individual test weights, keeping its own row in a
 * CombinedTestWeightEntity and deriving nominal weight, actual weight, units and info text from
 * its members instead of storing them. Constructors either build an editable live object (new, or
 * loaded with its members) or a read-only snapshot rebuilt from a TestWeightHistory row and its
 * history relations. Setters check configuration permission and record audit-trail changes. Save
 * validates state, then inside a lock transaction scope rewrites the entity and its relation rows
 * and writes a history snapshot unless one already matches the current ModificationId and member
 * histories.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Collections;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Transactions;
    using PRIRONOR.Spectra.Database;

    /// <summary>
    /// Combined Test Weight objects which composite Individual Test Weights to simplify testing with multiple weights.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Combined weights with many individual weights need many other classes.")]
    internal class CombinedTestWeight : DatabaseObject<CombinedTestWeight, CombinedTestWeightEntity>, IInternalCombinedTestWeight
    {
        /// <summary>
        /// Doubled braces survive string.Format as literal braces, so property "Name" becomes
        /// "{CombinedTestWeightAuditTrailParameterName}".
        /// </summary>
        private const string AuditTrailParameterFormat = "{{CombinedTestWeightAuditTrailParameter{0}}}";

        private const string AuditTrailObjectName = "{CombinedTestWeightAuditTrailObjectName}";

        private const string AuditTrailAdded = "{CombinedTestWeightAuditTrailActionAdded}";

        private const string AuditTrailDeleted = "{CombinedTestWeightAuditTrailActionDeleted}";

        private const string AuditTrailUpdated = "{CombinedTestWeightAuditTrailActionUpdated}";

        private const string AuditTrailWeightAssigned = "{CombinedTestWeightAuditTrailParameterWeightAssigned}";

        private const string AuditTrailWeightUnAssigned = "{CombinedTestWeightAuditTrailParameterWeightUnAssigned}";

        private readonly IPermissionService _permissionService;

        private readonly ITestWeightFactory _testWeightFactory;

        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;

        private readonly IDateTimeAccess _dateTimeAccess;

        private readonly IQualityManagementDal _qualityManagementDal;

        /// <summary>
        /// When true, permission and read-only checks are skipped, and Save writes no entity or
        /// relation rows but still writes history.
        /// </summary>
        private bool _isTransient;

        /// <summary>
        /// Member list, copied by InitRelations and then changed in place by
        /// UpdateIndividualTestWeights and ResetIndividualWeights.
        /// </summary>
        private IList<IIndividualTestWeight> _individualTestWeights;

        public CombinedTestWeight(
            ITestWeightFactory testWeightFactory,
             IPermissionService permissionService,
             ILockTransactionScopeFactory lockTransactionScopeFactory,
             IDateTimeAccess dateTimeAccess,
             IQualityManagementDal qualityManagementDal)
            : this(new CombinedTestWeightEntity())
        {
            _testWeightFactory = ParameterHelper.ThrowIfNull(testWeightFactory, "testWeightFactory");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _qualityManagementDal = ParameterHelper.ThrowIfNull(qualityManagementDal, "qualityManagementDal");

            // To ensure that it will be the best class contained in the combined weight
            Entity.WeightClass = 999;

            // CreatedAt is set only for brand-new weights; the other constructors keep whatever
            // the entity or history carries.
            Entity.CreatedAt = dateTimeAccess.UtcNow;

            // An empty list keeps IndividualTestWeights non-null; with no members NominalWeight
            // sums to 0, so IsConfigured stays false until weights are added.
            InitRelations(new List<IIndividualTestWeight>(0));
        }

        /// <summary>
        /// Used for live objects.
        /// </summary>
        public CombinedTestWeight(
            ITestWeightFactory testWeightFactory,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IDateTimeAccess dateTimeAccess,
            IQualityManagementDal qualityManagementDal,
            CombinedTestWeightEntity entity,
            IEnumerable<IIndividualTestWeight> relatedIndividualTestWeights)
            : this(entity)
        {
            _testWeightFactory = ParameterHelper.ThrowIfNull(testWeightFactory, "testWeightFactory");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _qualityManagementDal = ParameterHelper.ThrowIfNull(qualityManagementDal, "qualityManagementDal");

            // The members are copied into a new list, so later edits here do not change the
            // caller's collection.
            InitRelations(relatedIndividualTestWeights);
        }

        /// <summary>
        /// Used for history objects.
        /// </summary>
        protected CombinedTestWeight(
           ITestWeightFactory testWeightFactory,
           IPermissionService permissionService,
           ILockTransactionScopeFactory lockTransactionScopeFactory,
           IDateTimeAccess dateTimeAccess,
           IQualityManagementDal qualityManagementDal,
           TestWeightHistory historyEntity)
            : this(historyEntity)
        {
            _testWeightFactory = ParameterHelper.ThrowIfNull(testWeightFactory, "testWeightFactory");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
            _dateTimeAccess = ParameterHelper.ThrowIfNull(dateTimeAccess, "dateTimeAccess");
            _qualityManagementDal = ParameterHelper.ThrowIfNull(qualityManagementDal, "qualityManagementDal");

            // GetRelationsHistory is a lazy iterator that uses _qualityManagementDal and
            // _testWeightFactory, so it must be enumerated (in InitRelations) only after those
            // fields are assigned above.
            var relations = GetRelationsHistory(historyEntity);
            InitRelations(relations);
        }

        private void InitRelations(IEnumerable<IIndividualTestWeight> relations)
        {
            _individualTestWeights = new List<IIndividualTestWeight>(relations);
        }

        /// <summary>
        /// Chained by both live constructors; objects built from a current entity stay editable.
        /// </summary>
        private CombinedTestWeight(CombinedTestWeightEntity entity)
            : base(ParameterHelper.ThrowIfNull(entity, "entity"))
        {
            IsReadOnly = false;
        }

        /// <summary>
        /// The entity is rebuilt from the history row by ConvertFromHistory before the base
        /// constructor runs, and IsReadOnly makes CheckConfigurationPermission reject every edit
        /// unless the object is transient.
        /// </summary>
        private CombinedTestWeight(TestWeightHistory entity)
            : base(ConvertFromHistory(ParameterHelper.ThrowIfNull(entity, "entity")))
        {
            IsReadOnly = true;
        }

        public IEnumerable<IIndividualTestWeight> IndividualTestWeights
        {
            get
            {
                return _individualTestWeights;
            }
        }

        /// <summary>
        /// Builds a new list on each access and keeps only concrete IndividualTestWeight members,
        /// so sums, relation rows and dirty checks skip other IIndividualTestWeight implementations
        /// that IndividualTestWeights and TestWeightInfo still include.
        /// </summary>
        private IList<IndividualTestWeight> InternalIndividualTestWeights
        {
            get
            {
                return IndividualTestWeights.OfType<IndividualTestWeight>().ToList();
            }
        }

        internal long? EntityId
        {
            get
            {
                return Entity.EntityId;
            }
        }

        public bool IsReadOnly { get; private set; }

        public override bool IsNew
        {
            get
            {
                return Entity.IsNew;
            }
        }

        public bool IsTransient
        {
            get
            {
                return _isTransient;
            }

            set
            {
                // Assigning the current value raises no change notification.
                if (_isTransient == value)
                {
                    return;
                }

                _isTransient = value;
                OnPropertyChanged("IsTransient");
            }
        }

        public bool IsConfigured
        {
            get
            {
                // All five conditions must hold; an empty combination fails the NominalWeight > 0
                // test.
                return TestWeightValidation.IsNameValid(this) &&
                       (NominalWeight > 0) &&
                       (WeightClass != WeightClass.None) &&
                       TestWeightValidation.IsRelationCountValid(this) &&
                       TestWeightValidation.IsCombinedWeightClassValid(this.WeightClass, IndividualTestWeights);
            }
        }

        public override long SortOrder
        {
            get
            {
                return Entity.SortOrder;
            }

            set
            {
                if (value == Entity.SortOrder)
                {
                    return;
                }

                Entity.SortOrder = value;
                OnPropertyChanged("SortOrder");
            }
        }

        public Guid ExternalId
        {
            get
            {
                // Reading the ID creates and stores one when missing, so the getter has a side
                // effect that Save depends on: Save checks Entity.ExternalId directly and throws
                // unless this getter or the setter ran first.
                if (Entity.ExternalId == null)
                {
                    Entity.ExternalId = Guid.NewGuid();
                }

                return Entity.ExternalId.Value;
            }

            set
            {
                if (!Entity.ExternalId.HasValue || value != Entity.ExternalId.Value)
                {
                    Entity.ExternalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }

        public Guid ModificationId
        {
            get
            {
                // Lazily created like ExternalId; GetHistoryId looks history up by this value, so
                // a fresh Guid means no existing snapshot matches.
                if (Entity.ModificationId == null)
                {
                    Entity.ModificationId = Guid.NewGuid();
                }

                return Entity.ModificationId.Value;
            }

            set
            {
                if (!Entity.ModificationId.HasValue || value != Entity.ModificationId.Value)
                {
                    Entity.ModificationId = value;
                    OnPropertyChanged("ModificationId");
                }
            }
        }

        public string Name
        {
            get
            {
                return Entity.Name;
            }

            set
            {
                // Unchanged values return before the permission check, so reassigning the same
                // name works even on read-only instances.
                if (value == Entity.Name)
                {
                    return;
                }

                CheckConfigurationPermission();

                // Null passes this check; only names longer than 22 characters are rejected.
                if (value != null && value.Length > 22)
                {
                    throw new ArgumentOutOfRangeException("value", "Max-length of name: 22!");
                }

                // The old value is captured before the entity is overwritten so RegisterChange can
                // record both sides.
                var modifiedName = Name;
                Entity.Name = value;
                RegisterChange("Name", modifiedName, value);
            }
        }

        public virtual WeightClass WeightClass
        {
            get
            {
                return (WeightClass)Entity.WeightClass;
            }

            set
            {
                // As with Name, an unchanged class skips the permission and validity checks.
                if (value == (WeightClass)Entity.WeightClass)
                {
                    return;
                }

                CheckConfigurationPermission();

                // Check if new weight class is better or equal to its contained individual weights
                if (!TestWeightValidation.IsCombinedWeightClassValid(value, IndividualTestWeights))
                {
                    throw new ArgumentOutOfRangeException("value", "Weight class must be better or equal to referenced individual weights!");
                }

                // RegisterChange receives the re-read WeightClass, i.e. the value converted back
                // from the stored int.
                var modifiedValue = WeightClass;
                Entity.WeightClass = (int)value;
                RegisterChange("WeightClass", modifiedValue, WeightClass);
            }
        }

        public virtual decimal NominalWeight
        {
            get
            {
                // The displayed precision of the sum is determined from the individual weights with the highest precision in that sum.
                return CalculateSumOfNominalWeights().Value;
            }
        }

        public virtual WeightUnit NominalWeightUnit
        {
            get
            {
                // The unit of the sum is the unit of the first weight in that sum.
                return CalculateSumOfNominalWeights().Unit;
            }
        }

        /// <summary>
        /// Any member without an actual weight makes the whole sum null; with no members Any is
        /// false and the sum is 0.
        /// </summary>
        public virtual decimal? ActualWeight
        {
            get
            {
                if (IndividualTestWeights.Any(w => w.ActualWeight == null))
                {
                    return null;
                }

                // The displayed precision of the sum is determined from the individual weights with the highest precision in that sum.
                return CalculateSumOfActualWeights().Value;
            }
        }

        public virtual WeightUnit? ActualWeightUnit
        {
            get
            {
                // Same rule as ActualWeight: one member lacking a unit makes the combined unit
                // null.
                if (IndividualTestWeights.Any(w => w.ActualWeightUnit == null))
                {
                    return null;
                }

                // The unit of the sum is the unit of the first weight in that sum.
                return CalculateSumOfActualWeights().Unit;
            }
        }

        public virtual string WeightId
        {
            get
            {
                return null;
            }
        }

        public string WeightSetId
        {
            get
            {
                return null;
            }
        }

        public bool IsModified
        {
            get
            {
                // New objects never count as modified, so Save(bool) reuses their ModificationId
                // instead of generating a new one.
                return !IsNew && this.HasChanged;
            }
        }

        public string TestWeightInfo
        {
            get
            {
                // One line per member in list order; an empty combination yields an empty string.
                return string.Join(Environment.NewLine, IndividualTestWeights.Select(w => w.TestWeightInfo).ToArray());
            }
        }

        protected override string TranslatePropertyName(string propertyName)
        {
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        protected override string TranslateAction(ActionType action)
        {
            // Only Added, Deleted and Updated have audit text; any other action throws.
            switch (action)
            {
                case ActionType.Added:
                    return AuditTrailAdded;
                case ActionType.Deleted:
                    return AuditTrailDeleted;
                case ActionType.Updated:
                    return AuditTrailUpdated;
                default:
                    throw new NotSupportedException(
                        string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }

        public override void WriteAuditTrail()
        {
            WriteAuditTrail(AuditTrailObjectName, Name);
        }

        public void UpdateIndividualTestWeights(IEnumerable<IIndividualTestWeight> individualTestWeights)
        {
            // Members are matched by reference (== on an interface type); additions and removals
            // go through RegisterWeightAdded and RegisterWeightRemoved, which write audit entries
            // and raise change notifications. No permission check is made here.
            _individualTestWeights.SynchronizeFrom(
                individualTestWeights,
                (sourceWeight, targetWeight) => sourceWeight == targetWeight,
                RegisterWeightAdded,
                RegisterWeightRemoved);
        }

        public bool Contains(IIndividualTestWeight individualTestWeight)
        {
            return IndividualTestWeights.Contains(individualTestWeight);
        }

        /// <summary>
        /// Check if the user has permission to edit the configuration
        /// </summary>
        public void CheckConfigurationPermission()
        {
            // Transient objects bypass both the read-only and the permission check; read-only is
            // tested before the permission service is called.
            if (IsTransient)
            {
                return;
            }

            if (IsReadOnly)
            {
                throw new InvalidOperationException("Current instance is read only and cannot be configured!");
            }

            if (!_permissionService.IsPermitted(Operation.ConfigureRoutineTests))
            {
                throw new InvalidOperationException("User has no permission to configure test weight!");
            }
        }

        /// <summary>
        /// Mark test weight deleted AND persist the change if the elements has been saved at least once before
        /// </summary>
        public void Delete()
        {
            // The permission check runs before IsDeleted is set, so a refused delete leaves the
            // flag untouched.
            CheckConfigurationPermission();
            // IsDeleted lets Save skip the IsConfigured check and makes SaveRelations write no
            // rows, so the deleted weight loses its member relations.
            IsDeleted = true;

            // Save if already saved
            if (!Entity.IsNew)
            {
                // Never-saved weights are only flagged, because Save(true) would throw for a new,
                // non-transient entity.
                this.Save(true);
            }
        }

        /// <summary>
        /// Replaces members without audit entries or change notifications, unlike
        /// UpdateIndividualTestWeights.
        /// </summary>
        public void ResetIndividualWeights(IEnumerable<IIndividualTestWeight> relatedIndividualTestWeights)
        {
            _individualTestWeights.Clear();

            foreach (var newTestWeight in relatedIndividualTestWeights)
            {
                _individualTestWeights.Add(newTestWeight);
            }

            // HasChanged is cleared after the swap so reloaded members are not seen as a pending
            // modification.
            this.HasChanged = false;
        }

        public void Save()
        {
            Save(true);
        }

        public void Save(bool updateOnly)
        {
            // A modified weight gets a new ModificationId so a new history snapshot is written; an
            // unmodified one keeps its ID and can reuse the existing snapshot.
            Save(updateOnly, IsModified ? Guid.NewGuid() : ModificationId);
        }

        private void Save(bool updateOnly, Guid modificationId)
        {
            // A stored entity is required for an update-only save; a new, non-transient weight has
            // to be saved with updateOnly false.
            if (updateOnly && Entity.IsNew && !IsTransient)
            {
                throw new InvalidOperationException("This combined test weight has not been added to the RoutineTestService yet!");
            }

            // IsTransient here refers to this combined weight, so for a non-transient one any
            // unsaved concrete member blocks the save.
            if (InternalIndividualTestWeights.Any(tw => tw.IsNew && !IsTransient))
            {
                throw new InvalidOperationException("This contains unsaved individual weights!");
            }

            if (!Entity.ExternalId.HasValue)
            {
                throw new InvalidOperationException("The ExternalId is not set.");
            }

            // Deleted weights may be saved even when invalid, so a broken configuration can still
            // be deleted.
            if (!IsConfigured && !IsDeleted)
            {
                throw new InvalidOperationException("This combined test weight is in a invalid state and cannot be saved.");
            }

            if (!IsTransient)
            {
                // Transient weights keep their ModificationId and skip the permission check; for
                // the others the ID is stored before the check runs.
                ModificationId = modificationId;
                CheckConfigurationPermission();
            }

            // All writes share one lock transaction scope; Complete is reached only if every write
            // below succeeds.
            using (var transactionScope = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                if (!IsTransient)
                {
                    if (this.HasChanged)
                    {
                        // The revision only advances when something changed, so repeated saves of
                        // an unchanged weight keep the same revision.
                        Entity.Revision++;
                    }

                    // Relation rows are deleted before the entity is saved and rebuilt after it;
                    // both relation helpers do nothing while IsNew is true.
                    RemoveRelations(_qualityManagementDal.CombinedTestWeightEntityRelationRepository);
                    SaveAll(new[] { this }, _qualityManagementDal.CombinedTestWeightEntityRepository);
                    SaveRelations(_qualityManagementDal.CombinedTestWeightEntityRelationRepository);
                }

                // History is written even for transient weights, which skip the entity and
                // relation writes above.
                this.SaveHistory();

                transactionScope.Complete();
            }
        }

        public void Refresh(IEnumerable<IIndividualTestWeight> individualWeights)
        {
            // The entity is reloaded first; ResetIndividualWeights then replaces members and
            // clears HasChanged.
            Reset();
            ResetIndividualWeights(individualWeights);
        }

        protected internal override void Reset()
        {
            // New objects have no stored row to reload, and read-only ones are history snapshots
            // that must not be replaced by current data.
            if (IsNew || IsReadOnly)
            {
                return;
            }

            // If the row no longer exists, the object is left as it was.
            var entity = _qualityManagementDal.CombinedTestWeightEntityRepository.SelectByEntityId(EntityId).FirstOrDefault();
            if (entity != null)
            {
                this.Reset(entity);
            }
        }

        /// <summary>
        /// Each relation's TestWeightId is the history ID of an individual weight, which
        /// IndividualTestWeight.LoadFromHistory turns back into a member; rows are loaded only as
        /// the sequence is enumerated.
        /// </summary>
        private IEnumerable<IIndividualTestWeight> GetRelationsHistory(TestWeightHistory e)
        {
            var relationRepo = _qualityManagementDal.CombinedTestWeightHistoryRelationRepository;
            var relations = relationRepo.SelectByCombinedTestWeightId(e.EntityId);
            foreach (var relation in relations)
            {
                var testWeight = IndividualTestWeight.LoadFromHistory(_testWeightFactory, _qualityManagementDal, relation.TestWeightId);
                yield return testWeight;
            }
        }

        private void RemoveRelations(ICombinedTestWeightTestWeightEntityRepository dalCombinedTestWeightEntityRelationRepository)
        {
            // Every relation row for this combined ID is removed, so SaveRelations can rewrite the
            // full set.
            if (this.IsNew)
            {
                return;
            }

            if (EntityId != null)
            {
                dalCombinedTestWeightEntityRelationRepository.DeleteByCombinedTestWeightId(this.EntityId.Value);
            }
        }

        private void SaveRelations(ICombinedTestWeightTestWeightEntityRepository dalCombinedTestWeightEntityRelationRepository)
        {
            if (this.IsNew)
            {
                return;
            }

            // Deleted weights get no new rows, so after Delete the combination keeps no member
            // relations; otherwise Save is called even with an empty list.
            if (EntityId != null && !IsDeleted)
            {
                var relations = new List<CombinedTestWeightTestWeightEntity>();
                foreach (var individualTestWeight in IndividualTestWeights.OfType<IndividualTestWeight>())
                {
                    // Unsaved members have no stored ID to link to and are skipped.
                    if (individualTestWeight.IsNew)
                    {
                        continue;
                    }

                    if (individualTestWeight.EntityId != null)
                    {
                        var entity = new CombinedTestWeightTestWeightEntity
                        {
                            CombinedTestWeightId = this.EntityId.Value,
                            TestWeightId = individualTestWeight.EntityId.Value,
                            CreatedAt = _dateTimeAccess.UtcNow,
                        };
                        relations.Add(entity);
                    }
                }

                dalCombinedTestWeightEntityRelationRepository.Save(relations);
            }
        }

        private void SaveRelationsHistory(TestWeightHistory history)
        {
            // The history row must already be saved, because each relation row needs its EntityId.
            if (history.IsNew || history.EntityId == null)
            {
                throw new InvalidOperationException("This history weight has not yet been saved!");
            }

            ICombinedTestWeightTestWeightHistoryRepository combinedTestWeightHistoryTestWeightHistoryEntityRelationRepository = _qualityManagementDal.CombinedTestWeightHistoryRelationRepository;

            // Links to each member's history ID rather than its live ID, so the snapshot points at
            // the member state as it was; each relation row is saved separately.
            foreach (var subTestWeight in this.IndividualTestWeights)
            {
                var historyId = subTestWeight.GetOrCreateHistoryId();

                var entity = new CombinedTestWeightTestWeightHistory
                {
                    CombinedTestWeightId = history.EntityId.Value,
                    TestWeightId = historyId,
                    CreatedAt = _dateTimeAccess.UtcNow,
                };
                combinedTestWeightHistoryTestWeightHistoryEntityRelationRepository.Save(entity);
            }
        }

        internal static ICombinedTestWeight LoadFromHistory(ITestWeightFactory testWeightFactory, IQualityManagementDal qualityManagementDal, long historyId)
        {
            var testWeightHistoryRepository = qualityManagementDal.TestWeightHistoryRepository;
            // Returns null both when the history table is empty and when no row has the given ID.
            if (testWeightHistoryRepository.Count() > 0)
            {
                var history = testWeightHistoryRepository.SelectByEntityId(historyId).FirstOrDefault();
                if (history != null)
                {
                    return testWeightFactory.CreateCombinedTestWeightFromHistory(history);
                }

                return null;
            }

            return null;
        }

        private static CombinedTestWeightEntity ConvertFromHistory(TestWeightHistory history)
        {
            // Only these fields are restored; members are not part of the entity and come from
            // GetRelationsHistory.
            var entity = new CombinedTestWeightEntity
            {
                Revision = (int)history.OriginalRevision,
                Name = history.Name,
                WeightClass = history.WeightClass,
                ExternalId = history.ExternalId,
                ModificationId = history.ModificationId,
            };

            return entity;
        }

        private TestWeightHistory ConvertToHistory()
        {
            // OriginalId falls back to 0 when the entity has no ID, as for transient weights;
            // IsCombinedWeight marks the row as a combination.
            var history = new TestWeightHistory { CreatedAt = _dateTimeAccess.UtcNow, OriginalId = this.Entity.EntityId ?? 0, OriginalRevision = this.Entity.Revision, WeightClass = this.Entity.WeightClass, NominalWeightUnit = (int)this.NominalWeightUnit, ActualWeightUnit = (int?)this.ActualWeightUnit, WeightId = this.WeightId.Truncate(32), WeightSetId = this.WeightSetId.Truncate(32), IsCombinedWeight = true };
            // These properties are either set explicitly above or are not part of the snapshot, so
            // AutoMapProperties must not copy them by name.
            string[] excludedProperties =
            {
                "EntityId", "Revision", "SortOrder", "IsReadOnly", "IsTransient",
                "IndividualTestWeights", "HasChanged", "IsDeleted",
                "WeightClass", "NominalWeightUnit", "ActualWeightUnit", "WeightId", "WeightSetId",
            };
            history.AutoMapProperties(this, excludedProperties);
            return history;
        }

        private void SaveHistory()
        {
            // A snapshot is written only when none matches the current ModificationId with clean
            // relations; the history row is saved first so SaveRelationsHistory has its EntityId.
            if (GetHistoryId() == -1)
            {
                var history = ConvertToHistory();
                _qualityManagementDal.TestWeightHistoryRepository.Save(history);
                SaveRelationsHistory(history);
            }
        }

        public long GetOrCreateHistoryId()
        {
            var historyId = GetHistoryId();
            if (historyId == -1)
            {
                // Forcing HasChanged makes IsModified true for a stored weight, so Save() assigns
                // a new ModificationId and bumps the revision; SaveHistory then finds no match and
                // writes a snapshot that the second GetHistoryId call finds. For a new
                // non-transient weight Save(true) throws instead.
                HasChanged = true;
                this.Save();
                historyId = GetHistoryId();
            }

            return historyId;
        }

        internal long GetHistoryId()
        {
            // -1 means "no usable snapshot"; a new non-transient weight has none.
            if (IsNew && !IsTransient)
            {
                return -1;
            }

            // Reading ModificationId here may create one, which then cannot match any stored
            // history.
            var history = _qualityManagementDal.TestWeightHistoryRepository.SelectByModificationId(ModificationId).FirstOrDefault();
            if (history == null || IsAnyRelationDirty(history))
            {
                return -1;
            }

            // A found row without EntityId also yields -1.
            return history.EntityId ?? -1;
        }

        private bool IsAnyRelationDirty(TestWeightHistory history)
        {
            // Collects the current history IDs of the concrete members; any member without one
            // marks the snapshot dirty at once.
            var subHistoryIds = new List<long>(); // Active HistoryIDs
            foreach (var individualTestWeight in this.InternalIndividualTestWeights)
            {
                var historyId = individualTestWeight.GetHistoryId();
                if (historyId == -1)
                {
                    return true;
                }

                subHistoryIds.Add(historyId);
            }

            var combinedTestWeightHistoryTestWeightHistoryEntityRelationRepository = _qualityManagementDal.CombinedTestWeightHistoryRelationRepository;
            var relations = combinedTestWeightHistoryTestWeightHistoryEntityRelationRepository.SelectByCombinedTestWeightId(history.EntityId);

            foreach (var relation in relations)
            {
                var testWeightHistoryId = relation.TestWeightId;
                // Example: current members have history IDs {10, 11} and stored relations point at
                // {10, 12}; 12 is missing, so the snapshot is dirty. Stored {10} against current
                // {10, 11} returns false, because only stored relations are checked.
                if (!subHistoryIds.Contains(testWeightHistoryId))
                {
                    return true;
                }
            }

            return false;
        }

        private Weight CalculateSumOfNominalWeights()
        {
            // Precision comes from each member's entity, not from its displayed weight.
            var weights =
                InternalIndividualTestWeights.Select(
                    w => Weight.Create(w.NominalWeight, w.Entity.NominalWeightPrecision, w.NominalWeightUnit)).ToList();

            return Sum(weights);
        }

        private Weight CalculateSumOfActualWeights()
        {
            var weights =
                InternalIndividualTestWeights.Select(w => Weight.Create(w.ActualWeight, w.Entity.ActualWeightPrecision, w.ActualWeightUnit)).ToList();

            return Sum(weights);
        }

        private static Weight Sum(ICollection<Weight> weights)
        {
            // An empty list or any null Weight yields 0 with unit None, which is why an empty
            // combination has NominalWeightUnit None.
            if (weights.Count == 0 || weights.Any(w => w == null))
            {
                return Weight.Create(0, WeightUnit.None);
            }

            // Get maximum given precision
            var precision = weights.Max(vp => vp.Precision);

            // Take any weight
            var firstItem = weights.First();

            // Convert each weight to the unit of the first weight
            var convertedWeights = weights.Select(w => w.ConvertToWithSourcePrecision(firstItem.Unit)).ToList();

            // Sum the value
            var sum = convertedWeights.Sum(vp => vp.Value);

            // Update precision
            var localPrecision = sum.GetPrecision();
            // The sum's own precision is raised to the largest input precision but never lowered.
            if (precision > localPrecision)
            {
                localPrecision = precision;
            }

            return Weight.Create(sum, localPrecision, firstItem.Unit);
        }

        private IIndividualTestWeight RegisterWeightAdded(IIndividualTestWeight newTestWeight)
        {
            // Null entries create no audit entry; the same instance is returned either way.
            if (newTestWeight != null)
            {
                RegisterObjectChange(AuditTrailWeightAssigned, string.Empty, newTestWeight.Name);
                OnPropertyChanged("IndividualTestWeights");
            }

            return newTestWeight;
        }

        private void RegisterWeightRemoved(IIndividualTestWeight oldTestWeight)
        {
            if (oldTestWeight != null)
            {
                // Removal is recorded with the old name and an empty new value, the mirror of
                // RegisterWeightAdded.
                RegisterObjectChange(AuditTrailWeightUnAssigned, oldTestWeight.Name, string.Empty);
                OnPropertyChanged("IndividualTestWeights");
            }
        }
    }
}
