/*
 * Defines the titration weighing method on top of WeighingMethod. Its constructors build the
 * method from a freshly initialised default MethodEntity, from a stored entity plus item template
 * entities, or by cloning. Each then sets the tolerance profile configuration, points
 * AllowedUnitsProvider at its profile, obtains the remaining configurations from the configuration
 * factory, derives the density and factor flags from the RFID mode in Entity.Int1, and ends with
 * EnsureUnchangedRecursively. Overrides limit editing (no predefined items, fixed first task id
 * name), drop Percent and charge from unit lists, and prepend titration entries to the label field
 * and protocol part lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Application;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    /// <summary>
    /// Titration specialisation of WeighingMethod; item templates are produced by the titration
    /// component factory rather than by the base class.
    /// </summary>
    internal class TitrationMethod :
        WeighingMethod,
        ITitrationMethod
    {
        /// <summary>
        /// Creates titration item templates bound to this method; a clone takes the same factory
        /// instance as its original.
        /// </summary>
        private readonly ITitrationMethodComponentFactory _titrationMethodComponentFactory;

        /// <summary>
        /// Backs ToleranceProfile; AllowedUnitsProvider is set from its ToleranceProfile in every
        /// constructor, so it must be assigned first.
        /// </summary>
        private ToleranceProfileConfiguration _toleranceProfileConfiguration;
        /// <summary>
        /// This and the next three configurations come from CreateConfigurations in the public and
        /// internal constructors and are taken from the original in the copy constructor.
        /// </summary>
        private AntistaticConfiguration _antistaticConfiguration;
        private AutomaticResultTriggerConfiguration _automaticResultTriggerConfiguration;
        private AutomaticZeroTareConfiguration _automaticZeroTareConfiguration;
        private CaptureModeConfiguration _captureModeConfiguration;

        /// <summary>
        /// Cached flags derived from RfidMode by UpdateLocalProperties, not stored in the entity;
        /// they must be recomputed whenever RfidMode can change.
        /// </summary>
        private bool _isDensityMandatory;
        private bool _isFactorMandatory;

        
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <remarks>
        /// Copy constructor is private because this instance is clone-able by <see cref="ICloneable"/> (factory) pattern.
        /// </remarks>
        /// <param name="original">Original instance to be copied.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
        private TitrationMethod(TitrationMethod original)
            : base(original: ParameterHelper.ThrowIfNull(original, "original"), originalIsSmartTracEnabled: original.IsSmartTracEnabled)
        {
            // The copy constructor makes no factory calls; all configurations are taken from the
            // original.
            _titrationMethodComponentFactory = original._titrationMethodComponentFactory;

            _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
            _antistaticConfiguration = original._antistaticConfiguration;
            _automaticResultTriggerConfiguration = original._automaticResultTriggerConfiguration;
            _automaticZeroTareConfiguration = original._automaticZeroTareConfiguration;
            _captureModeConfiguration = original._captureModeConfiguration;

            // The mandatory flags are not copied; they are recomputed from the RfidMode the clone
            // reads from its own entity.
            UpdateLocalProperties();

            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            // Runs after all assignments so that property setters called during copying leave the
            // clone in an unchanged state.
            EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Non-Default constructor, creates a new method with default entity.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
        public TitrationMethod(
            ITitrationMethodComponentFactory titrationMethodComponentFactory,
            IMethodConfigurationFactory methodConfigurationFactory,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            UserManagement.IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            PRIRONOR.DaVinci.Base.Localization.ILocalization localization)
            : base(
                  entity: CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
                  methodConfigurationFactory: methodConfigurationFactory, alibiMemoryService: alibiMemoryService, 
                  loadcellSettings: loadcellSettings, daVinciApplication: daVinciApplication, permissionService: permissionService,
                  lockTransactionScopeFactory: lockTransactionScopeFactory, methodDataAccessLayer: methodDataAccessLayer,
                  localization: localization)
        {
            // Throws when the factory is null, because CreateTitrationItemTemplate is needed later
            // in this constructor.
            _titrationMethodComponentFactory = ParameterHelper.ThrowIfNull(titrationMethodComponentFactory, "titrationMethodComponentFactory");

            // A new method gets a default tolerance profile configuration built from the default
            // entity created in the base call.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);

            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            CreateConfigurations();

            // Methods configuration for protocol is always internal with defaults.
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            // For a new entity whose Int1 is null, RfidMode reads as Off, so both mandatory flags
            // end up false.
            UpdateLocalProperties();

            // A new method starts with exactly one item template built by the titration factory.
            IInternalWeighingItemTemplate itemTemplate = _titrationMethodComponentFactory.CreateTitrationItemTemplate(this);
            InitializeItemTemplates(IsSmartTracEnabled, itemTemplate);

            UpdateCache();

            // since active units may have been changed in other module, 
            // we have to take care that invalid units are updated
            UpdateInvalidUnits();

            this.EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Non-Default constructor, this instance is initialized from <see cref="MethodEntity"/>.
        /// </summary>
        /// <param name="entity">Owner entity to be used.</param>
        /// <param name="titrationMethodComponentFactory">Factory for the titration method component.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OnPropertyChanged is called after complete initialization of base. No override foreseen.")]
        internal TitrationMethod(MethodEntity entity, IEnumerable<ItemTemplateEntity> templates,
                                 ITitrationMethodComponentFactory titrationMethodComponentFactory,
                                 IMethodConfigurationFactory methodConfigurationFactory,
                                 IAlibiMemoryService alibiMemoryService,
                                 ILoadcellSettings loadcellSettings,
                                 IDaVinciApplication daVinciApplication,
                                 UserManagement.IPermissionService permissionService,
                                 ILockTransactionScopeFactory lockTransactionScopeFactory,
                                 IMethodDal methodDataAccessLayer,
                                 PRIRONOR.DaVinci.Base.Localization.ILocalization localization)
            : base(entity, methodConfigurationFactory, alibiMemoryService,
                   loadcellSettings, daVinciApplication, permissionService, lockTransactionScopeFactory, methodDataAccessLayer, localization)
        {
            // Null factory throws here, before any template entity is converted.
            _titrationMethodComponentFactory = ParameterHelper.ThrowIfNull(titrationMethodComponentFactory, "titrationMethodComponentFactory");

            // Existing methods restore their tolerance profile from the entity instead of using
            // the default.
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);

            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            CreateConfigurations();

            UpdateLocalProperties();

            // A null sequence skips template initialisation entirely; an empty sequence still
            // calls InitializeItemTemplates with an empty array.
            if (templates != null)
            {
                // Each stored template entity becomes an item template bound to this method,
                // keeping the input order; ToArray evaluates the factory calls once.
                IInternalWeighingItemTemplate[] itemTemplates = templates
                    .Select(templateEntity => _titrationMethodComponentFactory.CreateTitrationItemTemplate(templateEntity, this))
                    .ToArray();
                InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
            }

            UpdateCache();

            this.EnsureUnchangedRecursively();
        }

        /// <summary>
        /// Builds antistatic, result trigger, zero/tare and capture mode configurations from
        /// Entity; it needs Entity to be set and, for the result trigger, this instance.
        /// </summary>
        private void CreateConfigurations()
        {
            _antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
            _automaticResultTriggerConfiguration = MethodConfigurationFactory.CreateAutomaticResultTriggerConfiguration(this, Entity);
            // Only these three tare modes are offered to the zero/tare configuration for
            // titration.
            var supportedAutomaticZeroTareTypes = new List<TareMode> { TareMode.NoTare, TareMode.AutomaticTare, TareMode.PreTare };
            _automaticZeroTareConfiguration = MethodConfigurationFactory.CreateAutomaticZeroTareConfiguration(supportedAutomaticZeroTareTypes, Entity);
            _captureModeConfiguration = MethodConfigurationFactory.CreateCaptureModeConfiguration(Entity);
        }

        /// <summary>
        /// Reads through ToleranceProfileConfiguration; the setter asks the current configuration
        /// for a changed one via ChangeToleranceProfile and stores it through the base helper.
        /// </summary>
        public override IToleranceProfile ToleranceProfile
        {
            get { return ToleranceProfileConfiguration.ToleranceProfile; }
            set
            {
                ToleranceProfileConfiguration toleranceProfileConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);
                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, toleranceProfileConfiguration);
            }
        }

        /// <summary>
        /// Always false; setting false is accepted silently, setting true throws.
        /// </summary>
        public sealed override bool PredefinedItems
        {
            get { return false; }
            set
            {
                if (value)
                {
                    throw new InvalidOperationException("Titration method can not have predefined items.");
                }
            }
        }

        /// <summary>
        /// Titration methods are never offered for saving as predefined.
        /// </summary>
        public override bool CanBeSavedAsPredefined
        {
            get { return false; }
        }

        /// <summary>
        /// At least one task id is required, matching TaskIdCount 1 in the default entity.
        /// </summary>
        public override byte MinTaskIdCount
        {
            get { return 1; }
        }

        public override String TaskIdName1
        {
            get { return base.TaskIdName1; }
            set
            {
                // Assigning the current value is a no-op so generic code can write it back; any
                // other value throws, keeping the default "TITRATION" name.
                if (TaskIdName1 == value) return;

                throw new InvalidOperationException("Task id name 1 cannot be edited on titration method!");
            }
        }

        /// <summary>
        /// RFID mode is stored in the generic Entity.Int1 column; a null value reads as Off.
        /// </summary>
        public TitrationRfidMode RfidMode
        {
            get { return (TitrationRfidMode?)Entity.Int1 ?? TitrationRfidMode.Off; }
            set
            {
                TitrationRfidMode oldRfidMode = RfidMode;
                // Returning early here means an unchanged value needs no write access and no
                // validation.
                if (value == oldRfidMode) return;

                // Write access and the changeability rule are checked before the entity is
                // touched, so a rejected change leaves Int1 as it was.
                CheckWriteAccess();

                string validationErrorMessage = MethodsValidation.ValidateRfidModeSettingChangeable(this);
                if (!string.IsNullOrEmpty(validationErrorMessage))
                {
                    throw new InvalidOperationException(validationErrorMessage);
                }

                // After writing, the change is registered with old and new value and the mandatory
                // flags are refreshed, e.g. switching from Off to any other mode makes both flags
                // true.
                Entity.Int1 = (Int32)value;
                RegisterChange("RfidMode", oldRfidMode, RfidMode);
                UpdateLocalProperties();
            }
        }

        /// <summary>
        /// Gets a value indicating whether density is mandatory.
        /// </summary>
        public Boolean IsDensityMandatory
        {
            get { return _isDensityMandatory; }
            private set
            {
                // Notification is raised only on a real change; the false argument is passed
                // through to OnPropertyChanged as given.
                if (value == IsDensityMandatory) return;
                _isDensityMandatory = value;
                OnPropertyChanged("IsDensityMandatory", false);
            }
        }

        /// <summary>
        /// Gets a value indicating whether factor is mandatory.
        /// </summary>
        public Boolean IsFactorMandatory
        {
            get { return _isFactorMandatory; }
            private set
            {
                // Same change-only notification as IsDensityMandatory.
                if (value == IsFactorMandatory) return;
                _isFactorMandatory = value;
                OnPropertyChanged("IsFactorMandatory", false);
            }
        }

        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get { return _toleranceProfileConfiguration; }
            // Setting goes through the base helper with the field by reference, so that helper
            // decides how the new configuration replaces the old one.
            set { SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value); }
        }

        public AntistaticConfiguration AntistaticConfiguration
        {
            get { return _antistaticConfiguration; }
            set { SetAntistaticConfiguration(ref _antistaticConfiguration, value); }
        }

        /// <summary>
        /// Returns a new array on every read with the three trigger options titration allows.
        /// </summary>
        public IEnumerable<AutomaticResultTrigger> SupportedAutomaticResultTriggers
        {
            get
            {
                return new[]
                {
                    AutomaticResultTrigger.None,
                    AutomaticResultTrigger.WithoutSampleTareBelowThreshold,
                    AutomaticResultTrigger.WithoutSampleTareExceedThreshold,
                };
            }
        }

        public AutomaticResultTriggerConfiguration AutomaticResultTriggerConfiguration
        {
            get { return _automaticResultTriggerConfiguration; }
            set { SetAutomaticResultTriggerConfiguration(ref _automaticResultTriggerConfiguration, value); }
        }

        /// <summary>
        /// Zero/tare settings are always configurable for titration.
        /// </summary>
        public Boolean IsAutomaticZeroTareConfigurable
        {
            get { return true; }
        }

        public AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration
        {
            get { return _automaticZeroTareConfiguration; }
            set { SetAutomaticZeroTareConfiguration(ref _automaticZeroTareConfiguration, value); }
        }

        /// <summary>
        /// Only immediate and stable-weight capture are offered for titration.
        /// </summary>
        public IEnumerable<WeighingCaptureMode> SupportedCaptureModes
        {
            get
            {
                return new[]
                {
                    WeighingCaptureMode.Immediate,
                    WeighingCaptureMode.StableWeight,
                };
            }
        }

        public CaptureModeConfiguration CaptureModeConfiguration
        {
            get { return _captureModeConfiguration; }
            set { SetCaptureModeConfiguration(ref _captureModeConfiguration, value); }
        }

        /// <summary>
        /// Materialises the units once so the base check and both configuration checks see the same
        /// array.
        /// </summary>
        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            WeightUnit[] units = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();

            // The && chain short-circuits: if the base check fails, the trigger and zero/tare
            // checks are not evaluated; the result is true only when all three pass.
            bool result =
                   base.ValidateActiveUnits(units)
                && AutomaticResultTriggerConfigurationValidateActiveUnits(_automaticResultTriggerConfiguration, units)
                && AutomaticZeroTareConfigurationValidateActiveUnits(_automaticZeroTareConfiguration, units);
            return result;
        }

        /// <summary>
        /// Returns a fresh template whose units are adjusted to the currently available display
        /// units.
        /// </summary>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            IInternalWeighingItemTemplate itemTemplate = _titrationMethodComponentFactory.CreateTitrationItemTemplate(this);
            itemTemplate.UpdateInvalidUnits(AvailableDisplayUnits);
            // Resetting after the unit update means the adjustment is not reported as a user
            // change.
            itemTemplate.ResetChanged();
            return itemTemplate;
        }

        /// <summary>
        /// Cloning goes through the private copy constructor.
        /// </summary>
        public override Object Clone()
        {
            return new TitrationMethod(this);
        }


        /// <summary>
        /// Base reset can restore a different Int1, so the mandatory flags are recomputed
        /// afterwards.
        /// </summary>
        protected internal override void Reset()
        {
            base.Reset();
            UpdateLocalProperties();
        }

        /// <summary>
        /// Percent and charge are removed from the display units; BuildInfoUnits applies the same
        /// filter.
        /// </summary>
        protected override IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            IEnumerable<WeightUnit> units = base.BuildDisplayUnits()
                                            .Where(u => u != WeightUnit.Percent && u != WeightUnit.charge);
            return units;
        }
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            IEnumerable<WeightUnit> units = base.BuildInfoUnits()
                                                .Where(u => u != WeightUnit.Percent && u != WeightUnit.charge);
            return units;
        }

        /// <summary>
        /// Static because it runs inside the base constructor argument list, before the instance
        /// exists.
        /// </summary>
        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            var entity = new MethodEntity();
            // Base weighing defaults and label defaults are applied first, and the titration
            // values below override them.
            WeighingMethod.InitializeDefaultEntity(entity, guiUser);
            WeighingMethod.InitializeEntityDefaultsForLabelConfiguration(entity,
                GetDefaultTaskLabelConfiguration(), GetDefaultItemLabelConfiguration());

            bool isXsrTerminal = TypeDataSettings.IsXsrTerminal;

            entity.MethodName = "Titration";
            entity.MethodType = (Int32)MethodType.Titration;
            entity.AutoProtocol = (Int32)ProtocolPrinting.None;
            // XSR terminals get one result id, others two; all three result id names are set
            // regardless.
            entity.ResultIdCount = isXsrTerminal ? (Byte)1 : (Byte)2;
            entity.ResultIdName1 = "ID 1";
            entity.ResultIdName2 = "ID 2";
            entity.ResultIdName3 = "ID 3";
            entity.ResultIdMode1 = (Int32)IdentifierSuffix.None;
            entity.ResultIdMode2 = (Int32)IdentifierSuffix.None;
            // One task id, matching MinTaskIdCount; TaskIdName1 set here cannot later be changed
            // through the property setter.
            entity.TaskIdCount = 1;
            entity.TaskIdName1 = "TITRATION";
            entity.TaskIdName2 = "{TitrationTaskIdName2}";
            entity.TaskIdName3 = "{TitrationTaskIdName3}";
            entity.TaskIdMode1 = (Int32)IdentifierSuffix.None;
            return entity;
        }

        /// <summary>
        /// Five text and five barcode slots, indexes 0 to 4, with identical field order; barcode
        /// fields are joined by a tab.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
        {
            var result = new LabelConfiguration<LabelFieldId>(WeighingMethod.AllLabelFields);
            result.SetTextFieldId(0, LabelFieldId.MethodName);
            result.SetTextFieldId(1, LabelFieldId.Empty);
            result.SetTextFieldId(2, LabelFieldId.Empty);
            result.SetTextFieldId(3, LabelFieldId.CurrentUser);
            result.SetTextFieldId(4, LabelFieldId.PrintDateTime);
            result.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            result.SetBarcodeFieldId(1, LabelFieldId.Empty);
            result.SetBarcodeFieldId(2, LabelFieldId.Empty);
            result.SetBarcodeFieldId(3, LabelFieldId.CurrentUser);
            result.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);
            result.TemplateId = LabelTemplateId.Type1;
            result.BarcodeDelimiter = '\t';
            return result;
        }

        /// <summary>
        /// Item label shows method name, result id 1 and weight, plus the current user; barcode
        /// slots mirror the text slots.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
        {
            var result = new LabelConfiguration<LabelFieldId>(WeighingMethod.AllLabelFields);
            result.SetTextFieldId(0, LabelFieldId.MethodName);
            result.SetTextFieldId(1, LabelFieldId.ResultId1);
            result.SetTextFieldId(2, LabelFieldId.Weight);
            result.SetTextFieldId(3, LabelFieldId.Empty);
            result.SetTextFieldId(4, LabelFieldId.CurrentUser);
            result.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            result.SetBarcodeFieldId(1, LabelFieldId.ResultId1);
            result.SetBarcodeFieldId(2, LabelFieldId.Weight);
            result.SetBarcodeFieldId(3, LabelFieldId.Empty);
            result.SetBarcodeFieldId(4, LabelFieldId.CurrentUser);
            result.TemplateId = LabelTemplateId.Type1;
            result.BarcodeDelimiter = '\t';
            return result;
        }

        /// <summary>
        /// Returns a new list containing exactly the base task fields, so callers may modify it
        /// without affecting the base.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableTaskFields()
        {
            var result = new List<LabelFieldId>();
            result.AddRange(base.GetAvailableTaskFields());
            return result;
        }

        /// <summary>
        /// Titration tolerance and weight fields come first, then density and factor only when RFID
        /// is not Off, then the base item fields.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableItemFields()
        {
            var result = new List<LabelFieldId>
            {
                LabelFieldId.TargetWeight,
                LabelFieldId.UpperTolerance,
                LabelFieldId.LowerTolerance,
                LabelFieldId.InTolerance,
                LabelFieldId.Weight,
                LabelFieldId.TareWeight,
            };
            // Keeps density and factor out of label choices while they are not mandatory; for
            // example with RfidMode Off the list starts with six titration fields.
            if (RfidMode != TitrationRfidMode.Off)
            {
                result.Add(LabelFieldId.Density);
                result.Add(LabelFieldId.Factor);
            }
            result.AddRange(base.GetAvailableItemFields());
            return result;
        }

        /// <summary>
        /// Materialises the units once, lets the base update its thresholds, then updates the
        /// result trigger and zero/tare configurations in place through ref.
        /// </summary>
        protected override void UpdateInvalidThresholdUnits(IEnumerable<WeightUnit> activeUnits)
        {
            WeightUnit[] units = ParameterHelper.ThrowIfNull(activeUnits, "activeUnits").ToArray();
            base.UpdateInvalidThresholdUnits(units);

            AutomaticResultTriggerConfigurationUpdateInvalidThresholdUnit(ref _automaticResultTriggerConfiguration, units);
            AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit(ref _automaticZeroTareConfiguration, units);
        }

        /// <summary>
        /// Both flags follow the same rule: true exactly when RfidMode is not Off.
        /// </summary>
        private void UpdateLocalProperties()
        {
            bool rfidModeActive = RfidMode != TitrationRfidMode.Off;

            IsDensityMandatory = rfidModeActive;
            IsFactorMandatory = rfidModeActive;
        }

        /// <summary>
        /// Each read builds a new read-only collection with automatic result creation ahead of the
        /// base task parts.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                var result = new List<MethodProtocolPartTask>() { MethodProtocolPartTask.AutomaticResultCreation };
                result.AddRange(base.AvailableTaskParts);
                return new ReadOnlyCollection<MethodProtocolPartTask>(result);
            }
        }
        /// <summary>
        /// Density and factor are always offered as protocol item parts here, independent of
        /// RfidMode, unlike the label item fields.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                var result = new List<MethodProtocolPartItem>()
                {
                    MethodProtocolPartItem.TargetTolerances, 
                    MethodProtocolPartItem.ToleranceState,
                    MethodProtocolPartItem.Density,
                    MethodProtocolPartItem.Factor,
                };
                result.AddRange(base.AvailableItemParts);
                return new ReadOnlyCollection<MethodProtocolPartItem>(result);
            }
        }
        /// <summary>
        /// The info weight part is left out on XSR terminals; the base result parts follow in
        /// either case.
        /// </summary>
        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                var result = new List<MethodProtocolPart>();
                if (!TypeDataSettings.IsXsrTerminal)
                {
                    result.Add(MethodProtocolPart.InfoWeight);
                }

                result.AddRange(base.AvailableResultParts);
                return new ReadOnlyCollection<MethodProtocolPart>(result);
            }
        }

        /// <summary>
        /// Read from the entity, or its default, each time rather than cached.
        /// </summary>
        public override bool IsSmartTracEnabled
        {
            get { return GetSmartTracEnablingFromEntityOrDefault(); }
        }
        /// <summary>
        /// Delegates to the base helper, which also updates settings that depend on SmartTrac.
        /// </summary>
        public void SetIsSmartTracEnabled(bool isEnabled)
        {
            SetIsSmartTracEnabledAndUpdateDependingSettings(isEnabled);
        }
    }
}
