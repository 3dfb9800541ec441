using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights
{
    /// <summary>
    /// A test weight either wraps a live entity that can be edited, or is a read-only snapshot
    /// rebuilt from a history row. Every setter that changes stored data goes through
    /// CheckConfigurationPermission and RegisterChange, so an edit needs the configuration
    /// permission and ends up in the audit trail.
    /// </summary>
    internal sealed class IndividualTestWeight : DatabaseObject<IndividualTestWeight, TestWeightEntity>, IInternalIndividualTestWeight
    {
        /// <summary>
        /// The audit trail parameter format
        /// </summary>
        private const string AuditTrailParameterFormat = "{{TestWeightAuditTrailParameter{0}}}";
        /// <summary>
        /// The audit trail object name
        /// </summary>
        private const string AuditTrailObjectName = "{TestWeightAuditTrailObjectName}";
        /// <summary>
        /// The audit trail added
        /// </summary>
        private const string AuditTrailAdded = "{TestWeightAuditTrailActionAdded}";
        /// <summary>
        /// The audit trail deleted
        /// </summary>
        private const string AuditTrailDeleted = "{TestWeightAuditTrailActionDeleted}";
        /// <summary>
        /// The audit trail updated
        /// </summary>
        private const string AuditTrailUpdated = "{TestWeightAuditTrailActionUpdated}";

        /// <summary>
        /// The permission service
        /// </summary>
        private readonly IPermissionService _permissionService;
        /// <summary>
        /// The date time access
        /// </summary>
        private readonly IDateTimeAccess _dateTimeAccess;
        /// <summary>
        /// The lock transaction scope factory
        /// </summary>
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        /// <summary>
        /// The quality management DAL
        /// </summary>
        private readonly IQualityManagementDal _qualityManagementDal;
        /// <summary>
        /// The flag to mark this <see cref="IIndividualTestWeight"/> as a transient <see cref="IIndividualTestWeight"/>.
        /// </summary>
        private bool _isTransient;
        /// <summary>
        /// The dosing head ID
        /// </summary>
        private string _dosingHeadId;
        /// <summary>
        /// The dosing head type
        /// </summary>
        private string _dosingHeadType;

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualTestWeight"/> class.
        /// </summary>
        public IndividualTestWeight(ILockTransactionScopeFactory lockTransactionScopeFactory,
            IPermissionService permissionService, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal)
            : this(new TestWeightEntity())
        {
            // The dependencies are assigned after the chained constructor runs, so nothing in the
            // private constructors may use them.
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            _qualityManagementDal = qualityManagementDal.ThrowIfNull("qualityManagementDal");

            // set default values
            Entity.ExternalId = Guid.NewGuid();
            Entity.WeightClass = (int)WeightClass.None;
            // CreatedAt is stored in UTC here, just as the calibration dates below are stored in
            // UTC.
            Entity.CreatedAt = _dateTimeAccess.UtcNow;
            Entity.CertificateId = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualTestWeight" /> class.
        /// </summary>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory.</param>
        /// <param name="permissionService">The permission service.</param>
        /// <param name="dateTimeAccess">The date time access.</param>
        /// <param name="qualityManagementDal">The quality management dal.</param>
        /// <param name="entity">The entity.</param>
        public IndividualTestWeight(ILockTransactionScopeFactory lockTransactionScopeFactory,
            IPermissionService permissionService, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal,
            TestWeightEntity entity)
            : this(entity)
        {
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            _qualityManagementDal = qualityManagementDal.ThrowIfNull("qualityManagementDal");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualTestWeight" /> class.
        /// </summary>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory.</param>
        /// <param name="permissionService">The permission service.</param>
        /// <param name="dateTimeAccess">The date time access.</param>
        /// <param name="qualityManagementDal">The quality management dal.</param>
        /// <param name="entity">The entity.</param>
        public IndividualTestWeight(ILockTransactionScopeFactory lockTransactionScopeFactory,
            IPermissionService permissionService, IDateTimeAccess dateTimeAccess, IQualityManagementDal qualityManagementDal,
            TestWeightHistory entity)
            : this(entity)
        {
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _permissionService = permissionService.ThrowIfNull("permissionService");
            _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");
            _qualityManagementDal = qualityManagementDal.ThrowIfNull("qualityManagementDal");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualTestWeight" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private IndividualTestWeight(TestWeightEntity entity)
            : base(entity.ThrowIfNull("entity"))
        {
            // An instance built from a live entity can be edited, subject to the permission check.
            IsReadOnly = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualTestWeight" /> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        private IndividualTestWeight(TestWeightHistory entity)
            : base(ConvertFromHistory(entity.ThrowIfNull("entity")))
        {
            // Snapshots rebuilt from history are frozen, and CheckConfigurationPermission rejects
            // any setter that would change them. The dosing head fields exist only on the history
            // row, so they are copied here and not in ConvertFromHistory.
            IsReadOnly = true;
            _dosingHeadId = entity.DosingHeadId;
            _dosingHeadType = entity.DosingHeadType;
        }

        /// <summary>
        /// Converts from history.
        /// </summary>
        /// <param name="history">The history.</param>
        /// <returns></returns>
        private static TestWeightEntity ConvertFromHistory(TestWeightHistory history)
        {
            history.ThrowIfNull("history");

            // The snapshot carries the revision it was taken at. The checked cast throws rather
            // than wrapping if the stored long does not fit in an int.
            var entity = new TestWeightEntity
            {
                Revision = checked((int)history.OriginalRevision)
            };

            // The identity and bookkeeping columns of the history row must not overwrite the
            // entity's, and the dosing head columns are set separately by the constructor. The
            // entity stays new because EntityId is left unset.
            var ignoreProperties = new[]
            {
                "EntityId", "Revision", "SortOrder", "OriginalId", "OriginalRevision", "DosingHeadId", "DosingHeadType",
                "IsCombinedWeight"
            };

            entity.AutoMapProperties(history, ignoreProperties);

            return entity;
        }

        /// <summary>
        /// Converts to history.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private TestWeightHistory ConvertToHistory(TestWeightEntity entity)
        {
            entity.ThrowIfNull("entity");

            // OriginalId falls back to 0 for an entity that has never been stored, which is what
            // happens when a transient weight is saved.
            var history = new TestWeightHistory
            {
                CreatedAt = _dateTimeAccess.UtcNow,
                OriginalId = entity.EntityId ?? 0,
                OriginalRevision = (long)entity.Revision,
            };

            // The history row gets its own key and ordering, so only the payload fields are copied
            // across.
            var ignoreProperties = new[]
            {
                "EntityId", "Revision", "SortOrder"
            };

            history.AutoMapProperties(entity, ignoreProperties);

            return history;
        }

        /// <summary>
        /// Loads all values from the given database.
        /// </summary>
        /// <param name="testWeightFactory">The test weight factory.</param>
        /// <param name="qualityManagementDal">The quality management DAL.</param>
        /// <returns>A list with all test weights from given database.</returns>
        internal static IEnumerable<IIndividualTestWeight> Load(ITestWeightFactory testWeightFactory, IQualityManagementDal qualityManagementDal)
        {
            var repository = qualityManagementDal.TestWeightEntityRepository;
            var testWeightList = new List<IIndividualTestWeight>();
            // An empty repository gives an empty list, never null.
            if (repository.Count() > 0)
            {
                testWeightList.AddRange(repository.ToList().Select(w => testWeightFactory.CreateIndividualTestWeight(w)));
            }

            return testWeightList;
        }

        /// <summary>
        /// Loads from history.
        /// </summary>
        /// <param name="testWeightFactory">The test weight factory.</param>
        /// <param name="qualityManagementDal">The quality management DAL.</param>
        /// <param name="historyId">The history id.</param>
        /// <returns></returns>
        internal static IIndividualTestWeight LoadFromHistory(ITestWeightFactory testWeightFactory,
            IQualityManagementDal qualityManagementDal, long historyId)
        {
            // Returns null when there is no history at all or when the id is not found, so callers
            // must check for null.
            if (qualityManagementDal.TestWeightHistoryRepository.Count() > 0)
            {
                var history = qualityManagementDal.TestWeightHistoryRepository.SelectByEntityId(historyId).FirstOrDefault();
                if (history != null)
                {
                    return testWeightFactory.CreateIndividualTestWeightFromHistory(history);
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is new.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is new; otherwise, <c>false</c>.
        /// </value>
        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is transient.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is transient; otherwise, <c>false</c>.
        /// </value>
        public bool IsTransient
        {
            get { return _isTransient; }
            set
            {
                if (_isTransient != value)
                {
                    _isTransient = value;
                    OnPropertyChanged("IsTransient");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is configured.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is configured; otherwise, <c>false</c>.
        /// </value>
        public bool IsConfigured
        {
            get
            {
                // A weight counts as configured only with a name, a positive nominal weight and a
                // defined class. Once an actual weight is entered, its unit and a next calibration
                // date are required as well.
                bool configured = !string.IsNullOrEmpty(Name) && NominalWeight > 0m && WeightClass != default(WeightClass);
                configured = configured && (!ActualWeight.HasValue || ActualWeightUnit.HasValue);
                configured = configured && (!ActualWeight.HasValue || NextCalibrationDate.HasValue);
                return configured;
            }
        }

        /// <summary>
        /// Gets the entity id.
        /// </summary>
        public long? EntityId
        {
            get { return Entity.EntityId; }
        }

        #region IInternalTestWeight Members

        #region ISortable Members

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public override long SortOrder
        {
            get { return Entity.SortOrder; }
            set
            {
                if (value != Entity.SortOrder)
                {
                    Entity.SortOrder = value;
                    OnPropertyChanged("SortOrder");
                }
            }
        }

        #endregion

        #region IIndividualTest Weight Members

        #region Properties

        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        /// <value>The external id.</value>
        public Guid ExternalId
        {
            get
            {
                // The getter creates the id lazily, so simply reading ExternalId marks the entity
                // as having one. Save refuses to run until this has happened.
                if (Entity.ExternalId == null)
                {
                    // assume these weights are always newly created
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

        /// <summary>
        /// Gets or sets the modification id.
        /// </summary>
        /// <value>The modification id.</value>
        public Guid ModificationId
        {
            get
            {
                // A missing modification id is created on first read. Save later overwrites it
                // with a fresh Guid whenever a stored weight has been modified.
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

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return Entity.Name; }
            set
            {
                if (value != Entity.Name)
                {
                    CheckConfigurationPermission();

                    // Name, WeightId, WeightSetId and CertificateId all allow at most 22
                    // characters; null is allowed except for CertificateId, which is normalized to
                    // empty.
                    if (value != null && value.Length > 22)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of name: 22!");
                    }

                    string oldValue = Name;
                    Entity.Name = value;
                    RegisterChange("Name", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the weight class.
        /// </summary>
        /// <value>The weight class.</value>
        public WeightClass WeightClass
        {
            get { return (WeightClass)Entity.WeightClass; }
            set
            {
                if ((int)value != Entity.WeightClass)
                {
                    CheckConfigurationPermission();

                    var oldValue = WeightClass;
                    Entity.WeightClass = (int)value;
                    RegisterChange("WeightClass", oldValue, WeightClass);
                }
            }
        }

        /// <summary>
        /// Gets or sets the nominal value.
        /// </summary>
        /// <value>The nominal weight.</value>
        public decimal NominalWeight
        {
            // The value comes back rounded to the stored precision. For example, a value saved as
            // 10.50 with precision 2 is returned as 10.50 and not as 10.5.
            get { return Entity.NominalWeight.EnsurePrecision(Entity.NominalWeightPrecision); }
            set
            {
                // IsSame is used for this comparison rather than ==, so a value that matches the
                // current one is not re-saved or re-audited.
                if (!NominalWeight.IsSame(value))
                {
                    CheckConfigurationPermission();

                    if (!ValidationHelper.IsWeightValid(value))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    var oldValue = NominalWeight;
                    Entity.NominalWeight = value;
                    // The precision is taken from the value as entered, which keeps its trailing
                    // zeros.
                    Entity.NominalWeightPrecision = value.GetPrecision();
                    RegisterChange("NominalWeight", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the nominal value unit.
        /// </summary>
        /// <value>The nominal weight unit.</value>
        public WeightUnit NominalWeightUnit
        {
            // The checked cast throws if the stored unit lies outside the ushort range.
            get { return (WeightUnit)checked((ushort)Entity.NominalWeightUnit); }
            set
            {
                if ((int)value != Entity.NominalWeightUnit)
                {
                    CheckConfigurationPermission();

                    // Only the units G, Kg, Lb and Lbozoz are accepted, and the actual unit
                    // follows the same rule.
                    if (value != WeightUnit.Gram && value != WeightUnit.Kilogram && value != WeightUnit.Pound && value != WeightUnit.PoundOunce)
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    var oldValue = NominalWeightUnit;
                    Entity.NominalWeightUnit = (int)value;
                    RegisterChange("NominalWeightUnit", oldValue, NominalWeightUnit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the actual value.
        /// </summary>
        /// <value>The actual value.</value>
        public decimal? ActualWeight
        {
            get
            {
                return Entity.ActualWeight == null
                    ? (decimal?)null
                    : Entity.ActualWeight.Value.EnsurePrecision(Entity.ActualWeightPrecision);
            }
            set
            {
                if (!Entity.ActualWeight.IsSame(value))
                {
                    CheckConfigurationPermission();

                    if (value != null && !ValidationHelper.IsWeightValid(value))
                    {
                        throw new ArgumentOutOfRangeException("value");
                    }

                    var oldValue = ActualWeight;
                    Entity.ActualWeight = value;
                    Entity.ActualWeightPrecision = value == null ? (int?)null : value.Value.GetPrecision();
                    RegisterChange("ActualWeight", oldValue, value);

                    // Clearing the actual weight also clears the next calibration date. This keeps
                    // IsConfigured consistent, because the date is needed only while an actual
                    // weight exists.
                    if (Entity.ActualWeight == null)
                    {
                        NextCalibrationDate = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the actual value unit.
        /// </summary>
        /// <value>The actual weight unit.</value>
        public WeightUnit? ActualWeightUnit
        {
            get
            {
                return Entity.ActualWeightUnit == null
                    ? (WeightUnit?)null
                    : (WeightUnit)checked((ushort)Entity.ActualWeightUnit.GetValueOrDefault());
            }
            set
            {
                if ((int?)value != Entity.ActualWeightUnit)
                {
                    CheckConfigurationPermission();

                    if (value != null)
                    {
                        if (value != WeightUnit.Gram && value != WeightUnit.Kilogram && value != WeightUnit.Pound && value != WeightUnit.PoundOunce)
                        {
                            throw new ArgumentOutOfRangeException("value");
                        }
                    }

                    var oldValue = ActualWeightUnit;
                    Entity.ActualWeightUnit = (int?)value;
                    RegisterChange("ActualWeightUnit", oldValue, ActualWeightUnit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public string WeightId
        {
            get { return Entity.WeightId; }
            set
            {
                if (value != Entity.WeightId)
                {
                    // In this setter the old value is captured before the permission check. Name
                    // captures it after the check, but the order does not change the result.
                    string oldValue = WeightId;

                    CheckConfigurationPermission();

                    if (value != null && value.Length > 22)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of id: 22!");
                    }

                    Entity.WeightId = value;
                    RegisterChange("WeightId", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the weight set id.
        /// </summary>
        /// <value>The weight set id.</value>
        public string WeightSetId
        {
            get { return Entity.WeightSetId; }
            set
            {
                if (value != Entity.WeightSetId)
                {
                    CheckConfigurationPermission();

                    if (value != null && value.Length > 22)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of id: 22!");
                    }

                    string oldValue = WeightSetId;
                    Entity.WeightSetId = value;
                    RegisterChange("WeightSetId", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the certificate id.
        /// </summary>
        /// <value>The certificate id.</value>
        public string CertificateId
        {
            get { return Entity.CertificateId ?? string.Empty; }
            set
            {
                // Null and empty are treated as the same value, so switching between them is not
                // counted as a change.
                string newValue = value ?? string.Empty;
                if (newValue != (Entity.CertificateId ?? string.Empty))
                {
                    CheckConfigurationPermission();

                    if (newValue.Length > 22)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of id: 22!");
                    }

                    var oldValue = CertificateId;
                    Entity.CertificateId = newValue;
                    RegisterChange("CertificateId", oldValue, CertificateId);
                }
            }
        }

        /// <summary>
        /// Gets or sets the calibration date.
        /// </summary>
        /// <value>The certificate date.</value>
        public DateTime? CertificateDate
        {
            get
            {
                // Stored in UTC and returned in local time. The change record logs the value as
                // the caller passed it, not the converted UTC value.
                return Entity.CertificateDate == null
                    ? (DateTime?)null
                    : Entity.CertificateDate.Value.ToLocalTime();
            }
            set
            {
                DateTime? originalValue = value;
                value = value == null
                    ? (DateTime?)null
                    : value.Value.ToUniversalTime();

                // The comparison is made on the UTC value, so the same instant given in a
                // different DateTimeKind is not treated as a change.
                if (value != Entity.CertificateDate)
                {
                    CheckConfigurationPermission();

                    DateTime? oldValue = CertificateDate;
                    Entity.CertificateDate = value;
                    RegisterChange("CertificateDate", oldValue, originalValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the next calibration date.
        /// </summary>
        /// <value>The next calibration date.</value>
        public DateTime? NextCalibrationDate
        {
            get
            {
                return Entity.NextCalibrationDate == null
                    ? (DateTime?)null
                    : Entity.NextCalibrationDate.Value.ToLocalTime();
            }
            set
            {
                DateTime? originalValue = value;
                value = value == null
                    ? (DateTime?)null
                    : value.Value.ToUniversalTime();

                if (value != Entity.NextCalibrationDate)
                {
                    CheckConfigurationPermission();

                    DateTime? oldValue = NextCalibrationDate;
                    Entity.NextCalibrationDate = value;
                    RegisterChange("NextCalibrationDate", oldValue, originalValue);
                }
            }
        }

        /// <summary>
        /// Gets the revision.
        /// </summary>
        private int Revision
        {
            get { return Entity.Revision; }
            set
            {
                if (value != Entity.Revision)
                {
                    // Revision is bumped by Save, so that save also requires the configuration
                    // permission.
                    CheckConfigurationPermission();

                    Entity.Revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        /// <summary>
        /// Gets or sets the dosing head UID.
        /// </summary>
        /// <value>The dosing head UID.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] DosingHeadUid
        {
            // This value is never persisted to the entity or to history, unlike DosingHeadId and
            // DosingHeadType.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dosing head id.
        /// </summary>
        /// <value>The dosing head id.</value>
        public string DosingHeadId
        {
            get { return _dosingHeadId; }
            set
            {
                if (_dosingHeadId != value)
                {
                    // The dosing head fields change without a permission check or audit entry and
                    // are stored only on history rows, with a limit of 32 characters.
                    if (value != null && value.Length > 32)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of DosingHeadId: 32!");
                    }
                    _dosingHeadId = value;
                    OnPropertyChanged("DosingHeadId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the dosing head.
        /// </summary>
        /// <value>The type of the dosing head.</value>
        public string DosingHeadType
        {
            get { return _dosingHeadType; }
            set
            {
                if (_dosingHeadType != value)
                {
                    if (value != null && value.Length > 32)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of DosingHeadType: 32!");
                    }
                    _dosingHeadType = value;
                    OnPropertyChanged("DosingHeadType");
                }
            }
        }

        /// <summary>
        /// Gets the test weight info.
        /// </summary>
        /// <value>The test weight info.</value>
        public string TestWeightInfo
        {
            get
            {
                // Empty parts are left out. For example, a weight with no WeightId gives "Name /
                // 10 g" and not "Name /  / 10 g".
                return JoinNonEmptyValues(" / ",
                    Name,
                    WeightId,
                    WeightHelper.FormatNotMeasuredWeight(NominalWeight, NominalWeightUnit, "---"));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Translates the property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        protected override string TranslatePropertyName(string propertyName)
        {
            // For example, "Name" becomes "{TestWeightAuditTrailParameterName}". The doubled
            // braces in the format string produce literal braces.
            return string.Format(CultureInfo.InvariantCulture, AuditTrailParameterFormat, propertyName);
        }

        /// <summary>
        /// Translates the action name.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        /// <exception cref="System.NotSupportedException"></exception>
        protected override string TranslateAction(ActionType action)
        {
            switch (action)
            {
                case ActionType.Insert:
                    return AuditTrailAdded;

                case ActionType.Delete:
                    return AuditTrailDeleted;

                case ActionType.Update:
                    return AuditTrailUpdated;

                default:
                    // Only Insert, Delete and Update are audited, and any other action throws.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }

        /// <summary>
        /// Writes audit trail for this instance.
        /// </summary>
        public override void WriteAuditTrail()
        {
            WriteAuditTrail(AuditTrailObjectName, Name);
        }

        /// <summary>
        /// Checks configuration permission.
        /// </summary>
        public void CheckConfigurationPermission()
        {
            // Transient weights skip both the read-only check and the permission check.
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
        /// Saves this instance and notifies subscribers.
        /// </summary>
        public void Save()
        {
            Save(true);
        }

        /// <summary>
        /// Saves this instance and notifies subscribers.
        /// </summary>
        /// <param name="updateOnly">if set to <c>true</c> updates only.</param>
        public void Save(bool updateOnly)
        {
            // A stored weight with changes gets a new modification id, so it maps to a new history
            // row. An unchanged weight keeps its id, so the existing history row is reused.
            Save(updateOnly, IsModified ? Guid.NewGuid() : ModificationId);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IndividualTestWeight"/> is modified.
        /// </summary>
        /// <value>
        /// <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsModified
        {
            get { return !IsNew && HasChanged; }
        }

        /// <summary>
        /// Saves this instance and notifies subscribers.
        /// </summary>
        /// <param name="updateOnly">if set to <c>true</c> updates only.</param>
        /// <param name="modificationId">The modification id.</param>
        private void Save(bool updateOnly, Guid modificationId)
        {
            // With updateOnly, a weight that was never stored is rejected unless it is transient.
            if (updateOnly && Entity.IsNew && !IsTransient)
            {
                throw new InvalidOperationException("This test weight has not been added to the RoutineTestService yet!");
            }

            if (!Entity.ExternalId.HasValue)
            {
                throw new InvalidOperationException("The ExternalId is not set.");
            }

            if (!IsTransient)
            {
                // The id has to be set before the permission check and before the save, because
                // SaveHistory looks up history by this id.
                ModificationId = modificationId;
                CheckConfigurationPermission();
            }

            using (var scope = _lockTransactionScopeFactory.CreateLockTransactionScope())
            {
                // Transient weights are never written to the weight table, only to history.
                if (!IsTransient)
                {
                    if (HasChanged)
                    {
                        // The revision is bumped only when something actually changed, and the
                        // checked addition throws on overflow instead of wrapping.
                        Revision = checked(Revision + 1);
                    }

                    SaveAll(new[]
                    {
                        this
                    }, _qualityManagementDal.TestWeightEntityRepository);
                }

                // The entity save and the history save share one transaction scope, so neither is
                // kept unless both succeed.
                SaveHistory(_qualityManagementDal.TestWeightHistoryRepository);
                scope.Complete();
            }
        }

        /// <summary>
        /// Saves the history.
        /// </summary>
        /// <param name="repository">The repository.</param>
        private void SaveHistory(ITestWeightHistoryRepository repository)
        {
            // Nothing is written if a history row for this modification id already exists, which
            // stops identical states from being recorded twice.
            if (GetHistoryId() == -1L)
            {
                var history = ConvertToHistory(Entity);
                history.DosingHeadId = DosingHeadId;
                history.DosingHeadType = DosingHeadType;
                repository.Save(history);
            }
        }

        /// <summary>
        /// Force a new history entry to be created, only if the history does not already contain an entry for the current state. If history already contained an entry
        /// with this exact state, it does <b>not</b> create another one!
        /// </summary>
        /// <returns>The ID of the newly creates history entry, or the ID of the already existing history entry with the exact state the testWeight is currently in.</returns>
        public long GetOrCreateHistoryId()
        {
            long id = GetHistoryId();
            if (id == -1L)
            {
                // Save uses updateOnly, so for a weight that is neither stored nor transient this
                // throws instead of creating history.
                Save();
                id = GetHistoryId();
            }

            return id;
        }

        /// <summary>
        /// Gets the history id.
        /// </summary>
        /// <returns></returns>
        internal long GetHistoryId()
        {
            // A new, non-transient weight has no history, so the repository is not queried for it.
            if (!IsNew || IsTransient)
            {
                var historyWithSequenceId = _qualityManagementDal.TestWeightHistoryRepository.SelectByModificationId(ModificationId).FirstOrDefault();
                if (historyWithSequenceId != null)
                {
                    return historyWithSequenceId.EntityId ?? -1L;
                }
            }

            return -1L;
        }

        /// <summary>
        /// Deletes this instance and notifies subscribers.
        /// </summary>
        public void Delete()
        {
            CheckConfigurationPermission();
            // A weight that was never stored is only flagged as deleted. A stored weight is also
            // saved, which writes the deletion and a history row.
            IsDeleted = true;
            if (!Entity.IsNew)
            {
                Save(true);
            }
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        public void Refresh()
        {
            Reset();
        }

        /// <summary>
        /// Resets the internal state of this instance according to the
        /// stored database values.
        /// </summary>
        protected internal override void Reset()
        {
            // New and read-only instances have no live row to reload, so a reset does nothing for
            // them. A row that no longer exists also leaves the instance as it is.
            if (IsNew || IsReadOnly)
            {
                return;
            }

            TestWeightEntity entity = _qualityManagementDal.TestWeightEntityRepository.SelectByEntityId(EntityId).FirstOrDefault();
            if (entity != null)
            {
                Reset(entity);
            }
        }

        /// <summary>
        /// Joins all non empty strings.
        /// </summary>
        /// <param name="separator">The separator.</param>
        /// <param name="values">The values.</param>
        /// <returns>All none empty strings connected with the separator text.</returns>
        private static string JoinNonEmptyValues(string separator, params string[] values)
        {
            string[] nonEmptyValues = values.Where(v => !string.IsNullOrEmpty(v)).ToArray();
            return string.Join(separator, nonEmptyValues);
        }

        #endregion

        #endregion

        #endregion
    }
}
