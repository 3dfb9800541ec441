using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// The configuration of one kind of adjustment. Its values live in the adjustment settings: a
    /// configuration is filled from them with <see cref="ApplySettings"/> and written back with
    /// <see cref="StoreSettings"/> when it is saved. Changes are checked against the configuration
    /// permission and recorded for the audit trail. Configurations with a protocol keep their
    /// protocol sections as a list of part numbers and a title.
    /// </summary>
    public abstract class BaseAdjustmentConfiguration : INotifyPropertyChanged
    {
        private const string AuditTrailParameterFormat = "{{AdjustmentAuditTrailParameter{0}}}";

        private readonly Dictionary<string, AuditTrailParameter> _parameterChanges = new Dictionary<string, AuditTrailParameter>();
        private bool _isAuditTrailSuppressed;
        private List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> _protocolSectionConfigurations;
        private Guid _externalId;
        private Guid _modificationId;
        private DateTime? _lastExecuted;
        private DateTime? _lastExecutedSuccessfully;
        private AdjustmentOutcome? _lastResult;
        private bool _blockOnError;
        private bool _shouldPrintToStrip;
        private bool _shouldPrintToOffice;
        private bool _shouldPrintToPdf;
        private bool _shouldExport;
        private string _protocolTitle;
        private string _protocolConfiguration;

        /// <summary>
        /// A configuration that is not kept in the adjustment settings (the service adjustment).
        /// </summary>
        protected BaseAdjustmentConfiguration()
        {
            CreatedAt = DateTime.Now;
            IsNew = true;
        }

        /// <summary>
        /// A configuration kept in <paramref name="adjustmentSettings"/>. It counts as new until it
        /// is saved, unless the settings already hold a configuration of the same type.
        /// </summary>
        protected BaseAdjustmentConfiguration(IAdjustmentSettings adjustmentSettings)
            : this()
        {
            AdjustmentSettings = adjustmentSettings.ThrowIfNull("adjustmentSettings");
            IsNew = adjustmentSettings.AdjustmentType != AdjustmentType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract bool IsAllowed { get; }

        public abstract AdjustmentMethod Method { get; }

        public abstract AdjustmentType AdjustmentType { get; }

        public abstract BaseAdjustment CreateAdjustment();

        /// <summary>
        /// Whether the configuration meets the GWP requirements; only configurations that can meet
        /// them say so.
        /// </summary>
        public virtual bool IsGwpCompatible
        {
            get { return false; }
        }

        public virtual IWeighingSettings WeighingSettings
        {
            get { return ServiceLocator.Default.GetInstance<IWeighingSettings>(); }
        }

        public IAdjustmentSettings AdjustmentSettings { get; private set; }

        public DateTime CreatedAt { get; private set; }

        public bool IsNew { get; private set; }

        public bool HasChanged { get; private set; }

        public Guid ExternalId
        {
            get { return _externalId; }
            set
            {
                if (value != _externalId)
                {
                    _externalId = value;
                    OnPropertyChanged("ExternalId");
                }
            }
        }

        public Guid ModificationId
        {
            get { return _modificationId; }
            set
            {
                if (value != _modificationId)
                {
                    _modificationId = value;
                    OnPropertyChanged("ModificationId");
                }
            }
        }

        public DateTime? LastExecuted
        {
            get { return _lastExecuted; }
            set
            {
                if (value != _lastExecuted)
                {
                    _lastExecuted = value;
                    OnPropertyChanged("LastExecuted");
                }
            }
        }

        public virtual DateTime? LastExecutedSuccessfully
        {
            get { return _lastExecutedSuccessfully; }
            set
            {
                if (value != _lastExecutedSuccessfully)
                {
                    _lastExecutedSuccessfully = value;
                    OnPropertyChanged("LastExecutedSuccessfully");
                }
            }
        }

        public AdjustmentOutcome? LastResult
        {
            get { return _lastResult; }
            set
            {
                if (value != _lastResult)
                {
                    _lastResult = value;
                    OnPropertyChanged("LastResult");
                }
            }
        }

        public bool BlockOnError
        {
            get { return _blockOnError; }
            set
            {
                var old = _blockOnError;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    _blockOnError = value;
                    RegisterChange("BlockOnError", old, value);
                }
            }
        }

        public bool ShouldPrintToStrip
        {
            get { return _shouldPrintToStrip; }
            set
            {
                var old = _shouldPrintToStrip;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    _shouldPrintToStrip = value;
                    RegisterChange("ShouldPrintToStrip", old, value);
                }
            }
        }

        public bool ShouldPrintToOffice
        {
            get { return _shouldPrintToOffice; }
            set
            {
                var old = _shouldPrintToOffice;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    _shouldPrintToOffice = value;
                    RegisterChange("ShouldPrintToOffice", old, value);
                }
            }
        }

        public bool ShouldPrintToPdf
        {
            get { return _shouldPrintToPdf; }
            set
            {
                var old = _shouldPrintToPdf;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    _shouldPrintToPdf = value;
                    RegisterChange("ShouldPrintToPdf", old, value);
                }
            }
        }

        public bool ShouldExport
        {
            get { return _shouldExport; }
            set
            {
                var old = _shouldExport;
                if (value != old)
                {
                    CheckConfigurationPermission();
                    _shouldExport = value;
                    RegisterChange("ShouldExport", old, value);
                }
            }
        }

        public string ProtocolTitle
        {
            get { return _protocolTitle; }
        }

        public string ProtocolConfiguration
        {
            get { return _protocolConfiguration; }
        }

        /// <summary>
        /// Writes the configuration to its settings, as an update of the stored configuration or,
        /// for a new one, as the configuration of its type.
        /// </summary>
        public virtual void Save()
        {
            Save(!IsNew, AdjustmentSettings);
        }

        /// <summary>
        /// Saves as <see cref="Save()"/>; the audit trail entry is written only with
        /// <paramref name="triggerAuditTrail"/>, and a given <paramref name="keepModificationId"/>
        /// is stored as the configuration's modification id.
        /// </summary>
        public void Save(bool triggerAuditTrail, Guid? keepModificationId = null)
        {
            if (keepModificationId.HasValue)
            {
                ModificationId = keepModificationId.Value;
            }

            _isAuditTrailSuppressed = !triggerAuditTrail;
            try
            {
                Save();
            }
            finally
            {
                _isAuditTrailSuppressed = false;
            }
        }

        protected virtual void Save(bool updateOnly, IAdjustmentSettings adjustmentSettings)
        {
            adjustmentSettings.ThrowIfNull("adjustmentSettings");
            if (!updateOnly)
            {
                adjustmentSettings.AdjustmentType = AdjustmentType;
            }

            StoreSettings(adjustmentSettings);
            if (!_isAuditTrailSuppressed)
            {
                WriteAuditTrail();
            }
            IsNew = false;
            ResetChanged();
        }

        /// <summary>
        /// Removes the configuration from the settings; the settings then hold no adjustment.
        /// </summary>
        internal virtual void Delete()
        {
            if (AdjustmentSettings != null && AdjustmentSettings.AdjustmentType == AdjustmentType)
            {
                AdjustmentSettings.AdjustmentType = AdjustmentType.None;
            }

            IsNew = true;
            ResetChanged();
        }

        /// <summary>
        /// Tells the load cell whether it runs the automatic (FACT) adjustments itself: only an
        /// internal adjustment configuration lets it.
        /// </summary>
        internal virtual void UpdateLoadcell()
        {
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            loadcellSettings.IsFactEnabled = AdjustmentType == AdjustmentType.Internal;
        }

        public virtual void WriteAuditTrail()
        {
            if (!IsAuditTrailEnabled)
            {
                return;
            }

            var parameters = _parameterChanges.Values.Where(p => !string.Equals(p.OldValue, p.NewValue, StringComparison.Ordinal)).ToList();
            if (!IsNew && !parameters.Any())
            {
                return;
            }

            var actionType = IsNew ? ActionType.Added : ActionType.Updated;
            var action = IsNew ? "{AdjustmentAuditTrailActionAdded}" : "{AdjustmentAuditTrailActionUpdated}";
            var objectName = StringHelper.Format("{{AdjustmentAuditTrailType{0}}}", AdjustmentType);
            var entry = new AuditTrailEntry(action, actionType, objectName, string.Empty,
                actionType == ActionType.Updated ? parameters : new List<AuditTrailParameter>());
            ServiceLocator.Default.GetInstance<IAuditTrailService>().AddEntry(entry);
        }

        public virtual void ResetChanged()
        {
            HasChanged = false;
            _parameterChanges.Clear();
        }

        /// <summary>
        /// Takes over the values kept in the adjustment settings of this configuration.
        /// </summary>
        internal void LoadSettings()
        {
            ApplySettings(AdjustmentSettings);
        }

        /// <summary>
        /// Takes over the values kept in <paramref name="settings"/>.
        /// </summary>
        protected virtual void ApplySettings(IAdjustmentSettings settings)
        {
            settings.ThrowIfNull("settings");
            _externalId = settings.ExternalId;
            _modificationId = settings.ModificationId;
            _lastExecuted = settings.LastExecuted;
            _lastExecutedSuccessfully = settings.LastExecutedSuccessfully;
            _lastResult = settings.LastOutcome;
            ResetChanged();
        }

        /// <summary>
        /// Writes the values of this configuration to <paramref name="settings"/>.
        /// </summary>
        protected virtual void StoreSettings(IAdjustmentSettings settings)
        {
            settings.ThrowIfNull("settings");
            settings.ExternalId = ExternalId;
            settings.ModificationId = ModificationId;
            settings.LastExecuted = LastExecuted;
            settings.LastExecutedSuccessfully = LastExecutedSuccessfully;
            settings.LastOutcome = LastResult;
            settings.BlockOnError = BlockOnError;
            settings.ShouldPrintToStrip = ShouldPrintToStrip;
            settings.ShouldPrintToOffice = ShouldPrintToOffice;
            settings.ShouldPrintToPdf = ShouldPrintToPdf;
            settings.ShouldExport = ShouldExport;
        }

        /// <summary>
        /// Adjustments are configured with the permission to configure routine tests.
        /// </summary>
        protected internal void CheckConfigurationPermission()
        {
            if (!ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureRoutineTests))
            {
                throw new InvalidOperationException("User has no permission to configure the adjustment!");
            }
        }

        protected virtual bool IsAuditTrailEnabled
        {
            get { return HistorySettings.Provider != null && HistorySettings.General.AuditTrailEnabled; }
        }

        protected void RegisterChange(string propertyName, object oldValue, object newValue)
        {
            RegisterChange(propertyName, oldValue, newValue, true);
        }

        /// <summary>
        /// Records a changed value for the audit trail; repeated changes keep the first old value.
        /// </summary>
        protected void RegisterChange(string propertyName, object oldValue, object newValue, bool notifyPropertyChanged)
        {
            AuditTrailParameter existing;
            if (_parameterChanges.TryGetValue(propertyName, out existing))
            {
                _parameterChanges[propertyName] = new AuditTrailParameter(existing.Name, existing.OldValue, TranslateValue(newValue));
            }
            else
            {
                _parameterChanges[propertyName] = new AuditTrailParameter(
                    StringHelper.Format(AuditTrailParameterFormat, propertyName), TranslateValue(oldValue), TranslateValue(newValue));
            }

            HasChanged = true;
            if (notifyPropertyChanged)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Records a change of a part of a value (such as one weekday) for the audit trail.
        /// </summary>
        protected void RegisterObjectChange(object changedObject, object oldValue, object newValue)
        {
            var key = TranslateValue(changedObject);
            AuditTrailParameter existing;
            var old = _parameterChanges.TryGetValue(key, out existing) ? existing.OldValue : TranslateValue(oldValue);
            _parameterChanges[key] = new AuditTrailParameter(key, old, TranslateValue(newValue));
            HasChanged = true;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, true);
        }

        protected void OnPropertyChanged(string propertyName, bool setChanged)
        {
            if (setChanged)
            {
                HasChanged = true;
            }

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static string TranslateValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            if (value is bool)
            {
                return (bool)value ? "{GlobalYes}" : "{GlobalNo}";
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        #region Protocol configuration

        /// <summary>
        /// The key of the title the protocol carries while no title of its own is set.
        /// </summary>
        protected virtual string DefaultProtocolTitleKey
        {
            get { return null; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<IProtocolSectionConfiguration<AdjustmentProtocolSection>> ProtocolSectionConfigurations
        {
            get
            {
                return ModifiableProtocolSectionConfigurations
                    .Select(configuration =>
                    {
                        var frozen = configuration.ShallowCopy();
                        frozen.Freeze();
                        return (IProtocolSectionConfiguration<AdjustmentProtocolSection>)frozen;
                    })
                    .ToList();
            }
        }

        /// <summary>
        /// Replaces the section of the same kind with a copy of <paramref name="configuration"/>,
        /// which must be frozen, and writes the result to the protocol properties.
        /// </summary>
        public void ChangeProtocolSectionConfiguration(IProtocolSectionConfiguration<AdjustmentProtocolSection> configuration)
        {
            configuration.ThrowIfNull("configuration");
            if (!configuration.IsFrozen)
            {
                throw new ArgumentException("The protocol section configuration must be frozen!");
            }

            var configurations = ModifiableProtocolSectionConfigurations;
            var index = configurations.FindIndex(section => section.Section.Equals(configuration.Section));
            if (index < 0)
            {
                throw new ArgumentException("This adjustment does not contain following protocol section configuration: " + configuration.Section);
            }

            CheckConfigurationPermission();
            configurations[index] = (IProtocolSectionConfiguration<AdjustmentProtocolSection>)configuration.ShallowCopy();
            SetProtocolSectionConfigurationsOnProperties(configurations, false);
        }

        /// <summary>
        /// Activates the default parts of the section of <paramref name="configuration"/> and, for
        /// a section with a title, returns it to the default title.
        /// </summary>
        public void SetProtocolSectionConfigurationToDefault(IProtocolSectionConfiguration<AdjustmentProtocolSection> configuration)
        {
            var typed = (IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>)configuration.ThrowIfNull("configuration");
            typed.SetActiveParts(GetDefaultActiveProtocolParts(configuration.Section).Intersect(typed.AvailableParts).ToList());
            var withTitle = configuration as IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>;
            if (withTitle != null)
            {
                withTitle.ProtocolTitle = null;
            }
        }

        protected void InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults()
        {
            var configurations = CreateProtocolSectionConfigurations()
                .Cast<IProtocolSectionConfiguration<AdjustmentProtocolSection>>().ToList();
            foreach (var configuration in configurations)
            {
                SetProtocolSectionConfigurationToDefault(configuration);
            }

            SetProtocolSectionConfigurationsOnProperties(configurations, true);
        }

        protected void SetProtocolConfigurationWithoutChecks(string protocolConfiguration)
        {
            _protocolConfiguration = protocolConfiguration;
            _protocolSectionConfigurations = null;
        }

        protected void SetProtocolTitleWithoutChecks(string protocolTitle)
        {
            _protocolTitle = protocolTitle;
            _protocolSectionConfigurations = null;
        }

        /// <summary>
        /// The parts a section shows by default; the common sections show all their common parts.
        /// </summary>
        protected virtual IEnumerable<AdjustmentProtocolPart> GetDefaultActiveProtocolParts(AdjustmentProtocolSection section)
        {
            switch (section)
            {
                case AdjustmentProtocolSection.HeaderFooter:
                    return AvailableHeaderFooterParts;
                case AdjustmentProtocolSection.Balance:
                    return AvailableBalanceParts;
                case AdjustmentProtocolSection.AdjustmentSummary:
                    return AvailableAdjustmentSummaryParts;
                case AdjustmentProtocolSection.AdjustmentDetails:
                    return AvailableAdjustmentDetailsParts;
                case AdjustmentProtocolSection.Results:
                    return new[] { AdjustmentProtocolPart.Correction };
                default:
                    return new AdjustmentProtocolPart[0];
            }
        }

        protected virtual ReadOnlyCollection<AdjustmentProtocolPart> AvailableResultsParts
        {
            get { return new List<AdjustmentProtocolPart> { AdjustmentProtocolPart.Correction }.AsReadOnly(); }
        }

        /// <summary>
        /// The sections every adjustment protocol has, in printing order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        protected virtual List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> CreateProtocolSectionConfigurations()
        {
            return new List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>
            {
                new ProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>(
                    ServiceLocator.Default.GetInstance<ILocalization>(), AdjustmentProtocolSection.HeaderFooter, AvailableHeaderFooterParts, ProtocolTitle, DefaultProtocolTitleKey),
                CreateProtocolSectionConfiguration(AdjustmentProtocolSection.Balance, AvailableBalanceParts),
                CreateProtocolSectionConfiguration(AdjustmentProtocolSection.AdjustmentSummary, AvailableAdjustmentSummaryParts),
                CreateProtocolSectionConfiguration(AdjustmentProtocolSection.AdjustmentDetails, AvailableAdjustmentDetailsParts),
                CreateProtocolSectionConfiguration(AdjustmentProtocolSection.Results, AvailableResultsParts)
            };
        }

        protected static ProtocolSectionConfiguration<AdjustmentProtocolSection, TProtocolPart> CreateProtocolSectionConfiguration<TProtocolPart>(
            AdjustmentProtocolSection section, ReadOnlyCollection<TProtocolPart> availableParts)
        {
            return new ProtocolSectionConfiguration<AdjustmentProtocolSection, TProtocolPart>(section, availableParts);
        }

        private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableHeaderFooterParts
        {
            get
            {
                return new List<AdjustmentProtocolPart>
                {
                    AdjustmentProtocolPart.Title,
                    AdjustmentProtocolPart.HeaderDateTime,
                    AdjustmentProtocolPart.CurrentUserId,
                    AdjustmentProtocolPart.Signature,
                    AdjustmentProtocolPart.SeparatingLines,
                    AdjustmentProtocolPart.GroupTitles
                }.AsReadOnly();
            }
        }

        private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableBalanceParts
        {
            get
            {
                return new List<AdjustmentProtocolPart>
                {
                    AdjustmentProtocolPart.BalanceType,
                    AdjustmentProtocolPart.BalanceId,
                    AdjustmentProtocolPart.BalanceSerialNumber,
                    AdjustmentProtocolPart.SoftwareVersion
                }.AsReadOnly();
            }
        }

        private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableAdjustmentSummaryParts
        {
            get
            {
                return new List<AdjustmentProtocolPart>
                {
                    AdjustmentProtocolPart.AdjustmentType,
                    AdjustmentProtocolPart.AdjustmentStatus,
                    AdjustmentProtocolPart.BalanceAdjusted
                }.AsReadOnly();
            }
        }

        private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableAdjustmentDetailsParts
        {
            get
            {
                return new List<AdjustmentProtocolPart>
                {
                    AdjustmentProtocolPart.AdjustmentTrigger,
                    AdjustmentProtocolPart.CellTemperature,
                    AdjustmentProtocolPart.LevelState,
                    AdjustmentProtocolPart.TestDateAndTime,
                    AdjustmentProtocolPart.AdjustmentExecutorUserId
                }.AsReadOnly();
            }
        }

        /// <summary>
        /// The sections as last stored: the stored part numbers are spread over the sections, each
        /// keeping only the parts it offers.
        /// </summary>
        private List<IProtocolSectionConfiguration<AdjustmentProtocolSection>> ModifiableProtocolSectionConfigurations
        {
            get
            {
                if (_protocolSectionConfigurations == null)
                {
                    var storedParts = ParseParts(ProtocolConfiguration);
                    var configurations = CreateProtocolSectionConfigurations();
                    foreach (var configuration in configurations)
                    {
                        configuration.SetActiveParts(storedParts.Intersect(configuration.AvailableParts).ToList());
                    }

                    _protocolSectionConfigurations = configurations.Cast<IProtocolSectionConfiguration<AdjustmentProtocolSection>>().ToList();
                }

                return _protocolSectionConfigurations;
            }
        }

        private void SetProtocolSectionConfigurationsOnProperties(IList<IProtocolSectionConfiguration<AdjustmentProtocolSection>> configurations, bool withoutChecks)
        {
            var headerFooter = configurations
                .OfType<IProtocolSectionConfigurationWithTitle<AdjustmentProtocolSection, AdjustmentProtocolPart>>()
                .SingleOrDefault(configuration => configuration.Section == AdjustmentProtocolSection.HeaderFooter);
            var title = headerFooter == null || headerFooter.IsDefaultProtocolTitle ? null : headerFooter.ProtocolTitle;
            var parts = string.Join(",", configurations
                .OfType<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>()
                .SelectMany(configuration => configuration.ActiveParts)
                .Select(part => ((int)part).ToString(CultureInfo.InvariantCulture)).ToArray());

            var oldTitle = _protocolTitle;
            var oldParts = _protocolConfiguration;
            _protocolTitle = title;
            _protocolConfiguration = parts;
            _protocolSectionConfigurations = null;

            if (!withoutChecks && (oldTitle != title || oldParts != parts))
            {
                RegisterChange("ProtocolConfiguration", string.Empty, "{GlobalChanged}");
            }
        }

        private static IList<AdjustmentProtocolPart> ParseParts(string protocolConfiguration)
        {
            if (string.IsNullOrEmpty(protocolConfiguration))
            {
                return new List<AdjustmentProtocolPart>();
            }

            return protocolConfiguration.Split(',')
                .Select(item => (AdjustmentProtocolPart)int.Parse(item, CultureInfo.InvariantCulture))
                .ToList();
        }

        #endregion
    }
}
