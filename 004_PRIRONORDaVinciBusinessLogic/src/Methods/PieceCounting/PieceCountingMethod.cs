/*
 * Models the piece-counting weighing method on top of WeighingMethod. Its tolerance,
 * result-trigger, zero/tare, tare-after-result, capture-mode and task-statistics configurations
 * are each built by MethodConfigurationFactory from the backing Entity, and each is replaced only
 * through the matching base Set… helper, which takes the field by ref. There are three
 * constructors: one builds a default entity, one loads an existing entity and its item templates,
 * and a private one clones. Each sets AllowedUnitsProvider from the tolerance profile before the
 * remaining configurations are created, and ends with EnsureUnchangedRecursively. The label-field
 * and protocol-part overrides put the piece-counting entries ahead of the base lists, and the
 * display units are narrowed to the custom piece unit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SmartTrac;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utility;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting
{
    /// <summary>
    /// A weighing method whose item templates all come from the piece-counting component factory;
    /// it never allows predefined items and can never be saved as predefined.
    /// </summary>
    internal class PieceCountingMethod : WeighingMethod, IPieceCountingMethod
    {
        #region Fields

        /// <summary>
        /// Creates every piece-counting item template, whether new or loaded from an entity; the
        /// clone constructor copies this reference from the original.
        /// </summary>
        private readonly IPieceCountingMethodComponentFactory _pieceCountingMethodComponentFactory;
        /// <summary>
        /// Holds the active tolerance profile, which also serves as AllowedUnitsProvider; it is
        /// replaced through the ToleranceProfile or ToleranceProfileConfiguration setters.
        /// </summary>
        private ToleranceProfileConfiguration _toleranceProfileConfiguration;
        private AutomaticResultTriggerConfiguration _automaticResultTriggerConfiguration;
        private AutomaticZeroTareConfiguration _automaticZeroTareConfiguration;
        private AutomaticTareAfterResultConfiguration _automaticTareAfterResultConfiguration;
        private CaptureModeConfiguration _captureModeConfiguration;
        /// <summary>
        /// Its IsTaskStatisticEnabled flag decides whether the statistics label fields are offered
        /// in GetAvailableTaskFields.
        /// </summary>
        private TaskStatisticsConfiguration _taskStatisticsConfiguration;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Clone Constructor, creating a copy of the given original
        /// </summary>
        /// <param name="original"></param>
        private PieceCountingMethod(PieceCountingMethod original) : base(original.ThrowIfNull("original"), original.IsSmartTracEnabled)
        {
            // The clone is built from the original's fields and properties, not from a fresh
            // entity, so no factory call is made for the configurations here.
            _pieceCountingMethodComponentFactory = original._pieceCountingMethodComponentFactory;

            // Read through the public property, which just returns the original's
            // _toleranceProfileConfiguration field.
            _toleranceProfileConfiguration = original.ToleranceProfileConfiguration;
            _automaticResultTriggerConfiguration = original._automaticResultTriggerConfiguration;
            _automaticZeroTareConfiguration = original._automaticZeroTareConfiguration;
            _automaticTareAfterResultConfiguration = original._automaticTareAfterResultConfiguration;
            _captureModeConfiguration = original._captureModeConfiguration;

            // Read through the property, which returns the original's _taskStatisticsConfiguration
            // field.
            _taskStatisticsConfiguration = original.TaskStatisticsConfiguration;

            // The clone has to provide the same allowed units as its original, so the provider is
            // taken from the copied tolerance configuration before the unchanged-state check runs.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            //Till this point all properties should be initialized
            EnsureUnchangedRecursively();
        }

        /// <summary>
        ///     Create a new PieceCountingMethod with the default settings.
        /// </summary>
        /// <param name="pieceCountingMethodComponentFactory"></param>
        /// <param name="localization"></param>
        /// <param name="daVinciApplication"></param>
        /// <param name="permissionService">Permission service handling user rights for <see cref="WeighingMethod" />.</param>
        /// <param name="alibiMemoryService">Alibi memory service handling printing for <see cref="WeighingMethod" />.</param>
        /// <param name="methodConfigurationFactory">The method configuration factory handling internal methods</param>
        /// <param name="methodDataAccessLayer">The method data access layer handling database operations for <see cref="WeighingMethod" />.</param>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory handling master data lock for <see cref="WeighingMethod" />.</param>
        /// <param name="loadcellSettings">The loadcell settings handling required infos for method validation for <see cref="WeighingMethod" />.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PieceCountingMethod(
            IPieceCountingMethodComponentFactory pieceCountingMethodComponentFactory,
            IMethodConfigurationFactory methodConfigurationFactory,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization)
            : base(
                CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
                methodConfigurationFactory,
                alibiMemoryService,
                loadcellSettings,
                daVinciApplication,
                permissionService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                localization)
        {
            // A null factory throws at this point, after the base constructor has already built
            // and taken the default entity.
            _pieceCountingMethodComponentFactory = pieceCountingMethodComponentFactory.ThrowIfNull("pieceCountingMethodComponentFactory");

            //First initialize general properties
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);

            // As in the loading constructor, the allowed-units provider must be in place before
            // CreateConfigurations first assigns units.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            //Now Create all Configurations
            CreateConfigurations();

            //After this commit all settings to entity
            InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

            //After commit create default item template
            var itemTemplate = _pieceCountingMethodComponentFactory.CreatePieceCountingItemTemplate(this);

            // The item template is created only after CreateConfigurations, because the factory
            // receives this method, configurations included.
            InitializeItemTemplates(IsSmartTracEnabled, itemTemplate);

            // The default path refreshes the cache and then the invalid units. The loading
            // constructor refreshes only the cache.
            UpdateCache();
            // Runs after UpdateCache so that invalid-unit checks see the configurations and the
            // item template created above.
            UpdateInvalidUnits();

            //Till this point all properties should be initialized
            EnsureUnchangedRecursively();
        }

        /// <summary>
        ///     Load a PieceCountingMethod from database via the database entity.
        /// </summary>
        /// <param name="entity">The MethodEntity</param>
        /// <param name="templates">The piece counting templates</param>
        /// <param name="pieceCountingMethodComponentFactory"></param>
        /// <param name="methodConfigurationFactory">The method configuration factory handling internal methods</param>
        /// <param name="alibiMemoryService">Alibi memory service handling printing for <see cref="WeighingMethod" />.</param>
        /// <param name="loadcellSettings">The loadcell settings handling required infos for method validation for <see cref="WeighingMethod" />.</param>
        /// <param name="daVinciApplication"></param>
        /// <param name="permissionService">Permission service handling user rights for <see cref="WeighingMethod" />.</param>
        /// <param name="lockTransactionScopeFactory">The lock transaction scope factory handling master data lock for <see cref="WeighingMethod" />.</param>
        /// <param name="methodDataAccessLayer">The method data access layer handling database operations for <see cref="WeighingMethod" />.</param>
        /// <param name="localization"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal PieceCountingMethod(
            MethodEntity entity,
            IEnumerable<ItemTemplateEntity> templates,
            IPieceCountingMethodComponentFactory pieceCountingMethodComponentFactory,
            IMethodConfigurationFactory methodConfigurationFactory,
            IAlibiMemoryService alibiMemoryService,
            ILoadcellSettings loadcellSettings,
            IDaVinciApplication daVinciApplication,
            IPermissionService permissionService,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMethodDal methodDataAccessLayer,
            ILocalization localization)
            : base(entity,
                methodConfigurationFactory,
                alibiMemoryService,
                loadcellSettings,
                daVinciApplication,
                permissionService,
                lockTransactionScopeFactory,
                methodDataAccessLayer,
                localization)
        {
            // A null factory throws, after the base constructor has already taken the given
            // entity.
            _pieceCountingMethodComponentFactory = pieceCountingMethodComponentFactory.ThrowIfNull("pieceCountingMethodComponentFactory");

            //First initialize general properties

            // AllowedUnitsProvider has to be set before the first time assigning the Units property (e.g. in CreateConfigurations)
            _toleranceProfileConfiguration = MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);

            // The profile comes from the stored entity here, not from the defaults.
            AllowedUnitsProvider = _toleranceProfileConfiguration.ToleranceProfile;

            //Now Create all Configurations
            CreateConfigurations();

            //Now create all item templates
            if (templates != null)
            {
                // ToArray forces every factory call to run now, producing one template per entity
                // in the same order; duplicate entities give duplicate templates.
                var itemTemplates = templates.Select(templateEntity => _pieceCountingMethodComponentFactory.CreatePieceCountingItemTemplate(templateEntity, this)).ToArray();

                // If templates is null this step is skipped, and the method keeps whatever item
                // templates the base set up. ItemTemplates.FirstOrDefault in
                // CurrentCustomUnitDefinition then decides whether a custom unit is available.
                InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
            }

            // Unlike the default constructor, UpdateInvalidUnits is not called after loading.
            UpdateCache();

            //Till this point all properties should be initialized
            EnsureUnchangedRecursively();
        }

        #endregion Constructors

        #region Methods where one version is sealed overriden and Sealed Versions

        /// <summary>
        /// Builds the five remaining configurations from Entity. It is shared by the default and
        /// loading constructors and must run after AllowedUnitsProvider is set. The result-trigger
        /// and tare-after-result factories also receive this method.
        /// </summary>
        private void CreateConfigurations()
        {
            _automaticResultTriggerConfiguration = MethodConfigurationFactory.CreateAutomaticResultTriggerConfiguration(this, Entity);

            // Only these three tare modes are offered to the zero/tare configuration.
            var supportedAutomaticZeroTareSettings = new List<TareMode> {TareMode.NoTare, TareMode.AutomaticTare, TareMode.PreTare};

            _automaticZeroTareConfiguration = MethodConfigurationFactory.CreateAutomaticZeroTareConfiguration(supportedAutomaticZeroTareSettings, Entity);

            _automaticTareAfterResultConfiguration = MethodConfigurationFactory.CreateAutomaticTareAfterResultConfiguration(this, Entity);

            _captureModeConfiguration = MethodConfigurationFactory.CreateCaptureModeConfiguration(Entity);

            // Uses the piece-counting-specific statistics factory method, not a generic one.
            _taskStatisticsConfiguration = MethodConfigurationFactory.CreateTaskStatisticsConfigurationForPieceCounting(Entity);
        }

        /// <summary>
        ///     Tolerance Profile used for piece counting method
        /// </summary>
        public override IToleranceProfile ToleranceProfile
        {
            // Delegates to the current configuration, so the profile and
            // ToleranceProfileConfiguration can never disagree.
            get
            {
                return ToleranceProfileConfiguration.ToleranceProfile;
            }
            // Configurations are not edited in place: ChangeToleranceProfile returns a new
            // configuration, and the base helper stores it in the field through ref.
            set
            {
                //Create new configuration with given profile
                var newConfiguration = ToleranceProfileConfiguration.ChangeToleranceProfile(value);

                //Set Configuration via base
                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, newConfiguration);
            }
        }

        /// <summary>
        ///     Piece Counting does not support predestination
        /// </summary>
        public sealed override bool PredefinedItems
        {
            // Always false, whatever was set.
            get
            {
                return false;
            }
            // Setting false is accepted as a no-op; setting true throws, so callers that copy
            // settings generically must not pass true.
            set
            {
                if (value)
                {
                    throw new InvalidOperationException("Piece counting method can not have predefined items.");
                }
            }
        }

        /// <summary>
        ///     Piece counting method can not be saved as predefined.
        /// </summary>
        public override bool CanBeSavedAsPredefined
        {
            get
            {
                // Always false for piece counting.
                return false;
            }
        }

        public IEnumerable<AutomaticResultTrigger> SupportedAutomaticResultTriggers
        {
            get
            {
                // A new array is returned on every read. It lists three triggers: none, and the
                // two without-sample-tare threshold variants.
                return new[] {AutomaticResultTrigger.None, AutomaticResultTrigger.WithoutSampleTareBelowThreshold, AutomaticResultTrigger.WithoutSampleTareExceedThreshold};
            }
        }

        /// <summary>
        ///     Gets or sets the tolerance profile configuration.
        /// </summary>
        /// <value>The tolerance profile configuration to use for this method.</value>
        public ToleranceProfileConfiguration ToleranceProfileConfiguration
        {
            get
            {
                return _toleranceProfileConfiguration;
            }
            set
            {
                // The base helper stores the value into the field through ref; the getter then
                // returns whatever the helper left there.
                SetToleranceProfileConfiguration(ref _toleranceProfileConfiguration, value);
            }
        }

        /// <summary>
        ///     Sets the automatic result load cell triggering.
        /// </summary>
        /// <value>The new automatic result load cell trigger configuration.</value>
        public AutomaticResultTriggerConfiguration AutomaticResultTriggerConfiguration
        {
            get
            {
                return _automaticResultTriggerConfiguration;
            }
            set
            {
                // Replacement goes through the base helper by ref, like the other configuration
                // setters.
                SetAutomaticResultTriggerConfiguration(ref _automaticResultTriggerConfiguration, value);
            }
        }

        public bool IsAutomaticZeroTareConfigurable
        {
            get
            {
                // Always true; the zero/tare configuration may be edited for this method.
                return true;
            }
        }

        public AutomaticZeroTareConfiguration AutomaticZeroTareConfiguration
        {
            get
            {
                return _automaticZeroTareConfiguration;
            }
            set
            {
                // Replacement goes through the base helper by ref; UpdateInvalidThresholdUnits may
                // also replace this field.
                SetAutomaticZeroTareConfiguration(ref _automaticZeroTareConfiguration, value);
            }
        }

        public bool IsAutomaticTareAfterResultConfigurable
        {
            get
            {
                // Always true; the tare-after-result configuration may be edited.
                return true;
            }
        }

        public AutomaticTareAfterResultConfiguration AutomaticTareAfterResultConfiguration
        {
            get
            {
                return _automaticTareAfterResultConfiguration;
            }
            set
            {
                // Replacement goes through the base helper by ref.
                SetAutomaticTareAfterResultConfiguration(ref _automaticTareAfterResultConfiguration, value);
            }
        }

        public TaskStatisticsConfiguration TaskStatisticsConfiguration
        {
            get
            {
                return _taskStatisticsConfiguration;
            }
            set
            {
                // A changed statistics flag here changes the task label fields that
                // GetAvailableTaskFields offers.
                SetTaskStatisticsConfiguration(ref _taskStatisticsConfiguration, value);
            }
        }

        public IEnumerable<WeighingCaptureMode> SupportedCaptureModes
        {
            get
            {
                // A new array on each read, offering only immediate and stable-weight capture.
                return new[] {WeighingCaptureMode.Immediate, WeighingCaptureMode.StableWeight};
            }
        }

        public CaptureModeConfiguration CaptureModeConfiguration
        {
            get
            {
                return _captureModeConfiguration;
            }
            set
            {
                // Replacement goes through the base helper by ref.
                SetCaptureModeConfiguration(ref _captureModeConfiguration, value);
            }
        }

        public override bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            // A null sequence throws. ToArray enumerates the input once so that all three checks
            // see the same units.
            var activeUnitsList = activeUnits.ThrowIfNull("activeUnits").ToArray();

            // Short-circuit evaluation: the base check runs first, then the result trigger, then
            // zero/tare. A later check is not evaluated once an earlier one fails.
            var ret = base.ValidateActiveUnits(activeUnitsList) && AutomaticResultTriggerConfigurationValidateActiveUnits(_automaticResultTriggerConfiguration, activeUnitsList) &&
                      AutomaticZeroTareConfigurationValidateActiveUnits(_automaticZeroTareConfiguration, activeUnitsList);

            return ret;
        }

        public override CustomUnitDefinition CurrentCustomUnitDefinition
        {
            // Only the first item template is consulted. With no templates, or a first template
            // that is not an IWeighingResultItemTemplate, the result is null.
            get
            {
                // For Piece counting, the custom unit definition is only available via the reference piece items.
                // Via method configuration, we can not redefine the custom unit, therefore it forces MUST use in all reference pieces.
                // This is by design since piece counting is only applicable for custom units.

                var itemTemplate = ItemTemplates.FirstOrDefault() as IWeighingResultItemTemplate;

                if (itemTemplate == null)
                {
                    return null;
                }

                return itemTemplate.CustomUnit;
            }
        }

        #endregion Methods where one version is sealed overridden and Sealed Versions

        /// <summary>
        /// Each call asks the factory for a new template bound to this method. The template is
        /// returned but not added to ItemTemplates here.
        /// </summary>
        public override IWeighingItemTemplate CreateItemTemplate()
        {
            var itemTemplate = _pieceCountingMethodComponentFactory.CreatePieceCountingItemTemplate(this);
            return itemTemplate;
        }

        public override object Clone()
        {
            // Uses the private copy constructor, which reuses the original's factory and
            // configuration values and then checks the unchanged state.
            return new PieceCountingMethod(this);
        }

        #region default entity management

        /// <summary>
        /// Static, because it runs inside the base-constructor call, before any instance field of
        /// this class exists.
        /// </summary>
        private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
        {
            var defaultEntity = new MethodEntity();

            // Generic defaults are applied first; the label defaults and the piece-counting names
            // and counts below then overwrite or add to them.
            InitializeDefaultEntity(defaultEntity, guiUser);

            // Both label configurations are built fresh on every call by the two static helpers
            // below.
            InitializeEntityDefaultsForLabelConfiguration(defaultEntity, GetDefaultTaskLabelConfiguration(), GetDefaultItemLabelConfiguration());

            defaultEntity.MethodName = "Piece Counting";
            defaultEntity.MethodType = 2;
            // Only one result id and one task id are active, although names are filled for three
            // of each.
            defaultEntity.ResultIdCount = 1;
            defaultEntity.ResultIdName1 = @"{PieceCountingResultIdName1}";
            defaultEntity.ResultIdName2 = @"{PieceCountingResultIdName2}";
            defaultEntity.ResultIdName3 = @"{PieceCountingResultIdName3}";
            defaultEntity.TaskIdCount = 1;
            defaultEntity.TaskIdName1 = @"{PieceCountingTaskIdName1}";
            defaultEntity.TaskIdName2 = @"{PieceCountingTaskIdName2}";
            defaultEntity.TaskIdName3 = @"{PieceCountingTaskIdName3}";

            return defaultEntity;
        }

        /// <summary>
        /// Fills five text slots (0–4) and five barcode slots with the same field sequence. Slot 3
        /// is explicitly Empty in both.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
        {
            // Task TaskLabelConfiguration
            var taskLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            taskLabelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
            taskLabelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
            taskLabelConfiguration.SetTextFieldId(2, LabelFieldId.CurrentUser);
            taskLabelConfiguration.SetTextFieldId(3, LabelFieldId.Empty);
            taskLabelConfiguration.SetTextFieldId(4, LabelFieldId.PrintDateTime);

            // Task BarcodeConfiguration
            taskLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            taskLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
            taskLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.CurrentUser);
            taskLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.Empty);
            taskLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);

            // Uses label template Type1, and barcode fields are delimited by a tab character.
            taskLabelConfiguration.TemplateId = LabelTemplateId.Type1;
            taskLabelConfiguration.BarcodeDelimiter = '\t';

            return taskLabelConfiguration;
        }

        /// <summary>
        /// Same layout as the task label, but slots 2 and 3 carry ResultId1 and Weight, and the
        /// user moves to slot 4; no print time is included.
        /// </summary>
        private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
        {
            // Item ItemLabelConfiguration
            var itemLabelConfiguration = new LabelConfiguration<LabelFieldId>(AllLabelFields);
            itemLabelConfiguration.SetTextFieldId(0, LabelFieldId.MethodName);
            itemLabelConfiguration.SetTextFieldId(1, LabelFieldId.TaskId1);
            itemLabelConfiguration.SetTextFieldId(2, LabelFieldId.ResultId1);
            itemLabelConfiguration.SetTextFieldId(3, LabelFieldId.Weight);
            itemLabelConfiguration.SetTextFieldId(4, LabelFieldId.CurrentUser);

            // Item BarcodeConfiguration
            itemLabelConfiguration.SetBarcodeFieldId(0, LabelFieldId.MethodName);
            itemLabelConfiguration.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
            itemLabelConfiguration.SetBarcodeFieldId(2, LabelFieldId.ResultId1);
            itemLabelConfiguration.SetBarcodeFieldId(3, LabelFieldId.Weight);
            itemLabelConfiguration.SetBarcodeFieldId(4, LabelFieldId.CurrentUser);

            itemLabelConfiguration.TemplateId = LabelTemplateId.Type1;
            itemLabelConfiguration.BarcodeDelimiter = '\t';

            return itemLabelConfiguration;
        }

        #endregion default entity management

        /// <summary>
        /// Puts the piece-counting fields ahead of the base task fields. With statistics enabled,
        /// ten statistic fields come first; with statistics disabled, only the base fields are
        /// returned.
        /// </summary>
        protected override IList<LabelFieldId> GetAvailableTaskFields()
        {
            // The choice is made on every call, so toggling the task statistics configuration
            // changes the offered fields straight away.
            var additionalLabelFields = _taskStatisticsConfiguration.IsTaskStatisticEnabled
                ? new List<LabelFieldId> {LabelFieldId.NumberOfItemsUsedForStatistics, LabelFieldId.Sum, LabelFieldId.Minimum, LabelFieldId.Maximum, LabelFieldId.Average, LabelFieldId.Range, LabelFieldId.StandardDeviation, LabelFieldId.RelativeStandardDeviation, LabelFieldId.NumberOfItemsBelowLowerTolerance, LabelFieldId.NumberOfItemsAboveUpperTolerance}
                : new List<LabelFieldId>();

            additionalLabelFields.AddRange(base.GetAvailableTaskFields());

            return additionalLabelFields;
        }

        protected override IList<LabelFieldId> GetAvailableItemFields()
        {
            // Eight item fields, covering tolerances, weight, tare and reference-piece data, are
            // always offered ahead of the base item fields.
            var additionalLabelFields = new List<LabelFieldId>
                                        {
                                            LabelFieldId.TargetWeight,
                                            LabelFieldId.UpperTolerance,
                                            LabelFieldId.LowerTolerance,
                                            LabelFieldId.InTolerance,
                                            LabelFieldId.Weight,
                                            LabelFieldId.TareWeight,
                                            LabelFieldId.ReferenceAverageWeightForOnePiece,
                                            LabelFieldId.ReferenceNumberOfPieces,
                                        };

            // The base fields are appended after the piece-counting ones, so the piece-counting
            // entries come first in the returned list.
            additionalLabelFields.AddRange(base.GetAvailableItemFields());

            return additionalLabelFields;
        }

        protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
        {
            get
            {
                // Unlike the task label fields, these eleven statistics and automatic-result parts
                // are offered whether or not task statistics are enabled.
                var additionalTaskParts = new[]
                                          {
                                              MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
                                              MethodProtocolPartTask.Sum,
                                              MethodProtocolPartTask.Minimum,
                                              MethodProtocolPartTask.Maximum,
                                              MethodProtocolPartTask.Range,
                                              MethodProtocolPartTask.Average,
                                              MethodProtocolPartTask.StandardDeviation,
                                              MethodProtocolPartTask.RelativeStandardDeviation,
                                              MethodProtocolPartTask.NumberOfItemsBelowLowerTolerance,
                                              MethodProtocolPartTask.NumberOfItemsAboveUpperTolerance,
                                              MethodProtocolPartTask.AutomaticResultCreation,
                                          }.ToList();

                // The base parts follow the eleven specific ones, and the whole list is wrapped
                // read-only on each read.
                additionalTaskParts.AddRange(base.AvailableTaskParts);

                return new ReadOnlyCollection<MethodProtocolPartTask>(additionalTaskParts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPartItem> AvailableItemParts
        {
            get
            {
                // Four tolerance and reference-piece parts are offered ahead of the base item
                // parts.
                var additionalItemParts = new[]
                                          {
                                              MethodProtocolPartItem.TargetTolerances,
                                              MethodProtocolPartItem.ToleranceState,
                                              MethodProtocolPartItem.ReferenceAverageWeightForOnePiece,
                                              MethodProtocolPartItem.ReferenceNumberOfPieces,
                                          }.ToList();

                additionalItemParts.AddRange(base.AvailableItemParts);

                return new ReadOnlyCollection<MethodProtocolPartItem>(additionalItemParts);
            }
        }

        protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
        {
            get
            {
                // The list is rebuilt on every read.
                var resultParts = new List<MethodProtocolPart>();

                // InfoWeight is offered first, and only when the terminal is not an XSR terminal;
                // otherwise only the base result parts remain.
                if (!TypeDataSettings.IsXsrTerminal)
                {
                    resultParts.Add(MethodProtocolPart.InfoWeight);
                }

                resultParts.AddRange(base.AvailableResultParts);

                return new ReadOnlyCollection<MethodProtocolPart>(resultParts);
            }
        }

        /// <summary>
        /// Only the item section gets a default, the reference average weight for one piece with
        /// true. Every other section is left unchanged, and the base implementation is not called.
        /// </summary>
        protected override void SetProtocolSectionConfigurationToDefault(ProtocolConfigurator configurator, MethodProtocolSection section)
        {
            if (section == MethodProtocolSection.Item)
            {
                configurator.AddPart(MethodProtocolPartItem.ReferenceAverageWeightForOnePiece, true);
            }
        }

        protected override IEnumerable<WeightUnit> BuildDisplayUnits()
        {
            // The only display unit is pieces, the custom unit PCS (Custom1) that the items use. The
            // base display units are not included.
            var displayUnits = new List<WeightUnit> {WeightUnit.Custom1};
            return displayUnits;
        }

        /// <summary>
        /// The piece units are removed from the base info units, so Custom1 and
        /// PieceCounting1000Pcs never appear as info units. The filter is lazy and runs when the
        /// sequence is enumerated.
        /// </summary>
        protected override IEnumerable<WeightUnit> BuildInfoUnits()
        {
            return base.BuildInfoUnits().Where(u => u != WeightUnit.Custom1 &&
                                                    u != WeightUnit.PieceCounting1000Pcs);
        }

        /// <summary>
        /// A null sequence throws. The units are materialized once and shared by the base update
        /// and the two configuration updates.
        /// </summary>
        protected override void UpdateInvalidThresholdUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var activeUnitsList = activeUnits.ThrowIfNull("activeUnits").ToArray();

            // The base thresholds are updated first; then the result-trigger and zero/tare
            // configurations are replaced through ref if their threshold unit is no longer active.
            base.UpdateInvalidThresholdUnits(activeUnitsList);

            AutomaticResultTriggerConfigurationUpdateInvalidThresholdUnit(ref _automaticResultTriggerConfiguration, activeUnitsList);
            AutomaticZeroTareConfigurationUpdateInvalidThresholdUnit(ref _automaticZeroTareConfiguration, activeUnitsList);
        }

        #region ISmartTracConfigurator

        /// <summary>
        ///     Gets enable/disable status of SmartTrac feature
        /// </summary>
        public override bool IsSmartTracEnabled
        {
            get
            {
                // Read from the entity on every access, falling back to a default, so no separate
                // field has to be kept in sync.
                return GetSmartTracEnablingFromEntityOrDefault();
            }
        }

        public void SetIsSmartTracEnabled(bool isEnabled)
        {
            // Goes through the base helper, which also updates the settings that depend on
            // SmartTrac, instead of only flipping a flag.
            SetIsSmartTracEnabledAndUpdateDependingSettings(isEnabled);
        }
        #endregion
    }
}
