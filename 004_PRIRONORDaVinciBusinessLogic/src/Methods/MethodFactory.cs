/*
 * Builds the weighing method objects for nine method types, either as new methods or restored from
 * a stored MethodEntity plus its item templates. The constructor keeps twelve injected services,
 * and every created method gets references to the same configuration factory, alibi memory
 * service, loadcell settings, application, permission service, lock scope factory, data access
 * layer and localization. Most create calls cast the one component factory to a method-specific
 * interface, so the injected object has to implement each of those interfaces or that call throws
 * InvalidCastException. The weighing, dosing module and sample changer services are never handed
 * on whole; only one member of each is passed to the methods that need it.
 */
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Database.Serialization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	internal class MethodFactory : IInternalMethodFactory
	{
		/// <summary>
		/// Set once in the constructor and never reassigned, so method objects from separate create
		/// calls hold the same service instances.
		/// </summary>
		private readonly IDaVinciApplication _daVinciApplication;
		private readonly ILoadcellSettings _loadcellSettings;
		private readonly IMethodComponentFactory _methodComponentFactory;
		private readonly IMethodConfigurationFactory _methodConfigurationFactory;
		private readonly IWeighingService _weighingService;
		private readonly IAlibiMemoryService _alibiMemoryService;
		private readonly IPermissionService _permissionService;
		private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
		private readonly IMethodDal _methodDataAccessLayer;
		private readonly ILocalization _localization;
		private readonly IDosingModuleService _dosingModuleService;
		private readonly ISampleChangerService _sampleChangerService;

		[SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
		public MethodFactory(IDaVinciApplication daVinciApplication, ILoadcellSettings loadcellSettings,
			IMethodComponentFactory methodComponentFactory,
			IMethodConfigurationFactory methodConfigurationFactory,
			IWeighingService weighingService,
			IAlibiMemoryService alibiMemoryService, IPermissionService permissionService,
			ILockTransactionScopeFactory lockTransactionScopeFactory, IMethodDal methodDataAccessLayer, ILocalization localization,
			IDosingModuleService dosingModuleService, ISampleChangerService sampleChangerService)
		{
			// ParameterHelper.ThrowIfNull hands its argument back, so checking and storing happen
			// in one step; every dependency goes through it, including those only a few methods
			// use, such as the dosing and sample changer services.
			_daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
			_loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
			_methodComponentFactory = ParameterHelper.ThrowIfNull(methodComponentFactory, "methodComponentFactory");
			_methodConfigurationFactory = ParameterHelper.ThrowIfNull(methodConfigurationFactory, "methodConfigurationFactory");
			_weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
			_alibiMemoryService = ParameterHelper.ThrowIfNull(alibiMemoryService, "alibiMemoryService");
			_permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
			_lockTransactionScopeFactory = ParameterHelper.ThrowIfNull(lockTransactionScopeFactory, "lockTransactionScopeFactory");
			_methodDataAccessLayer = ParameterHelper.ThrowIfNull(methodDataAccessLayer, "daVinciDatabase");
			_localization = ParameterHelper.ThrowIfNull(localization, "localization");
			_dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
			_sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
		}

		#region IMethodFactory Implementation

		/// <summary>
		/// General Weighing is the only method given the weighing service's
		/// IsCreateMeanValueResultAvailable; the matching branch in CreateMethodFromEntity passes
		/// the same member, so new and restored methods are built with the same setting.
		/// </summary>
		public IGeneralWeighingMethod CreateGeneralWeighingMethod()
		{
			var method = new GeneralWeighingMethod((IGeneralWeighingMethodComponentFactory) _methodComponentFactory,
				_methodConfigurationFactory, _weighingService.IsCreateMeanValueResultAvailable,
				_alibiMemoryService, _loadcellSettings, _daVinciApplication, _permissionService,
				_lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
			return method;
		}

		/// <summary>
		/// SimpleFormulationMethod takes the loadcell settings first, ahead of the component
		/// factory, unlike the other method constructors; keep that order when adding parameters.
		/// </summary>
		public ISimpleFormulationMethod CreateSimpleFormulationMethod()
		{
			var method = new SimpleFormulationMethod(_loadcellSettings, (ISimpleFormulationMethodComponentFactory) _methodComponentFactory, _methodConfigurationFactory, _alibiMemoryService, _daVinciApplication, _permissionService, _lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
			return method;
		}

		public IPieceCountingMethod CreatePieceCountingMethod()
		{
			// The component factory cast happens at each call, so a factory object lacking
			// IPieceCountingMethodComponentFactory fails only when this method is first requested.
			var method = new PieceCountingMethod((IPieceCountingMethodComponentFactory) _methodComponentFactory,
				_methodConfigurationFactory, _alibiMemoryService, _loadcellSettings,
				_daVinciApplication, _permissionService, _lockTransactionScopeFactory,
				_methodDataAccessLayer, _localization);
			return method;
		}

		public IIntervalWeighingMethod CreateIntervalWeighingMethod()
		{
			var method = new IntervalWeighingMethod((IIntervalWeighingMethodComponentFactory) _methodComponentFactory,
				_methodConfigurationFactory, _alibiMemoryService, _loadcellSettings,
				_daVinciApplication, _permissionService, _lockTransactionScopeFactory,
				_methodDataAccessLayer, _localization);
			return method;
		}

		public ITitrationMethod CreateTitrationMethod()
		{
			var method = new TitrationMethod((ITitrationMethodComponentFactory) _methodComponentFactory,
				_methodConfigurationFactory, _alibiMemoryService, _loadcellSettings,
				_daVinciApplication, _permissionService, _lockTransactionScopeFactory,
				_methodDataAccessLayer, _localization);
			return method;
		}

		public IDensityDeterminationMethod CreateDensityDeterminationMethod()
		{
			var method = new DensityDeterminationMethod(
				(IDensityDeterminationMethodComponentFactory) _methodComponentFactory, _methodConfigurationFactory,
				_alibiMemoryService, _loadcellSettings, _daVinciApplication, _permissionService,
				_lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
			return method;
		}

		public IAutomatedDosingMethod CreateAutomatedDosingMethod()
		{
			// Automated Dosing and Solution are the only methods given the dosing module type and
			// whether a sample changer is present, both taken from their services during this
			// call.
			var method = new AutomatedDosingMethod((IAutomatedDosingMethodComponentFactory) _methodComponentFactory,
				_methodConfigurationFactory, _alibiMemoryService, _loadcellSettings,
				_daVinciApplication,
				_permissionService, _lockTransactionScopeFactory, _methodDataAccessLayer, _localization, _dosingModuleService.ModuleType,
				_sampleChangerService.IsSampleChangerAvailable);
			return method;
		}

		public ISolutionMethod CreateSolutionMethod()
		{
			var method = new SolutionMethod((ISolutionMethodComponentFactory) _methodComponentFactory, _methodConfigurationFactory,
				_alibiMemoryService, _loadcellSettings, _daVinciApplication, _permissionService, _lockTransactionScopeFactory, _methodDataAccessLayer, _localization,
				_dosingModuleService.ModuleType, _sampleChangerService.IsSampleChangerAvailable);
			return method;
		}

		public ISqcWeighingMethod CreateSqcWeighingMethod()
		{
			// SqcWeighingMethod takes the cast component factory as its last argument instead of
			// its first.
			var method = new SqcWeighingMethod(_methodConfigurationFactory,
				_alibiMemoryService, _loadcellSettings, _daVinciApplication,
				_permissionService,
				_lockTransactionScopeFactory, _methodDataAccessLayer, _localization, (ISqcWeighingMethodComponentFactory) _methodComponentFactory);
			return method;
		}

		/// <summary>
		/// Rebuilds a stored method: the entity's MethodType value picks the concrete class, and
		/// the entity and templates go to that class's restoring constructor together with the same
		/// services the matching Create method passes. Only the entity is checked; templates are
		/// handed on as given.
		/// </summary>
		public IWeighingMethod CreateMethodFromEntity(MethodEntity entity, IEnumerable<ItemTemplateEntity> templates)
		{
			ParameterHelper.ThrowIfNull(entity, "entity");

			IWeighingMethod weighingMethod;
			// An enum cast does not validate, so a stored value with no matching MethodType member
			// still converts and ends in the default branch.
			switch ((MethodType) entity.MethodType)
			{
				case MethodType.GeneralWeighing:
					weighingMethod = new GeneralWeighingMethod(entity, templates, (IGeneralWeighingMethodComponentFactory) _methodComponentFactory,
						_methodConfigurationFactory, _weighingService.IsCreateMeanValueResultAvailable,
						_alibiMemoryService,
						_loadcellSettings, _daVinciApplication, _permissionService, _lockTransactionScopeFactory,
						_methodDataAccessLayer, _localization);
					break;
				case MethodType.SimpleFormulation:
					weighingMethod = new SimpleFormulationMethod(_loadcellSettings, entity, templates, (ISimpleFormulationMethodComponentFactory) _methodComponentFactory, _methodConfigurationFactory,
						_alibiMemoryService,
						_daVinciApplication, _permissionService, _lockTransactionScopeFactory,
						_methodDataAccessLayer, _localization);
					break;
				case MethodType.PieceCounting:
					weighingMethod = new PieceCountingMethod(entity, templates, (IPieceCountingMethodComponentFactory) _methodComponentFactory,
						_methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings, _daVinciApplication, _permissionService,
						_lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
					break;
				case MethodType.IntervalWeighing:
					weighingMethod = new IntervalWeighingMethod(entity, templates, (IIntervalWeighingMethodComponentFactory) _methodComponentFactory,
						_methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings, _daVinciApplication, _permissionService,
						_lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
					break;
				case MethodType.Titration:
					weighingMethod = new TitrationMethod(entity, templates, (ITitrationMethodComponentFactory) _methodComponentFactory,
						_methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings, _daVinciApplication, _permissionService,
						_lockTransactionScopeFactory, _methodDataAccessLayer, _localization);
					break;
				case MethodType.DensityDetermination:
					weighingMethod = new DensityDeterminationMethod(entity, templates, (IDensityDeterminationMethodComponentFactory) _methodComponentFactory,
						_methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings,
						_daVinciApplication, _permissionService, _lockTransactionScopeFactory,
						_methodDataAccessLayer, _localization);
					break;
				case MethodType.AutomatedDosing:
					// Unlike CreateAutomatedDosingMethod, the component factory is passed without
					// a cast here, so this restoring constructor accepts the general
					// IMethodComponentFactory; the Solution branch below does the same.
					weighingMethod = new AutomatedDosingMethod(entity, templates, _methodComponentFactory,
						_methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings, _daVinciApplication,
						_permissionService, _lockTransactionScopeFactory, _methodDataAccessLayer, _localization, _dosingModuleService.ModuleType,
						_sampleChangerService.IsSampleChangerAvailable);
					break;
				case MethodType.Solution:
					weighingMethod = new SolutionMethod(entity, templates, _methodComponentFactory, _methodConfigurationFactory,
						_alibiMemoryService, _loadcellSettings,
						_daVinciApplication, _permissionService, _lockTransactionScopeFactory, _methodDataAccessLayer, _localization, _dosingModuleService.ModuleType,
						_sampleChangerService.IsSampleChangerAvailable);
					break;
				case MethodType.Sqc:
					// The Sqc restoring constructor takes the templates near the end, after
					// localization, rather than right after the entity.
					weighingMethod = new SqcWeighingMethod(entity, _methodConfigurationFactory, _alibiMemoryService,
						_loadcellSettings, _daVinciApplication, _permissionService,
						_lockTransactionScopeFactory, _methodDataAccessLayer, _localization, templates, (ISqcWeighingMethodComponentFactory) _methodComponentFactory);
					break;
				default:
					// Reached for any stored type value without a case above, for example an enum
					// member added later but not handled here; the message carries the value as it
					// is held in the entity.
					throw new NotSupportedException("Unknown method type: " + entity.MethodType);
			}

			return weighingMethod;
		}

		#endregion
	}
}
