/*
 * Holds one tolerance profile on top of a ToleranceProfileEntity row: the weighing settings, the
 * allowed weight units, the indicator, the GWP flags and up to three minimum-weigh limit pairs.
 * Most setters follow the same path: compare with the old value, then check the GUI user's
 * permission and/or validate, then write the entity column and call RegisterChange. RegisterChange
 * feeds the audit trail and two flags that say whether read-only or breaking settings changed.
 * When a calibration is attached, its weighing settings take the place of the profile's own
 * Profile* values. Save writes the row inside a lock transaction and clears the change flags.
 * Reset reloads the row from the repository.
 */
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Localization.Cultures;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement
{
    public class ToleranceProfile :
        DatabaseObject<ToleranceProfile, ToleranceProfileEntity>,
        IPersistentToleranceProfile
    {
        /// <summary>
        /// Writes the entity fields directly instead of using the setters, so building the factory
        /// profile needs no user permission and registers no changes. The name is stored as a
        /// localization key in braces and translated only to derive the indicator text. The
        /// Math.Min cut keeps the text within the 3-character limit that the IndicatorText setter
        /// enforces, so a translation of 2 characters stays whole.
        /// </summary>
        internal static IToleranceProfile CreateDefaultProfile()
        {
            var profile = (ToleranceProfile)CreateNewProfile();

            profile.Entity.Name = "{ToleranceProfileFactoryName}";
            var name = LocalizationHelper.Translate(profile.Entity.Name);
            profile.Entity.IndicatorText = name.Substring(0, Math.Min(3, name.Length)); // First 3 letters.
            profile.Entity.IsDefault = true;

            return profile;
        }

        /// <summary>
        /// Callers can't alter PossibleUnitsList through this property. Writing to the returned
        /// array leaves later results unchanged.
        /// </summary>
        public static IList<WeightUnit> PossibleUnits
        {
            get { return PossibleUnitsList.ToArray(); } // NOTE: Returns a copy!
        }

        /// <summary>
        /// A new profile starts with every possible unit allowed. Its environment, weighing and
        /// value-release modes and its zero-drift flag come from the current load cell settings.
        /// Readability starts at the enum's default value. The null calibration list means the
        /// constructor looks up no calibration.
        /// </summary>
        public static IToleranceProfile CreateNewProfile()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            var entity = new ToleranceProfileEntity()
                         {
                             ExternalId = Guid.NewGuid(),
                             ModificationId = Guid.NewGuid(),
                             IsDefault = false,
                             Name = string.Empty,
                             AllowedUnits = ConvertWeightUnitsToFlags(PossibleUnits),
                             EnvironmentMode = (int)loadcellSettings.DefaultEnvironmentMode,
                             Readability = (int)default(Readability),
                             ValueReleaseMode = (int)loadcellSettings.DefaultValueReleaseMode,
                             WeighingMode = (int)loadcellSettings.DefaultWeighingMode,
                             ZeroDriftCompensation = loadcellSettings.AutomaticZeroDriftDefault
                         };

            // The entity has fresh identifiers but no EntityId, so this profile counts as new
            // until the repository stores it.
            return new ToleranceProfile(entity, null);
        }

        /// <summary>
        /// Unlike CreateNewProfile, this constructor reads no load cell settings. The mode and
        /// readability columns keep the entity's own initial values, and only the ids, the empty
        /// name and the full unit mask are set.
        /// </summary>
        internal ToleranceProfile()
            : this(new ToleranceProfileEntity()
                   {
                       ExternalId = Guid.NewGuid(),
                       ModificationId = Guid.NewGuid(),
                       Name = string.Empty,
                       AllowedUnits = ConvertWeightUnitsToFlags(PossibleUnits)
                   }, null)
        {
        }

        /// <summary>
        /// Gets one entry per registered change, except for indicator color, indicator text and
        /// IsDefault. An entry is added again on each change, but only Any() is ever read. The list
        /// is cleared by Save and by IToleranceProfile.Reset.
        /// </summary>
        private readonly IList<string> _changedReadonlyProperties = new List<string>();

        /// <summary>
        /// availableCalibrations is the pool searched for the entity's stored CalibrationId. If no
        /// entry matches, _calibration stays null, even though the entity still holds the id.
        /// </summary>
        internal ToleranceProfile(ToleranceProfileEntity entity, IEnumerable<ICalibrationInformation> availableCalibrations)
            : base(entity)
        {
            // The lookup runs only when the entity refers to a calibration, and only if it is
            // persisted or a list was passed. A new entity with a CalibrationId and no list gets
            // no calibration.
            if (entity.CalibrationId.HasValue && (!entity.IsNew || availableCalibrations != null))
            {
                _calibration = availableCalibrations.FirstOrDefault(c => c.CalibrationId == entity.CalibrationId);
            }

            // _allowedUnits is the list form of the AllowedUnits bit mask. Both must describe the
            // same set, and the AllowedUnits setter keeps them in step.
            _allowedUnits = ConvertWeightUnitsFromFlags(entity.AllowedUnits).ToList();
        }

        /// <summary>
        /// The doubled braces are escapes, so formatting with "Name" gives the key
        /// {ToleranceProfileAuditTrailParameterName}.
        /// </summary>
        private const string AuditTrailParameterFormat = "{{ToleranceProfileAuditTrailParameter{0}}}";
        private const string AuditTrailObjectName = "{ToleranceProfileAuditTrailObjectName}";
        private const string AuditTrailAdded = "{ToleranceProfileAuditTrailActionAdded}";
        private const string AuditTrailDeleted = "{ToleranceProfileAuditTrailActionDeleted}";
        private const string AuditTrailUpdated = "{ToleranceProfileAuditTrailActionUpdated}";
        private const string AuditTrailUnitAllowed = "{ToleranceProfileAuditTrailUnitAllowed}";
        private const string AuditTrailUnitNotAllowed = "{ToleranceProfileAuditTrailUnitNotAllowed}";

        private ICalibrationInformation _calibration;
        /// <summary>
        /// These strings must match the names passed to RegisterChange exactly. A change to any of
        /// them sets HasBreakingChanges, while other tracked changes only set
        /// HasChangedReadOnlyProperties.
        /// </summary>
        private static readonly IList<string> BreakingChangeProperties = new[]
                                                                         {
                                                                             "Calibration",
                                                                             "ProfileEnvironmentMode",
                                                                             "ProfileWeighingMode",
                                                                             "ProfileValueReleaseMode",
                                                                             "ProfileReadability",
                                                                             "ProfileAutomaticZeroDriftCompensation",
                                                                         };
        /// <summary>
        /// Every WeightUnit value except None, Pieces, Percent and Unknown can be allowed in a
        /// profile.
        /// </summary>
        private static readonly WeightUnit[] PossibleUnitsList = EnumHelper.GetValues<WeightUnit>()
                                                                           .Where(u => u != WeightUnit.None
                                                                                       && u != WeightUnit.Pieces
                                                                                       && u != WeightUnit.Percent
                                                                                       && u != WeightUnit.Unknown)
                                                                           .ToArray();
        private List<WeightUnit> _allowedUnits;

        /// <summary>
        /// Clears both change flags before the reload. The protected Reset only restores entity
        /// data, so without this the flags would outlive the discarded edits.
        /// </summary>
        void IToleranceProfile.Reset()
        {
            _hasBreakingChanges = false;
            _changedReadonlyProperties.Clear();
            Reset();
        }

        /// <summary>
        /// A new profile has no stored row, so its in-memory edits are kept as they are. Otherwise
        /// the row is read again by EntityId, and ThrowIfNull fails if it has been removed. The
        /// unit list is rebuilt from the reloaded mask before the base Reset overload receives the
        /// entity.
        /// </summary>
        protected internal override void Reset()
        {
            if (IsNew)
            {
                return;
            }

            var access = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            var entity = access.ToleranceProfileRepository.SelectByEntityId(Entity.EntityId).FirstOrDefault();
            _allowedUnits = ConvertWeightUnitsFromFlags(entity.ThrowIfNull("entity").AllowedUnits).ToList();
            Reset(entity);
        }

        /// <summary>
        /// The base call comes first, so the change is recorded before this class updates its own
        /// flags.
        /// </summary>
        protected override void RegisterChange(string propertyName, object oldValue, object newValue)
        {
            base.RegisterChange(propertyName, oldValue, newValue);

            // These three presentation properties may change without counting as a change to the
            // profile's read-only settings. Every other name, including unit names from
            // AllowedUnits, counts.
            if (propertyName != "IndicatorColor"
                && propertyName != "IndicatorText"
                && propertyName != "IsDefault")
            {
                _changedReadonlyProperties.Add(propertyName);
            }

            if (BreakingChangeProperties.Contains(propertyName))
            {
                _hasBreakingChanges = true;
            }
        }

        /// <summary>
        /// A profile that has not been stored has no EntityId and reports -1.
        /// </summary>
        public virtual long ProfileId
        {
            get { return Entity.EntityId ?? -1; }
        }

        public override bool IsNew
        {
            get { return Entity.IsNew; }
        }

        /// <summary>
        /// Raises only a property-changed notification. A new sort order is neither audited nor
        /// counted as a read-only change.
        /// </summary>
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

        /// <summary>
        /// Reading a missing ExternalId creates and stores a new Guid without any change
        /// notification. The first read therefore alters the entity, and later reads return that
        /// same Guid.
        /// </summary>
        public Guid ExternalId
        {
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
                // The null check goes first, so a missing id is always replaced by the assigned
                // value.
                if (Entity.ExternalId == null || value != Entity.ExternalId.Value)
                {
                    Entity.ExternalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }

        /// <summary>
        /// Works like ExternalId. Save also overwrites this value with the modification id it is
        /// given.
        /// </summary>
        public Guid ModificationId
        {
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

        public string Name
        {
            get { return Entity.Name; }
            set
            {
                // Validation runs before the permission check, so an invalid name throws
                // ArgumentOutOfRangeException even for a user without permission. The empty array
                // is passed as the validator's second argument.
                var oldValue = Name;
                if (oldValue != value)
                {
                    ToleranceProfileValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("Name", x => x.ValidateToleranceProfileName(value, new string[0]));
                    CheckConfigurationPermission();
                    Entity.Name = value;
                    RegisterChange("Name", oldValue, value);
                }
            }
        }

        /// <summary>
        /// IsDefault is audited through RegisterChange but is one of the names that RegisterChange
        /// leaves out of the read-only change list.
        /// </summary>
        public virtual bool IsDefault
        {
            get { return Entity.IsDefault; }
            set
            {
                var oldValue = IsDefault;
                if (value != oldValue)
                {
                    CheckConfigurationPermission();
                    Entity.IsDefault = value;
                    RegisterChange("IsDefault", oldValue, value);
                }
            }
        }

        /// <summary>
        /// A one-way switch: false can become true, but once the value is true, assigning false
        /// throws InvalidOperationException. Assigning the current value does nothing. The change
        /// is only notified, not audited.
        /// </summary>
        public bool IsExternalModified
        {
            get { return Entity.IsExternalModified; }
            set
            {
                var oldValue = IsExternalModified;
                if (value != oldValue)
                {
                    if (oldValue)
                    {
                        throw new InvalidOperationException("Value cannot be changed once activated.");
                    }

                    CheckConfigurationPermission();
                    // Writing the literal true is the same as writing value here, because the only
                    // path that reaches this line goes from false to true.
                    Entity.IsExternalModified = true;
                    OnPropertyChanged("IsExternalModified");
                }
            }
        }

        public bool HasChangedReadOnlyProperties
        {
            get { return _changedReadonlyProperties.Any(); }
        }
        
        private bool _hasBreakingChanges;
        public bool HasBreakingChanges
        {
            get { return _hasBreakingChanges; }
        }

        /// <summary>
        /// Replaces only the units that the load cell offers as display units and keeps every other
        /// allowed unit. For example, with allowed {A, B, C}, load cell units {A, B, D} and an
        /// argument of {D}, C is kept and the result is {C, D}. The argument is validated against
        /// the load cell units first, and the change then goes through the AllowedUnits setter,
        /// which checks permission and registers the change.
        /// </summary>
        public void SetLoadcellAllowedUnits(IEnumerable<WeightUnit> loadcellAllowedUnits)
        {
            var loadcellUnits = ServiceLocator.Default.GetInstance<ILoadcellSettings>().AvailableDisplayUnits;

            BaseValidator<ToleranceProfileValidator>.CultureScope.IfInvalidThrow<ArgumentOutOfRangeException>(
                "loadcellAllowedUnits",
                x => x.ValidateAllowedUnits(loadcellUnits, loadcellAllowedUnits));

            var loadcellExemptUnits = AllowedUnits.Except(loadcellUnits);
            AllowedUnits = loadcellExemptUnits.Union(loadcellAllowedUnits).ToArray();
        }

        /// <summary>
        /// The getter hands out the internal list itself, not a copy.
        /// </summary>
        public IEnumerable<WeightUnit> AllowedUnits
        {
            get { return _allowedUnits; }
            set
            {
                // Equality is tested on the bit masks. A new set that differs only in units with
                // values of 32 or more yields the same mask, so it changes nothing here.
                var flags = ConvertWeightUnitsToFlags(value);
                if (Entity.AllowedUnits != flags)
                {
                    CheckConfigurationPermission();
                    Entity.AllowedUnits = flags;

                    // Add only missing units.
                    foreach (var addedUnit in value.Where(unit => !_allowedUnits.Contains(unit)))
                    {
                        _allowedUnits.Add(addedUnit);
                        RegisterChange(addedUnit.ToString(), AuditTrailUnitNotAllowed, AuditTrailUnitAllowed);
                    }

                    // Remove only excessive units.
                    for (var i = _allowedUnits.Count - 1; i >= 0; i--)
                    {
                        var excessiveUnit = _allowedUnits[i];
                        if (!value.Contains(excessiveUnit))
                        {
                            _allowedUnits.RemoveAt(i);
                            RegisterChange(excessiveUnit.ToString(), AuditTrailUnitAllowed, AuditTrailUnitNotAllowed);
                        }
                    }

                    OnPropertyChanged("AllowedUnits");
                }
            }
        }

        /// <summary>
        /// Only Custom1 is checked. Other units do not make this true.
        /// </summary>
        public bool IsCustomUnitAllowed
        {
            get { return _allowedUnits.Contains(WeightUnit.Custom1); }
        }

        /// <summary>
        /// The min-weigh settings live in this object's own MW_ columns through explicit interface
        /// members, so callers reach them through this view of the same instance.
        /// </summary>
        public IMinWeighConfiguration MinWeigh
        {
            get { return this; }
        }

        public ICalibrationInformation Calibration
        {
            get { return _calibration; }
            set
            {
                var oldValue = Calibration;
                // Reference equality is used, so assigning an equal but different calibration
                // object still counts as a change. The audit entry records certificate ids, with
                // an empty string for a null side.
                if (!ReferenceEquals(_calibration, value))
                {
                    CheckConfigurationPermission();
                    Entity.CalibrationId = value != null ? value.CalibrationId : (long?)null;
                    _calibration = value;
                    RegisterChange("Calibration", oldValue == null ? string.Empty : oldValue.CertificateId, value == null ? string.Empty : value.CertificateId);
                    // Attaching or detaching a calibration switches the source of every effective
                    // weighing setting, so WeighingSettings is announced as changed.
                    OnPropertyChanged("WeighingSettings");
                }
            }
        }

        public IWeighingSettings WeighingSettings
        {
            // Returns the calibration when one is attached, otherwise the profile itself. The
            // IWeighingSettings members below pick the same source, so both paths return the same
            // values.
            get { return Calibration ?? (IWeighingSettings)this; }
        }

        /// <summary>
        /// Read straight from the entity. It can hold an id even while Calibration is null, when
        /// the constructor found no matching calibration.
        /// </summary>
        public long? CalibrationId
        {
            get { return Entity.CalibrationId; }
        }

        /// <summary>
        /// These explicit members give the effective settings. The calibration's value is used when
        /// one is attached, and the profile's own Profile* value otherwise.
        /// </summary>
        EnvironmentMode IWeighingSettings.EnvironmentMode
        {
            get { return Calibration == null ? ProfileEnvironmentMode : Calibration.EnvironmentMode; }
        }

        WeighingMode IWeighingSettings.WeighingMode
        {
            get { return Calibration == null ? ProfileWeighingMode : Calibration.WeighingMode; }
        }

        ValueReleaseMode IWeighingSettings.ValueReleaseMode
        {
            get { return Calibration == null ? ProfileValueReleaseMode : Calibration.ValueReleaseMode; }
        }

        Readability IWeighingSettings.Readability
        {
            get { return Calibration == null ? ProfileReadability : Calibration.Readability; }
        }

        bool IWeighingSettings.AutomaticZeroDriftCompensation
        {
            get
            {
                return Calibration == null
                       ? ProfileAutomaticZeroDriftCompensation
                       : Calibration.AutomaticZeroDriftCompensation;
            }
        }

        /// <summary>
        /// The entity stores the mode as int. The cast goes through ushort, so only the low 16 bits
        /// reach the enum.
        /// </summary>
        public EnvironmentMode ProfileEnvironmentMode
        {
            get { return (EnvironmentMode)(ushort)Entity.EnvironmentMode; }
            set
            {
                var oldValue = ProfileEnvironmentMode;
                if (value != oldValue)
                {
                    // Validated against the current load cell settings before the entity is
                    // written. The notification uses the IWeighingSettings name EnvironmentMode,
                    // not the Profile* name, so bindings on the effective settings refresh.
                    WeighingSettingsValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "ProfileEnvironmentMode",
                        x =>
                        x.ValidateAllowedEnvironmentMode(
                            ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                            value));

                    Entity.EnvironmentMode = (int)value;
                    RegisterChange("ProfileEnvironmentMode", oldValue, value);
                    OnPropertyChanged("EnvironmentMode");
                }
            }
        }

        /// <summary>
        /// Follows the same read, validate, write, audit and notify steps as
        /// ProfileEnvironmentMode, with the old value read directly from the entity.
        /// </summary>
        public WeighingMode ProfileWeighingMode
        {
            get { return (WeighingMode)(ushort)Entity.WeighingMode; }
            set
            {
                var oldValue = (WeighingMode)(ushort)Entity.WeighingMode;
                if (value != oldValue)
                {
                    WeighingSettingsValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "ProfileWeighingMode",
                        x =>
                        x.ValidateAllowedWeighingMode(
                            ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                            value));

                    Entity.WeighingMode = (int)value;
                    RegisterChange("ProfileWeighingMode", oldValue, value);
                    OnPropertyChanged("WeighingMode");
                }
            }
        }

        /// <summary>
        /// Validated against the load cell settings. Its RegisterChange name is in
        /// BreakingChangeProperties, so a change sets HasBreakingChanges.
        /// </summary>
        public ValueReleaseMode ProfileValueReleaseMode
        {
            get { return (ValueReleaseMode)(ushort)Entity.ValueReleaseMode; }
            set
            {
                var oldValue = ProfileValueReleaseMode;
                if (value != oldValue)
                {
                    WeighingSettingsValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "ProfileValueReleaseMode",
                        x =>
                        x.ValidateAllowedValueReleaseMode(
                            ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                            value));

                    Entity.ValueReleaseMode = (int)value;
                    RegisterChange("ProfileValueReleaseMode", oldValue, value);
                    OnPropertyChanged("ValueReleaseMode");
                }
            }
        }

        /// <summary>
        /// The permission check runs before validation, so a user without permission gets
        /// InvalidOperationException even for a value that would be invalid.
        /// </summary>
        public Readability ProfileReadability
        {
            get { return (Readability)(ushort)Entity.Readability; }
            set
            {
                var oldValue = ProfileReadability;
                if (value != oldValue)
                {
                    CheckConfigurationPermission();

                    WeighingSettingsValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "ProfileReadability",
                        x =>
                        x.ValidateAllowedReadability(
                            ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                            value));

                    Entity.Readability = (int)value;
                    RegisterChange("ProfileReadability", oldValue, value);
                    OnPropertyChanged("Readability");
                }
            }
        }

        /// <summary>
        /// Besides the permission check, the change needs the load cell settings to report the zero
        /// drift as switchable. Otherwise it throws InvalidOperationException and the entity is
        /// left unchanged.
        /// </summary>
        public bool ProfileAutomaticZeroDriftCompensation
        {
            get { return Entity.ZeroDriftCompensation; }
            set
            {
                var oldValue = ProfileAutomaticZeroDriftCompensation;
                if (value != oldValue)
                {
                    CheckConfigurationPermission();

                    if (!ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsAutomaticZeroDriftSwitchable)
                    {
                        throw new InvalidOperationException("The current system state does not allow to change the automatic zero drift!");
                    }

                    Entity.ZeroDriftCompensation = value;
                    RegisterChange("ProfileAutomaticZeroDriftCompensation", oldValue, value);
                    OnPropertyChanged("AutomaticZeroDriftCompensation");
                }
            }
        }

        /// <summary>
        /// A null column reads as IndicatorColor.None.
        /// </summary>
        public IndicatorColor IndicatorColor
        {
            get { return Entity.IndicatorColor == null ? IndicatorColor.None : (IndicatorColor)Entity.IndicatorColor.Value; }
            set
            {
                var oldValue = IndicatorColor;
                if (value != oldValue)
                {
                    CheckConfigurationPermission();
                    Entity.IndicatorColor = (int)value;

                    // Setting the color back to the enum's default also clears the text through
                    // the IndicatorText setter. That change is checked and registered on its own,
                    // before the color change is registered.
                    if (value == default(IndicatorColor))
                    {
                        IndicatorText = null;
                    }

                    RegisterChange("IndicatorColor", oldValue, value);
                }
            }
        }

        /// <summary>
        /// null is accepted. Anything longer than 3 characters throws, so "ABC" is stored but
        /// "ABCD" is refused.
        /// </summary>
        public string IndicatorText
        {
            get { return Entity.IndicatorText; }
            set
            {
                var oldValue = IndicatorText;
                if (value != oldValue)
                {
                    CheckConfigurationPermission();

                    if (value != null && value.Length > 3)
                    {
                        throw new ArgumentOutOfRangeException("value", "Max-length of indicator text: 3!");
                    }

                    Entity.IndicatorText = value;
                    RegisterChange("IndicatorText", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Only the first smallest net weight decides whether a min-weigh setup exists. The tare
        /// weights and the other limit pairs play no part.
        /// </summary>
        bool IMinWeighConfiguration.IsDefined
        {
            get { return Entity.MW_SmallestNetWeight1.HasValue; }
        }

        MinWeighType IMinWeighConfiguration.MinWeighType
        {
            get { return (MinWeighType)Entity.MW_Type; }
            set
            {
                var oldValue = MinWeigh.MinWeighType;
                if (value != oldValue)
                {
                    Entity.MW_Type = (int)value;
                    RegisterChange("MinWeighType", oldValue, value);
                }
            }
        }

        /// <summary>
        /// The certificate id is validated before it is written and registered under the name
        /// CertificateId.
        /// </summary>
        string IMinWeighConfiguration.CertificateId
        {
            get { return Entity.MW_CertificateId; }
            set
            {
                var oldValue = MinWeigh.CertificateId;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "CertificateId",
                        x =>
                        x.ValidateCertificateId(value));

                    Entity.MW_CertificateId = value;
                    RegisterChange("CertificateId", oldValue, value);
                }
            }
        }

        /// <summary>
        /// The value and its precision are stored in two columns and always written or cleared
        /// together. A null column reads back as a null ValueWithPrecision.
        /// </summary>
        ValueWithPrecision IMinWeighConfiguration.WeighingTolerance
        {
            get
            {
                return Entity.MW_WeighingTolerance == null
                     ? null
                     : ValueWithPrecision.Create(Entity.MW_WeighingTolerance, Entity.MW_WeighingTolerancePrecision);
            }
            set
            {
                var oldValue = MinWeigh.WeighingTolerance;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "WeighingTolerance",
                        x =>
                        x.ValidateWeighingTolerance(value));

                    if (value != null)
                    {
                        Entity.MW_WeighingTolerance = value.Value;
                        Entity.MW_WeighingTolerancePrecision = value.Precision;
                    }
                    else
                    {
                        Entity.MW_WeighingTolerance = null;
                        Entity.MW_WeighingTolerancePrecision = null;
                    }

                    RegisterChange("WeighingTolerance", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Stored as a value and precision pair, like WeighingTolerance, and validated before
        /// writing.
        /// </summary>
        ValueWithPrecision IMinWeighConfiguration.SafetyFactor
        {
            get
            {
                return Entity.MW_SafetyFactor == null
                     ? null
                     : ValueWithPrecision.Create(Entity.MW_SafetyFactor, Entity.MW_SafetyFactorPrecision);
            }
            set
            {
                var oldValue = MinWeigh.SafetyFactor;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "SafetyFactor",
                        x =>
                        x.ValidateSafetyFactor(value));

                    if (value != null)
                    {
                        Entity.MW_SafetyFactor = value.Value;
                        Entity.MW_SafetyFactorPrecision = value.Precision;
                    }
                    else
                    {
                        Entity.MW_SafetyFactor = null;
                        Entity.MW_SafetyFactorPrecision = null;
                    }

                    RegisterChange("SafetyFactor", oldValue, value);
                }
            }
        }

        /// <summary>
        /// A plain nullable decimal with no precision column, validated before it is stored.
        /// </summary>
        decimal? IMinWeighConfiguration.ExpansionFactor
        {
            get { return Entity.MW_ExpansionFactor; }
            set
            {
                var oldValue = MinWeigh.ExpansionFactor;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>(
                        "ExpansionFactor",
                        x =>
                        x.ValidateExpansionFactor(value));

                    Entity.MW_ExpansionFactor = value;
                    RegisterChange("ExpansionFactor", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Counts complete limit pairs in order and stops at the first incomplete one. If pairs 1
        /// and 3 are complete but pair 2 is not, the result is 1.
        /// </summary>
        public int MinWeighLimitsCount
        {
            get
            {
                if (!MinWeighLimits.IsMinWeighComplete(MinWeigh.TareWeight1, MinWeigh.SmallestNetWeight1)) { return 0; }
                if (!MinWeighLimits.IsMinWeighComplete(MinWeigh.TareWeight2, MinWeigh.SmallestNetWeight2)) { return 1; }
                if (!MinWeighLimits.IsMinWeighComplete(MinWeigh.TareWeight3, MinWeigh.SmallestNetWeight3)) { return 2; }
                return 3;
            }
        }

        /// <summary>
        /// Each weight uses three columns: value, precision and unit. GetWeight rebuilds the weight
        /// from them, and the setter writes all three or clears all three.
        /// </summary>
        Weight IMinWeighLimits.TareWeight1
        {
            get { return GetWeight(Entity.MW_TareWeight1, Entity.MW_TareWeightPrecision1, Entity.MW_TareWeightUnit1); }
            set
            {
                var oldValue = MinWeigh.TareWeight1;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("TareWeight1", x => x.ValidateTareWeight(value));

                    if (value != null)
                    {
                        Entity.MW_TareWeight1 = value.Value;
                        Entity.MW_TareWeightPrecision1 = value.Precision;
                        Entity.MW_TareWeightUnit1 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_TareWeight1 = null;
                        Entity.MW_TareWeightPrecision1 = null;
                        Entity.MW_TareWeightUnit1 = null;
                    }

                    RegisterChange("TareWeight1", oldValue, value);
                }
            }
        }

        /// <summary>
        /// This is the column that IMinWeighConfiguration.IsDefined checks, so clearing it makes
        /// the whole min-weigh setup read as undefined.
        /// </summary>
        Weight IMinWeighLimits.SmallestNetWeight1
        {
            get { return GetWeight(Entity.MW_SmallestNetWeight1, Entity.MW_SmallestNetWeightPrecision1, Entity.MW_SmallestNetWeightUnit1); }
            set
            {
                var oldValue = MinWeigh.SmallestNetWeight1;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("SmallestNetWeight1", x => x.ValidateSmallestNetWeight(value));

                    if (value != null)
                    {
                        Entity.MW_SmallestNetWeight1 = value.Value;
                        Entity.MW_SmallestNetWeightPrecision1 = value.Precision;
                        Entity.MW_SmallestNetWeightUnit1 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_SmallestNetWeight1 = null;
                        Entity.MW_SmallestNetWeightPrecision1 = null;
                        Entity.MW_SmallestNetWeightUnit1 = null;
                    }

                    RegisterChange("SmallestNetWeight1", oldValue, value);
                }
            }
        }

        /// <summary>
        /// The second limit pair uses the same three-column layout and the same validation as the
        /// first.
        /// </summary>
        Weight IMinWeighLimits.TareWeight2
        {
            get { return GetWeight(Entity.MW_TareWeight2, Entity.MW_TareWeightPrecision2, Entity.MW_TareWeightUnit2); }
            set
            {
                var oldValue = MinWeigh.TareWeight2;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("TareWeight2", x => x.ValidateTareWeight(value));

                    if (value != null)
                    {
                        Entity.MW_TareWeight2 = value.Value;
                        Entity.MW_TareWeightPrecision2 = value.Precision;
                        Entity.MW_TareWeightUnit2 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_TareWeight2 = null;
                        Entity.MW_TareWeightPrecision2 = null;
                        Entity.MW_TareWeightUnit2 = null;
                    }

                    RegisterChange("TareWeight2", oldValue, value);
                }
            }
        }

        Weight IMinWeighLimits.SmallestNetWeight2
        {
            get { return GetWeight(Entity.MW_SmallestNetWeight2, Entity.MW_SmallestNetWeightPrecision2, Entity.MW_SmallestNetWeightUnit2); }
            set
            {
                var oldValue = MinWeigh.SmallestNetWeight2;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("SmallestNetWeight2", x => x.ValidateSmallestNetWeight(value));

                    if (value != null)
                    {
                        Entity.MW_SmallestNetWeight2 = value.Value;
                        Entity.MW_SmallestNetWeightPrecision2 = value.Precision;
                        Entity.MW_SmallestNetWeightUnit2 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_SmallestNetWeight2 = null;
                        Entity.MW_SmallestNetWeightPrecision2 = null;
                        Entity.MW_SmallestNetWeightUnit2 = null;
                    }

                    RegisterChange("SmallestNetWeight2", oldValue, value);
                }
            }
        }

        /// <summary>
        /// The third and last pair. MinWeighLimitsCount counts it only when pairs 1 and 2 are
        /// complete too.
        /// </summary>
        Weight IMinWeighLimits.TareWeight3
        {
            get { return GetWeight(Entity.MW_TareWeight3, Entity.MW_TareWeightPrecision3, Entity.MW_TareWeightUnit3); }
            set
            {
                var oldValue = MinWeigh.TareWeight3;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("TareWeight3", x => x.ValidateTareWeight(value));

                    if (value != null)
                    {
                        Entity.MW_TareWeight3 = value.Value;
                        Entity.MW_TareWeightPrecision3 = value.Precision;
                        Entity.MW_TareWeightUnit3 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_TareWeight3 = null;
                        Entity.MW_TareWeightPrecision3 = null;
                        Entity.MW_TareWeightUnit3 = null;
                    }

                    RegisterChange("TareWeight3", oldValue, value);
                }
            }
        }

        Weight IMinWeighLimits.SmallestNetWeight3
        {
            get { return GetWeight(Entity.MW_SmallestNetWeight3, Entity.MW_SmallestNetWeightPrecision3, Entity.MW_SmallestNetWeightUnit3); }
            set
            {
                var oldValue = MinWeigh.SmallestNetWeight3;
                if (value != oldValue)
                {
                    MinWeighConfigurationValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("SmallestNetWeight3", x => x.ValidateSmallestNetWeight(value));

                    if (value != null)
                    {
                        Entity.MW_SmallestNetWeight3 = value.Value;
                        Entity.MW_SmallestNetWeightPrecision3 = value.Precision;
                        Entity.MW_SmallestNetWeightUnit3 = (int)value.Unit;
                    }
                    else
                    {
                        Entity.MW_SmallestNetWeight3 = null;
                        Entity.MW_SmallestNetWeightPrecision3 = null;
                        Entity.MW_SmallestNetWeightUnit3 = null;
                    }

                    RegisterChange("SmallestNetWeight3", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Returns null when the value or the unit column is empty, so a half-written row reads as
        /// no weight. The precision may be null and is passed through as it is.
        /// </summary>
        private static Weight GetWeight(decimal? entityWeightValue, int? entityWeightPrecision, int? entityWeightUnit)
        {
            if (entityWeightValue == null || entityWeightUnit == null) { return null; }

            return Weight.Create(entityWeightValue, entityWeightPrecision, (WeightUnit)(ushort)entityWeightUnit.Value);
        }

        /// <summary>
        /// If the localization lookup returns the name unchanged, no text exists for it, so the
        /// name is wrapped into the profile's parameter key. A name that does translate is returned
        /// raw, to be translated later.
        /// </summary>
        protected override string TranslatePropertyName(string propertyName)
        {
            return LocalizationHelper.Translate(propertyName) == propertyName
                       ? string.Format(
                           CultureInfo.InvariantCulture,
                           AuditTrailParameterFormat,
                           propertyName)
                       : propertyName;
        }

        /// <summary>
        /// Maps the three supported audit actions to their localization keys. Any other ActionType
        /// throws NotSupportedException.
        /// </summary>
        protected override string TranslateAction(ActionType action)
        {
            switch (action)
            {
                case ActionType.Added:
                    return AuditTrailAdded;
                case ActionType.Deleted:
                    return AuditTrailDeleted;
                case ActionType.Updated:
                    return AuditTrailUpdated;
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "ActionType '{0}' is not supported.", action));
            }
        }

        /// <summary>
        /// The audit trail is written under the profile's object key, with the current Name as the
        /// instance label.
        /// </summary>
        public override void WriteAuditTrail()
        {
            WriteAuditTrail(AuditTrailObjectName, Name);
        }

        /// <summary>
        /// When there is no GUI user, the check passes. Only a logged-in user who lacks
        /// ConfigureRoutineTests is refused.
        /// </summary>
        private static void CheckConfigurationPermission()
        {
            var user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
            if (user != null && !user.IsOperationAllowed(Operation.ConfigureRoutineTests))
            {
                throw new InvalidOperationException("User has no permission to configure tolerance profiles!");
            }
        }

        /// <summary>
        /// A profile that was never stored is only marked deleted and nothing is written. A stored
        /// one is saved at once with the deleted mark, and that save checks permission a second
        /// time.
        /// </summary>
        public void Delete()
        {
            CheckConfigurationPermission();
            IsDeleted = true;
            if (!IsNew) { Save(true); }
        }

        public virtual void Save()
        {
            Save(true);
        }

        /// <summary>
        /// A fresh ModificationId is issued only for a stored profile that has changed. A new or
        /// unchanged profile keeps its current id.
        /// </summary>
        private void Save(bool updateOnly)
        {
            Save(updateOnly, IsNew || !HasChanged ? ModificationId : Guid.NewGuid());
        }

        /// <summary>
        /// The order matters: permission first, then the checks that the profile is stored and has
        /// an ExternalId, and only then is ModificationId overwritten. A failing check therefore
        /// leaves the entity as it was.
        /// </summary>
        public virtual void Save(bool updateOnly, Guid modificationId)
        {
            CheckConfigurationPermission();

            if (updateOnly && IsNew)
            {
                throw new InvalidOperationException("This tolerance profile has not been added to the ToleranceProfileService yet!!");
            }
            if (Entity.ExternalId == null)
            {
                throw new InvalidOperationException("The ExternalId is not set.");
            }

            ModificationId = modificationId;

            var access = ServiceLocator.Default.GetInstance<IQualityManagementDal>();
            // The calibration id is copied from Calibration before SaveAll, so the stored row
            // matches the attached calibration object.
            using (var transactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                Entity.CalibrationId = Calibration != null ? Calibration.CalibrationId : (long?)null;
                SaveAll(new[] { this }, access.ToleranceProfileRepository);
                transactionScope.Complete();

                // The change flags are cleared only after Complete. If SaveAll throws, they stay
                // set for another attempt or for Reset.
                _changedReadonlyProperties.Clear();
                _hasBreakingChanges = false;
            }
        }

        // The mask has a bit for each unit below 32; the values from 32 on (names appended to
        // WeightUnit for other callers) have none and would stand for the bit of another unit.
        public static int ConvertWeightUnitsToFlags(IEnumerable<WeightUnit> units)
        {
            // A null set gives 0. For units with values 2 and 5, the mask is 4 | 32 = 36.
            return units == null
                       ? 0
                       : units.Where(unit => (int)unit < 32).Aggregate(0, (current, unit) => current | (1 << ((int)unit)));
        }

        /// <summary>
        /// Returns the enum values whose bit is set, in the order EnumHelper.GetValues yields them.
        /// A mask of 0 gives an empty array.
        /// </summary>
        public static WeightUnit[] ConvertWeightUnitsFromFlags(int flags)
        {
            return EnumHelper.GetValues<WeightUnit>().Where(unit => (int)unit < 32 && ((flags & (1 << (int)unit)) != 0)).ToArray();
        }

        /// <summary>
        /// The validator checks the profile's GWP compatibility before the flag is written, so an
        /// incompatible profile cannot change it. Because the old value of a bool is always the
        /// opposite of the new one, !value is passed as the old value.
        /// </summary>
        public bool IsGwpRelevant
        {
            get { return Entity.IsGWPTest; }
            set
            {
                if (value != Entity.IsGWPTest)
                {
                    CheckConfigurationPermission();
                    ToleranceProfileValidator.English.IfInvalidThrow<ArgumentOutOfRangeException>("IsGwpRelevant", x => x.ValidateIsGwpCompatible(this));
                    Entity.IsGWPTest = value;
                    RegisterChange("IsGwpRelevant", !value, value);
                }
            }
        }

        /// <summary>
        /// Locked only when the system-wide GWP approved mode is on and this profile is GWP
        /// relevant.
        /// </summary>
        public bool IsGwpLocked
        {
            get { return SystemSettings.QualityManagement.GwpApprovedModeEnabled && IsGwpRelevant; }
        }

        public bool IsGwpCompatible
        {
            get { return ToleranceProfileValidator.IsGwpCompatible(this); }
        }

        /// <summary>
        /// When min-weigh is defined, a clone of the entity gets its three smallest net weights
        /// cleared, so IsDefined is false on the clone. The tare weights and the original profile
        /// stay untouched. The clone registers those changes on its own. When nothing is defined,
        /// the same instance is returned, not a copy.
        /// </summary>
        public IToleranceProfile ExcludeMinWeighSettings()
        {
            if (MinWeigh.IsDefined)
            {
                // The current calibration is passed as the only pool entry, so a stored clone
                // finds the same calibration as the original.
                var clone = new ToleranceProfile((ToleranceProfileEntity)Entity.Clone(), new[] { Calibration });
                clone.MinWeigh.SmallestNetWeight1 = null;
                clone.MinWeigh.SmallestNetWeight2 = null;
                clone.MinWeigh.SmallestNetWeight3 = null;

                return clone;
            }
            return this;
        }
    }
}
