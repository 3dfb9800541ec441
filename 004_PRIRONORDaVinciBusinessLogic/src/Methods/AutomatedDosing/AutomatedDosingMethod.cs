/*
 * Implements the automated dosing weighing method, a WeighingMethod subclass that keeps its
 * settings in several configuration objects built from a MethodEntity by the method configuration
 * factory. There are three constructors. One loads a stored entity and its item templates, one
 * builds a new default entity with one default template, and a private one copies an existing
 * instance for Clone. Each constructor assigns the fields, sets AllowedUnitsProvider from the
 * powder tolerance profile, builds the remaining configurations and item templates, and ends with
 * EnsureUnchangedRecursively. Setters either hand a replacement configuration to a base Set...
 * helper or write entity integer columns and register the change. The overrides put
 * dosing-specific label fields, protocol parts and a DosingHead protocol section in front of, or
 * after, what the base class supplies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
	/// <summary>
	/// The dosing module type and sample changer availability are fixed at construction. They
	/// decide which options are exposed: a configurable dosing position, a definable number of
	/// samples, and the SamplePosition label field and protocol part.
	/// </summary>
	internal class AutomatedDosingMethod : WeighingMethod, IAutomatedDosingMethod
	{
		#region Fields

		/// <summary>
		/// Only compared against DosingHead in IsDosingPositionConfigurable, and handed to the
		/// dosing position factory when the method is loaded from an entity.
		/// </summary>
		private readonly DosingModuleType _dosingModuleType;
		/// <summary>
		/// When true, it adds SamplePosition to the item label fields and item protocol parts, and
		/// enables NumberOfSamples as long as items are not predefined.
		/// </summary>
		private readonly bool _isSampleChangerAvailable;

		/// <summary>
		/// Kept so that CreateItemTemplate can build new templates after construction; the copy
		/// constructor shares the same factory instance.
		/// </summary>
		private readonly IAutomatedDosingMethodComponentFactory
			_automatedDosingMethodComponentFactory;

		/// <summary>
		/// The powder profile backs both ToleranceProfile and ToleranceProfileConfiguration and
		/// supplies AllowedUnitsProvider. The liquid profile has its own property and setter
		/// helper.
		/// </summary>
		private ToleranceProfileConfiguration _powderDosingToleranceProfileConfiguration;
		private ToleranceProfileConfiguration _liquidDosingToleranceProfileConfiguration;
		/// <summary>
		/// These configurations are replaced through their property setters, which pass the field
		/// by ref to the base Set... helpers.
		/// </summary>
		private AntistaticConfiguration _antistaticConfiguration;
		private AutomaticTaskCompletionConfiguration _autoCompleteConfiguration;
		private DosingPositionConfiguration _dosingPositionConfiguration;
		private RfidTagFieldConfiguration _rfidTagFieldConfiguration;
		private TaskStatisticsConfiguration _taskStatisticsConfiguration;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Copy constructor used only by Clone. It takes every dosing field from the original and
		/// passes the original's SmartTrac flag to the base copy.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Usage",
			"CA2214:DoNotCallOverridableMethodsInConstructors"
		)]
		private AutomatedDosingMethod(AutomatedDosingMethod original)
			: base(original.ThrowIfNull("original"), original.IsSmartTracEnabled)
		{
			// The module type and sample changer flag are readonly, so they can only be taken over
			// here, inside a constructor.
			_dosingModuleType = original._dosingModuleType;
			_isSampleChangerAvailable = original._isSampleChangerAvailable;

			_automatedDosingMethodComponentFactory =
				original._automatedDosingMethodComponentFactory;
			_powderDosingToleranceProfileConfiguration =
				original._powderDosingToleranceProfileConfiguration;
			_liquidDosingToleranceProfileConfiguration =
				original._liquidDosingToleranceProfileConfiguration;
			// The remaining configurations are read through the public properties, whose getters
			// return the same fields.
			_antistaticConfiguration = original.AntistaticConfiguration;
			_autoCompleteConfiguration = original.AutomaticTaskCompletionConfiguration;
			_dosingPositionConfiguration = original.DosingPositionConfiguration;
			_rfidTagFieldConfiguration = original.RfidTagFieldConfiguration;
			_taskStatisticsConfiguration = original.TaskStatisticsConfiguration;

			// Every constructor sets the units provider from the powder profile, never from the
			// liquid one.
			AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;

			// Comes last, so it runs only after every field and the units provider are assigned.
			EnsureUnchangedRecursively();
		}

		/// <remarks>
		/// Warning: Virtual members are called by this constructor.
		/// </remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Microsoft.Usage",
			"CA2214:DoNotCallOverridableMethodsInConstructors"
		)]
		public AutomatedDosingMethod(MethodEntity entity,
			IEnumerable<ItemTemplateEntity> templates,
			IMethodComponentFactory methodComponentFactory,
			IMethodConfigurationFactory methodConfigurationFactory,
			IAlibiMemoryService alibiMemoryService, ILoadcellSettings loadcellSettings,
			IDaVinciApplication daVinciApplication, IPermissionService permissionService,
			ILockTransactionScopeFactory lockTransactionScopeFactory,
			IMethodDal methodDataAccessLayer, ILocalization localization,
			DosingModuleType dosingModuleType, bool isSampleChangerAvailable)
			: base(entity, methodConfigurationFactory, alibiMemoryService, loadcellSettings,
				daVinciApplication, permissionService, lockTransactionScopeFactory,
				methodDataAccessLayer, localization)
		{
			// Assigning the IMethodComponentFactory parameter to this field compiles only because
			// that interface converts implicitly to IAutomatedDosingMethodComponentFactory.
			_automatedDosingMethodComponentFactory = methodComponentFactory;
			_dosingModuleType = dosingModuleType;
			_isSampleChangerAvailable = isSampleChangerAvailable;

			// Both tolerance profiles are read from the loaded entity before AllowedUnitsProvider
			// is set, because the provider comes from the powder profile.
			_powderDosingToleranceProfileConfiguration =
				MethodConfigurationFactory.CreateToleranceProfileConfigurationFromEntity(Entity);
			_liquidDosingToleranceProfileConfiguration =
				MethodConfigurationFactory.
					CreateLiquidDosingToleranceProfileConfigurationFromEntity(Entity);
			AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;

			// CreateConfigurations reads entity columns and PredefinedItems. The dosing position
			// configuration is created afterwards and receives this instance and the module type.
			CreateConfigurations();
			_dosingPositionConfiguration = MethodConfigurationFactory.
				CreateDosingPositionConfiguration(this, Entity, _dosingModuleType);

			// A null template sequence skips InitializeItemTemplates entirely. An empty one still
			// calls it with an empty array.
			if(templates != null)
			{
				// Each stored template entity is wrapped as an automated dosing item template
				// bound to this method. ToArray evaluates the sequence once, before it is handed
				// over.
				var itemTemplates = templates.Select(
					tmp =>
						methodComponentFactory.CreateAutomatedDosingItemTemplate(
							tmp,
							this)).ToArray();

				InitializeItemTemplates(IsSmartTracEnabled, itemTemplates);
			}

			// The cache is refreshed only after the item templates exist.
			UpdateCache();
			EnsureUnchangedRecursively();
		}

		/// <remarks>
		/// Warning: Virtual members are called by this constructor.
		/// </remarks>
		public AutomatedDosingMethod(
			IAutomatedDosingMethodComponentFactory automatedDosingMethodComponentFactory,
			IMethodConfigurationFactory methodConfigurationFactory,
			IAlibiMemoryService alibiMemoryService, ILoadcellSettings loadcellSettings,
			IDaVinciApplication daVinciApplication, IPermissionService permissionService,
			ILockTransactionScopeFactory lockTransactionScopeFactory,
			IMethodDal methodDataAccessLayer, ILocalization localization,
			DosingModuleType dosingModuleType, bool isSampleChangerAvailable)
			: base(
				CreateAndInitializeDefaultEntity(daVinciApplication.GuiUser),
				methodConfigurationFactory, alibiMemoryService, loadcellSettings,
				daVinciApplication, permissionService, lockTransactionScopeFactory,
				methodDataAccessLayer, localization)
		{
			// The base constructor has already received a fresh default entity from
			// CreateAndInitializeDefaultEntity, so the configurations below come from the
			// factory's Default methods, not from stored columns.
			_automatedDosingMethodComponentFactory = automatedDosingMethodComponentFactory.ThrowIfNull(
				"automatedDosingMethodComponentFactory");

			_dosingModuleType = dosingModuleType;
			_isSampleChangerAvailable = isSampleChangerAvailable;

			_powderDosingToleranceProfileConfiguration =
				MethodConfigurationFactory.CreateDefaultToleranceProfileConfiguration(Entity);
			_liquidDosingToleranceProfileConfiguration =
				MethodConfigurationFactory.
					CreateDefaultLiquidDosingToleranceProfileConfiguration(Entity);
			AllowedUnitsProvider = _powderDosingToleranceProfileConfiguration.ToleranceProfile;

			CreateConfigurations();
			_dosingPositionConfiguration =
				MethodConfigurationFactory.CreateDefaultDosingPositionConfiguration(this);

			// Only this new-method path fills the entity's protocol section settings with
			// defaults. The loading constructor keeps whatever the entity already holds.
			InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();

			// A new method starts with exactly one default item template bound to this instance.
			IInternalWeighingItemTemplate itemTemplate =
				automatedDosingMethodComponentFactory.CreateAutomatedDosingItemTemplate(this);
			InitializeItemTemplates(IsSmartTracEnabled, itemTemplate);

			UpdateCache();
			// Invalid units are updated here and not in the loading constructor.
			UpdateInvalidUnits();
			EnsureUnchangedRecursively();
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Builds the antistatic, automatic task completion, task statistics and RFID
		/// configurations from Entity. The completion configuration also depends on
		/// PredefinedItems, so that value must already be readable from the base class.
		/// </summary>
		private void CreateConfigurations()
		{
			_antistaticConfiguration = MethodConfigurationFactory.CreateAntistaticConfiguration(Entity);
			_autoCompleteConfiguration =
				MethodConfigurationFactory.CreateAutomaticTaskCompletionConfiguration(Entity, PredefinedItems);
			_taskStatisticsConfiguration =
				MethodConfigurationFactory.CreateTaskStatisticsConfigurationForDosing(Entity);
			CreateRfidTagFieldConfiguration();
		}

		/// <summary>
		/// Entity columns Int5, Int6 and Int7 hold the tag field chosen for result IDs 1 to 3 as
		/// enum integers. A null column becomes the enum's zero value. The
		/// RfidTagFieldConfiguration setter writes the same three columns back.
		/// </summary>
		private void CreateRfidTagFieldConfiguration()
		{
			IdentifierRfidTagField resultId1RfidTagField =
				(IdentifierRfidTagField)(Entity.Int5 ?? 0);
			IdentifierRfidTagField resultId2RfidTagField =
				(IdentifierRfidTagField)(Entity.Int6 ?? 0);
			IdentifierRfidTagField resultId3RfidTagField =
				(IdentifierRfidTagField)(Entity.Int7 ?? 0);

			_rfidTagFieldConfiguration = new RfidTagFieldConfiguration(
				AvailableRfidTagFields, resultId1RfidTagField, resultId2RfidTagField,
				resultId3RfidTagField);
		}

		#endregion Methods

		#region Properties

		/// <summary>
		/// The setter derives a new configuration through ChangeToleranceProfile and stores it in
		/// the powder field. The liquid profile and AllowedUnitsProvider are not touched.
		/// </summary>
		public override IToleranceProfile ToleranceProfile
		{
			get
			{
				return ToleranceProfileConfiguration.ToleranceProfile;
			}

			set
			{
				ToleranceProfileConfiguration toleranceProfileConfiguration =
					ToleranceProfileConfiguration.ChangeToleranceProfile(value);
				SetToleranceProfileConfiguration(ref _powderDosingToleranceProfileConfiguration,
					toleranceProfileConfiguration);
			}
		}

		/// <summary>
		/// Automated dosing methods can always be saved as predefined.
		/// </summary>
		public override bool CanBeSavedAsPredefined
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Reads and writes the base's persisted flag and is read by CreateConfigurations during
		/// construction. Setting the current value does nothing. Otherwise the flag is stored and
		/// the automatic task completion configuration is replaced, so its configurable setting
		/// follows the new value.
		/// </summary>
		public sealed override bool PredefinedItems
		{
			get
			{
				return PersistedPredefinedItems;
			}

			set
			{
				if(value == PersistedPredefinedItems)
				{
					return;
				}

				PersistedPredefinedItems = value;
				AutomaticTaskCompletionConfiguration =
					AutomaticTaskCompletionConfiguration.ChangeAutomaticTaskCompletionConfigurable(
						value);
			}
		}

		/// <summary>
		/// Always true. The constructors pass it to InitializeItemTemplates, and the copy
		/// constructor forwards it to the base.
		/// </summary>
		public sealed override bool IsSmartTracEnabled
		{
			get
			{
				return true;
			}
		}

		public bool IsSampleChangerAvailable
		{
			get
			{
				return _isSampleChangerAvailable;
			}
		}

		/// <summary>
		/// Stored in Int12, and a null column reads as 30. The setter first checks definability, so
		/// it throws InvalidOperationException even when the value is unchanged. It then skips
		/// equal values, checks write access, validates, writes and registers the change. Example:
		/// with Int12 null, setting 30 stops after the definability check.
		/// </summary>
		public int NumberOfSamples
		{
			get
			{
				return Entity.Int12 ?? 30;
			}

			set
			{
				if(IsNumberOfSamplesDefinable == false)
				{
					throw new InvalidOperationException(
						"Number of samples can only be set when method is adHoc and sample changer is available!");
				}

				int currentValue = NumberOfSamples;
				if(currentValue != value)
				{
					CheckWriteAccess();

					string errorMessage = MethodsValidation.ValidateDosingNumberOfSamples(value);
					if(string.IsNullOrEmpty(errorMessage) == false)
					{
						throw new ArgumentOutOfRangeException("value", errorMessage);
					}

					Entity.Int12 = value;
					RegisterChange("NumberOfSamples", currentValue, value);
				}
			}
		}

		/// <summary>
		/// True only for ad hoc methods (items not predefined) on a device that has a sample
		/// changer.
		/// </summary>
		public bool IsNumberOfSamplesDefinable
		{
			get
			{
				return PredefinedItems == false && _isSampleChangerAvailable;
			}
		}

		/// <summary>
		/// The dosing position can be configured only when the module is a dosing head.
		/// </summary>
		public bool IsDosingPositionConfigurable
		{
			get
			{
				return _dosingModuleType == DosingModuleType.DosingHead;
			}
		}

		/// <summary>
		/// Builds a new list on each call, with FromRfidTag ahead of the base modes.
		/// </summary>
		public override IEnumerable<IdentifierSuffix> AvailableResultIdModes
		{
			get
			{
				List<IdentifierSuffix> result = new List<IdentifierSuffix>{IdentifierSuffix.FromRfidTag};
				result.AddRange(base.AvailableResultIdModes);
				return result;
			}
		}

		/// <summary>
		/// Only Substance and LotName are offered as RFID tag sources for result IDs.
		/// </summary>
		private static IEnumerable<IdentifierRfidTagField> AvailableRfidTagFields
		{
			get
			{
				List<IdentifierRfidTagField> result = new List<IdentifierRfidTagField>{
					IdentifierRfidTagField.Substance,
					IdentifierRfidTagField.LotName
				};

				return result;
			}
		}

		/// <summary>
		/// Both the getter and setter work on the powder profile field; the ToleranceProfile setter
		/// goes through the same helper.
		/// </summary>
		public ToleranceProfileConfiguration ToleranceProfileConfiguration
		{
			get
			{
				return _powderDosingToleranceProfileConfiguration;
			}

			set
			{
				SetToleranceProfileConfiguration(
					ref _powderDosingToleranceProfileConfiguration,
					value);
			}
		}

		/// <summary>
		/// The liquid profile has a separate setter helper and does not feed AllowedUnitsProvider.
		/// </summary>
		public ToleranceProfileConfiguration LiquidDosingToleranceProfileConfiguration
		{
			get
			{
				return _liquidDosingToleranceProfileConfiguration;
			}

			set
			{
				SetLiquidDosingToleranceProfileConfiguration(
					ref _liquidDosingToleranceProfileConfiguration,
					value);
			}
		}

		public AntistaticConfiguration AntistaticConfiguration
		{
			get
			{
				return _antistaticConfiguration;
			}

			set
			{
				SetAntistaticConfiguration(ref _antistaticConfiguration, value);
			}
		}

		public AutomaticTaskCompletionConfiguration AutomaticTaskCompletionConfiguration
		{
			get
			{
				return _autoCompleteConfiguration;
			}

			set
			{
				SetAutomaticTaskCompletionConfiguration(
					ref _autoCompleteConfiguration,
					value);
			}
		}

		public DosingPositionConfiguration DosingPositionConfiguration
		{
			get
			{
				return _dosingPositionConfiguration;
			}

			set
			{
				SetDosingPositionConfiguration(
					ref _dosingPositionConfiguration,
					value);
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
				SetTaskStatisticsConfiguration(
					ref _taskStatisticsConfiguration,
					value);
			}
		}

		/// <summary>
		/// An equal configuration is ignored. Otherwise write access is checked before the three
		/// entity columns are written. A change is then registered for each result ID slot that
		/// differs. For example, if only slot 2 changes, only ResultId2RfidTagField is registered.
		/// </summary>
		public RfidTagFieldConfiguration RfidTagFieldConfiguration
		{
			get
			{
				return _rfidTagFieldConfiguration;
			}

			set
			{
				if(_rfidTagFieldConfiguration.Equals(value))
				{
					return;
				}

				CheckWriteAccess();

				Entity.Int5 = (int)value.ResultId1RfidTagField;
				Entity.Int6 = (int)value.ResultId2RfidTagField;
				Entity.Int7 = (int)value.ResultId3RfidTagField;

				if(_rfidTagFieldConfiguration.ResultId1RfidTagField != value.ResultId1RfidTagField)
				{
					RegisterChange(
						"ResultId1RfidTagField",
						_rfidTagFieldConfiguration.ResultId1RfidTagField,
						value.ResultId1RfidTagField,
						false);
				}

				if(_rfidTagFieldConfiguration.ResultId2RfidTagField != value.ResultId2RfidTagField)
				{
					RegisterChange(
						"ResultId2RfidTagField",
						_rfidTagFieldConfiguration.ResultId2RfidTagField,
						value.ResultId2RfidTagField,
						false);
				}

				if(_rfidTagFieldConfiguration.ResultId3RfidTagField != value.ResultId3RfidTagField)
				{
					RegisterChange(
						"ResultId3RfidTagField",
						_rfidTagFieldConfiguration.ResultId3RfidTagField,
						value.ResultId3RfidTagField,
						false);
				}

				// The field is replaced only after the three comparisons, because they read the
				// old values from it.
				_rfidTagFieldConfiguration = value;

				OnPropertyChanged("RfidTagFieldConfiguration");
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// The template is built by the stored factory and its invalid units are updated against
		/// the method's current display units. ResetChanged then lets it start out unmodified.
		/// </summary>
		public override IWeighingItemTemplate CreateItemTemplate()
		{
			IInternalWeighingItemTemplate template = _automatedDosingMethodComponentFactory.
				CreateAutomatedDosingItemTemplate(this);
			template.UpdateInvalidUnits(AvailableDisplayUnits);
			template.ResetChanged();
			return template;
		}

		/// <summary>
		/// Goes through the private copy constructor, which takes the field values of this
		/// instance.
		/// </summary>
		public override object Clone()
		{
			return new AutomatedDosingMethod(this);
		}

		/// <summary>
		/// The custom units are removed from both display and info units for this method.
		/// </summary>
		protected override IEnumerable<WeightUnit> BuildDisplayUnits()
		{
			return base.BuildDisplayUnits().Where(
				u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
		}

		/// <summary>
		/// Info units drop Custom1 and Custom2 in the same way as display units.
		/// </summary>
		protected override IEnumerable<WeightUnit> BuildInfoUnits()
		{
			return base.BuildInfoUnits().Where(
				u => u != WeightUnit.Custom1 && u != WeightUnit.Custom2);
		}

		/// <summary>
		/// Static because the public constructor calls it in its base(...) argument list, before
		/// the instance exists. After the shared defaults and label defaults are applied,
		/// dosing-specific values override them: one result ID, one task ID, the brace-wrapped name
		/// tokens shown, and antistatic detect mode 0.
		/// </summary>
		private static MethodEntity CreateAndInitializeDefaultEntity(IUser guiUser)
		{
			MethodEntity methodEntity = new MethodEntity();
			InitializeDefaultEntity(methodEntity, guiUser);
			InitializeEntityDefaultsForLabelConfiguration(
				methodEntity,
				GetDefaultTaskLabelConfiguration(),
				GetDefaultItemLabelConfiguration());

			methodEntity.MethodType = (int)MethodType.AutomatedDosing;
			methodEntity.ResultIdCount = 1;
			methodEntity.ResultIdName1 = "{AutomatedDosingResultIdName1}";
			methodEntity.ResultIdName2 = "{AutomatedDosingResultIdName2}";
			methodEntity.ResultIdName3 = "{AutomatedDosingResultIdName3}";
			methodEntity.TaskIdCount = 1;
			methodEntity.TaskIdName1 = "{AutomatedDosingTaskIdName1}";
			methodEntity.TaskIdName2 = "{AutomatedDosingTaskIdName2}";
			methodEntity.TaskIdName3 = "{AutomatedDosingTaskIdName3}";
			methodEntity.AntistaticStaticDetectMode = 0;

			return methodEntity;
		}

		/// <summary>
		/// The text and barcode slots 0 to 4 hold the same fields, with slot 3 left empty. A tab
		/// separates barcode fields, and one label is printed.
		/// </summary>
		private static LabelConfiguration<LabelFieldId> GetDefaultTaskLabelConfiguration()
		{
			LabelConfiguration<LabelFieldId> config =
				new LabelConfiguration<LabelFieldId>(AllLabelFields);
			config.SetTextFieldId(0, LabelFieldId.MethodName);
			config.SetTextFieldId(1, LabelFieldId.TaskId1);
			config.SetTextFieldId(2, LabelFieldId.CurrentUser);
			config.SetTextFieldId(3, LabelFieldId.Empty);
			config.SetTextFieldId(4, LabelFieldId.PrintDateTime);

			config.SetBarcodeFieldId(0, LabelFieldId.MethodName);
			config.SetBarcodeFieldId(1, LabelFieldId.TaskId1);
			config.SetBarcodeFieldId(2, LabelFieldId.CurrentUser);
			config.SetBarcodeFieldId(3, LabelFieldId.Empty);
			config.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);

			config.TemplateId = LabelTemplateId.Type1;
			config.BarcodeDelimiter = '\t';
			config.LabelPrintCount = 1;

			return config;
		}

		/// <summary>
		/// Uses the same layout as the task label, but slot 0 shows the dosing head substance, and
		/// slots 1 to 3 show result ID 1, the weight and the quick state.
		/// </summary>
		private static LabelConfiguration<LabelFieldId> GetDefaultItemLabelConfiguration()
		{
			LabelConfiguration<LabelFieldId> config =
				new LabelConfiguration<LabelFieldId>(AllLabelFields);
			config.SetTextFieldId(0, LabelFieldId.DosingHeadInfoSubstance);
			config.SetTextFieldId(1, LabelFieldId.ResultId1);
			config.SetTextFieldId(2, LabelFieldId.Weight);
			config.SetTextFieldId(3, LabelFieldId.QuickState);
			config.SetTextFieldId(4, LabelFieldId.PrintDateTime);

			config.SetBarcodeFieldId(0, LabelFieldId.DosingHeadInfoSubstance);
			config.SetBarcodeFieldId(1, LabelFieldId.ResultId1);
			config.SetBarcodeFieldId(2, LabelFieldId.Weight);
			config.SetBarcodeFieldId(3, LabelFieldId.QuickState);
			config.SetBarcodeFieldId(4, LabelFieldId.PrintDateTime);

			config.TemplateId = LabelTemplateId.Type1;
			config.BarcodeDelimiter = '\t';
			config.LabelPrintCount = 1;

			return config;
		}

		/// <summary>
		/// The statistic label fields are offered only when task statistics are enabled, and they
		/// are placed ahead of the base fields. This reads _taskStatisticsConfiguration, which
		/// CreateConfigurations assigns.
		/// </summary>
		protected override IList<LabelFieldId> GetAvailableTaskFields()
		{
			List<LabelFieldId> ret;

			if(_taskStatisticsConfiguration.IsTaskStatisticEnabled)
			{
				ret = new List<LabelFieldId>
				{
					LabelFieldId.NumberOfItemsUsedForStatistics,
					LabelFieldId.Sum,
					LabelFieldId.Minimum,
					LabelFieldId.Maximum,
					LabelFieldId.Range,
					LabelFieldId.Average,
					LabelFieldId.StandardDeviation,
					LabelFieldId.RelativeStandardDeviation,
					LabelFieldId.AverageDosingTime
				};
			}
			else
			{
				ret = new List<LabelFieldId>();
			}

			ret.AddRange(base.GetAvailableTaskFields());
			return ret;
		}

		/// <summary>
		/// The dosing, tolerance and dosing head fields come first, then SamplePosition if a sample
		/// changer exists, then the base fields.
		/// </summary>
		protected override IList<LabelFieldId> GetAvailableItemFields()
		{
			List<LabelFieldId> ret = new List<LabelFieldId>
			{
				LabelFieldId.TargetWeight,
				LabelFieldId.UpperTolerance,
				LabelFieldId.LowerTolerance,
				LabelFieldId.InTolerance,
				LabelFieldId.Weight,
				LabelFieldId.TareWeight,
				LabelFieldId.DosingDuration,

				LabelFieldId.DosingHeadInfoSubstance,
				LabelFieldId.DosingHeadInfoLotId,
				LabelFieldId.DosingHeadInfoFillingDate,
				LabelFieldId.DosingHeadInfoExpiryDate,
				LabelFieldId.DosingHeadInfoId1,
				LabelFieldId.DosingHeadInfoId2,
				LabelFieldId.DosingHeadInfoId3
			};

			if(_isSampleChangerAvailable)
			{
				ret.Add(LabelFieldId.SamplePosition);
			}

			ret.AddRange(base.GetAvailableItemFields());
			return ret;
		}

		/// <summary>
		/// The liquid tolerance profile part is placed ahead of the base quality parts.
		/// </summary>
		protected override ReadOnlyCollection<MethodProtocolPart> AvailableQualityParts
		{
			get
			{
				List<MethodProtocolPart> result = new List<MethodProtocolPart>
				{
					MethodProtocolPart.ToleranceProfileLiquid
				};
				result.AddRange(base.AvailableQualityParts);
				return new ReadOnlyCollection<MethodProtocolPart>(result);
			}
		}

		/// <summary>
		/// Dosing duration and info weight are placed ahead of the base result parts.
		/// </summary>
		protected override ReadOnlyCollection<MethodProtocolPart> AvailableResultParts
		{
			get
			{
				List<MethodProtocolPart> result = new List<MethodProtocolPart>
				{
					MethodProtocolPart.DosingDuration,
					MethodProtocolPart.InfoWeight
				};
				result.AddRange(base.AvailableResultParts);
				return new ReadOnlyCollection<MethodProtocolPart>(result);
			}
		}

		/// <summary>
		/// Unlike the task label fields, these statistic task parts are offered whether or not task
		/// statistics are enabled.
		/// </summary>
		protected override ReadOnlyCollection<MethodProtocolPartTask> AvailableTaskParts
		{
			get
			{
				List<MethodProtocolPartTask> result = new List<MethodProtocolPartTask>
				{
					MethodProtocolPartTask.NumberOfItemsUsedForStatistics,
					MethodProtocolPartTask.Sum,
					MethodProtocolPartTask.Minimum,
					MethodProtocolPartTask.Maximum,
					MethodProtocolPartTask.Range,
					MethodProtocolPartTask.Average,
					MethodProtocolPartTask.StandardDeviation,
					MethodProtocolPartTask.RelativeStandardDeviation,
					MethodProtocolPartTask.AverageDosingTime
				};
				result.AddRange(base.AvailableTaskParts);
				return new ReadOnlyCollection<MethodProtocolPartTask>(result);
			}
		}

		/// <summary>
		/// These are the parts of the extra DosingHead protocol section added in
		/// CreateProtocolSectionConfigurations.
		/// </summary>
		private static ReadOnlyCollection<MethodProtocolPartItem>
			AvailableDosingHeadParts
		{
			get
			{
				var result = new List<MethodProtocolPartItem>
				{
					MethodProtocolPartItem.DosingHeadInfoSubstance,
					MethodProtocolPartItem.DosingHeadInfoLotId,
					MethodProtocolPartItem.DosingHeadInfoFillingDate,
					MethodProtocolPartItem.DosingHeadInfoExpiryDate,
					MethodProtocolPartItem.DosingHeadInfoLabelAndValue1,
					MethodProtocolPartItem.DosingHeadInfoLabelAndValue2,
					MethodProtocolPartItem.DosingHeadInfoLabelAndValue3,
					MethodProtocolPartItem.DosingHeadInfoMolarMass,
					MethodProtocolPartItem.DosingHeadInfoPurity,
					MethodProtocolPartItem.DosingHeadInfoDensityOfLiquid,
					MethodProtocolPartItem.DosingHeadInfoHeadType,
					MethodProtocolPartItem.DosingHeadInfoHeadId
				};
				return new ReadOnlyCollection<MethodProtocolPartItem>(result);
			}
		}

		/// <summary>
		/// Sample position is listed only when a sample changer exists, after the target tolerances
		/// and tolerance state parts and before the base parts.
		/// </summary>
		protected override ReadOnlyCollection
			<MethodProtocolPartItem> AvailableItemParts
		{
			get
			{
				var result = new List<MethodProtocolPartItem>
				{
					MethodProtocolPartItem.TargetTolerances,
					MethodProtocolPartItem.ToleranceState
				};
				if(_isSampleChangerAvailable)
				{
					result.Add(MethodProtocolPartItem.SamplePosition);
				}
				result.AddRange(base.AvailableItemParts);
				return new ReadOnlyCollection
					<MethodProtocolPartItem>(result);
			}
		}

		/// <summary>
		/// Appends the DosingHead section after every section the base class creates.
		/// </summary>
		protected override List
			<IProtocolSectionConfiguration<MethodProtocolSection>>
			CreateProtocolSectionConfigurations()
		{
			var protocolSectionConfigurations =
				base.CreateProtocolSectionConfigurations();

			var dosingHeadframework =
				CreateProtocolSectionConfiguration(MethodProtocolSection.DosingHead,
					AvailableDosingHeadParts);
			protocolSectionConfigurations.Add(dosingHeadframework);

			return protocolSectionConfigurations;
		}

		/// <summary>
		/// Handles only the Item section: the SamplePosition part defaults to enabled exactly when
		/// a sample changer is available. Other sections get nothing here, and the base
		/// implementation is not called.
		/// </summary>
		protected override void SetProtocolSectionConfigurationToDefault(ProtocolConfigurator configurator,
			MethodProtocolSection section)
		{
			switch(section)
			{
				case MethodProtocolSection.Item:
					configurator.AddPart(MethodProtocolPartItem.SamplePosition,
						_isSampleChangerAvailable);
					break;
			}
		}

		#endregion Methods
	}
}
