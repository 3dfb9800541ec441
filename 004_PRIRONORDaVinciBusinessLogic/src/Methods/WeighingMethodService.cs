using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Keeps the active weighing methods: loads them from the database on activation, saves new versions
    /// (the previous version is historicized), deletes methods together with their tasks and statistics.
    /// </summary>
    internal class WeighingMethodService : IInternalWeighingMethodService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(WeighingMethodService));

        /// <summary>Number of active methods that can be configured (the database generator fills up to it).</summary>
        private const int MaxMethodCount = 50;

        // Types the method type enum marks as unsupported.
        private static readonly MethodType[] UnsupportedMethodTypes = { MethodType.SimpleFormulation, MethodType.Titration, MethodType.DensityDetermination, MethodType.LiquidDosing, MethodType.AdHoc };

        private readonly object _lock = new object();
        private readonly List<IWeighingMethod> _methods = new List<IWeighingMethod>();
        private readonly IMethodDal _methodDal;
        private readonly IFactoryDefinedMethodCreator _factoryDefinedMethodCreator;
        private readonly ILockTransactionScopeFactory _transactionScopeFactory;
        private readonly MethodEntitiesCleaner _methodEntitiesCleaner;
        private readonly IInternalMethodFactory _methodFactory;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly IPermissionService _permissionService;
        private readonly ILicenseCheck _licenseCheck;
        private readonly IBatchStatisticsAccessService _batchStatisticsAccessService;
        private readonly IDosingModuleService _dosingModuleService;
        private bool _isActivated;
        private bool _disposed;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public WeighingMethodService(IMethodDal methodDal, IDaVinciApplication application, ILoadcellSettings loadcellSettings,
            IFactoryDefinedMethodCreator factoryDefinedMethodCreator, IBridgeInfo bridgeInfo, ILockTransactionScopeFactory transactionScopeFactory,
            MethodEntitiesCleaner methodEntitiesCleaner, IInternalMethodFactory methodFactory, IDaVinciWeighingService weighingService,
            IPermissionService permissionService, ILicenseCheck licenseCheck, IBatchStatisticsAccessService batchStatisticsAccessService,
            IDoorService doorService, IDosingModuleService dosingModuleService, IAlibiMemoryService alibiMemoryService)
        {
            _methodDal = ParameterHelper.ThrowIfNull(methodDal, "methodDal");
            _factoryDefinedMethodCreator = ParameterHelper.ThrowIfNull(factoryDefinedMethodCreator, "factoryDefinedMethodCreator");
            _transactionScopeFactory = ParameterHelper.ThrowIfNull(transactionScopeFactory, "transactionScopeFactory");
            _methodEntitiesCleaner = ParameterHelper.ThrowIfNull(methodEntitiesCleaner, "methodEntitiesCleaner");
            _methodFactory = ParameterHelper.ThrowIfNull(methodFactory, "methodFactory");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _licenseCheck = ParameterHelper.ThrowIfNull(licenseCheck, "licenseCheck");
            _batchStatisticsAccessService = ParameterHelper.ThrowIfNull(batchStatisticsAccessService, "batchStatisticsAccessService");
            _dosingModuleService = dosingModuleService;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region IInternalWeighingMethodService

        public EvaluateMethodUsageCallback ExtensionToEvaluateMethodUsage { private get; set; }

        public SwitchCurrentTaskToNewMethodVersionCallback ExtensionToSwitchCurrentTaskToNewMethodVersion { private get; set; }

        public PrepareDeletionOfMethodCallback ExtensionToPrepareDeletionOfMethod { private get; set; }

        public RetrieveMethodsOfTasksCallback ExtensionToRetrieveMethodsOfTasks { private get; set; }

        public bool IsImporting { get; set; }

        public IWeighingMethod LookupMethod(long methodId)
        {
            lock (_lock)
            {
                var method = _methods.FirstOrDefault(m => m.MethodId == methodId);
                if (method != null)
                {
                    return method;
                }
            }
            // Methods of tasks may be historicized versions that are not in the active list.
            if (ExtensionToRetrieveMethodsOfTasks != null)
            {
                var method = ExtensionToRetrieveMethodsOfTasks().FirstOrDefault(m => m.MethodId == methodId);
                if (method != null)
                {
                    return method;
                }
            }
            var entity = _methodDal.MethodEntityRepository.SelectByEntityId(methodId).FirstOrDefault();
            return entity == null ? null : CreateMethod(entity);
        }

        public void SaveChanges(bool removeObsoleteEntities, params IWeighingMethod[] methods)
        {
            using (var scope = _transactionScopeFactory.CreateLockTransactionScope())
            {
                foreach (var method in methods.Cast<IInternalWeighingMethod>())
                {
                    SaveMethod(method);
                }
                if (removeObsoleteEntities)
                {
                    _methodEntitiesCleaner.RemoveObsoleteEntities(methods.Cast<IInternalWeighingMethod>().Where(m => !((IWeighingMethod)m).IsDeleted));
                }
                scope.Complete();
            }
            OnMethodsChanged();
        }

        public StartMethodPreventionReason? GetMethodStartPreventionReason(IWeighingMethod weighingMethod)
        {
            var needsDosingModule = weighingMethod.MethodType == MethodType.AutomatedDosing || weighingMethod.MethodType == MethodType.Solution;
            if (needsDosingModule && (_dosingModuleService == null || !_dosingModuleService.IsAvailable))
            {
                return StartMethodPreventionReason.RequiredQuantosModuleNotAvailable;
            }
            return null;
        }

        public void EnsureReadinessAfterImport()
        {
            // Imported methods are reconstructed from their entities, so their lazily built parts exist.
            lock (_lock)
            {
                if (_isActivated)
                {
                    LoadMethods();
                }
            }
            OnMethodsChanged();
        }

        #endregion

        #region IWeighingMethodService

        public IEnumerable<IWeighingMethod> Methods
        {
            get
            {
                lock (_lock)
                {
                    return _methods.ToList();
                }
            }
        }

        public bool IsMethodLimitReached
        {
            get { return Methods.Count() >= MethodLimit; }
        }

        public int MethodLimit
        {
            get { return MaxMethodCount; }
        }

        public bool IsDynamicWeighingAvailable
        {
            get { return _weighingService.IsCreateMeanValueResultAvailable; }
        }

        public IEnumerable<MethodType> AvailableMethodTypes
        {
            get
            {
                // A type that needs a licence is offered only while the licence is there.
                return EnumHelper.GetValues<MethodType>()
                    .Where(t => !UnsupportedMethodTypes.Contains(t)
                                && DaVinciLicenseInfo.GetLicenseStateOfMethodType(t, _licenseCheck) != MethodLicenseState.NotLicensed)
                    .ToList();
            }
        }

        public bool CanConfigureMethod
        {
            get { return _permissionService.IsPermitted(Operation.ConfigureMethods); }
        }

        public void Activate()
        {
            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }
                _methodEntitiesCleaner.RemoveFinishedTasks();
                LoadMethods();
                if (_methods.Count == 0)
                {
                    // First start (or all methods deleted): the factory defined methods are created.
                    var factoryMethods = _factoryDefinedMethodCreator.CreateFactoryDefinedMethods(AvailableMethodTypes).ToArray();
                    using (var scope = _transactionScopeFactory.CreateLockTransactionScope())
                    {
                        foreach (var method in factoryMethods.Cast<IInternalWeighingMethod>())
                        {
                            method.Save(DeleteMode.Delete);
                            method.ResetChanged();
                            _methods.Add(method);
                        }
                        scope.Complete();
                    }
                }
                _permissionService.CurrentPermissionsChanged += OnCurrentPermissionsChanged;
                _isActivated = true;
            }
            OnMethodsChanged();
        }

        public void ActivateForServiceMode()
        {
            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }
                LoadMethods();
                _permissionService.CurrentPermissionsChanged += OnCurrentPermissionsChanged;
                _isActivated = true;
            }
            OnMethodsChanged();
        }

        public void Deactivate()
        {
            lock (_lock)
            {
                if (!_isActivated)
                {
                    return;
                }
                _isActivated = false;
                _permissionService.CurrentPermissionsChanged -= OnCurrentPermissionsChanged;
                ClearMethods();
            }
            OnMethodsChanged();
        }

        public bool AllowDelete(IWeighingMethod method)
        {
            if (method == null || method.LftStartup || !CanConfigureMethod)
            {
                return false;
            }
            // The method of the current task cannot be deleted.
            var usage = ExtensionToEvaluateMethodUsage == null
                ? WeighingMethodUsage.NotUsedByAnyTask
                : ExtensionToEvaluateMethodUsage(method, true);
            return usage != WeighingMethodUsage.UsedByTheCurrentTask;
        }

        public void SaveChanges(params IWeighingMethod[] methods)
        {
            SaveChanges(true, methods);
        }

        public void Delete(IWeighingMethod method)
        {
            ParameterHelper.ThrowIfNull(method, "method");
            var methods = ExtensionToPrepareDeletionOfMethod != null ? ExtensionToPrepareDeletionOfMethod(method) : new[] { method };
            using (var scope = _transactionScopeFactory.CreateLockTransactionScope())
            {
                foreach (var toDelete in methods.Cast<IInternalWeighingMethod>())
                {
                    toDelete.MarkAsDeleted();
                    toDelete.Save(DeleteMode.Delete);
                }
                _batchStatisticsAccessService.DeleteBatchStatistics(method.MethodGroup);
                scope.Complete();
            }
            lock (_lock)
            {
                _methods.RemoveAll(m => methods.Contains(m));
            }
            OnMethodsChanged();
        }

        public IWeighingMethod StartEdit(IWeighingMethod method)
        {
            var internalMethod = (IInternalWeighingMethod)ParameterHelper.ThrowIfNull(method, "method");
            var editingInstance = internalMethod.CreateEditingInstance();
            internalMethod.InitializeNewInstance(editingInstance);
            return editingInstance;
        }

        public void CancelEdit(IWeighingMethod method)
        {
            // Only an editing copy is dropped; an active method stays as it is.
            if (method != null && method.Status == MethodStatus.Editing)
            {
                method.Dispose();
            }
        }

        #endregion

        #region private

        private void SaveMethod(IInternalWeighingMethod method)
        {
            if (((IWeighingMethod)method).IsDeleted)
            {
                method.Save(DeleteMode.Delete);
                lock (_lock)
                {
                    _methods.Remove(method);
                }
                return;
            }

            IWeighingMethod previousVersion = null;
            var usage = WeighingMethodUsage.NotUsedByAnyTask;
            if (method.Status == MethodStatus.Editing)
            {
                lock (_lock)
                {
                    previousVersion = _methods.FirstOrDefault(m => m.MethodGroup == method.MethodGroup && !ReferenceEquals(m, method));
                }
                if (previousVersion != null && ExtensionToEvaluateMethodUsage != null)
                {
                    usage = ExtensionToEvaluateMethodUsage(previousVersion, false);
                }
                if (previousVersion != null)
                {
                    // The previous version stays for the tasks that use it; unused ones are removed by the cleaner.
                    var previous = (IInternalWeighingMethod)previousVersion;
                    previous.SetStatus(MethodStatus.Historicized);
                    previous.Save(DeleteMode.FlagOnly);
                }
                method.SetStatus(MethodStatus.Active);
            }

            method.Save(DeleteMode.Delete);
            method.ResetChanged();
            lock (_lock)
            {
                if (previousVersion != null)
                {
                    _methods.Remove(previousVersion);
                }
                if (!_methods.Contains(method))
                {
                    _methods.Add(method);
                }
            }

            if (usage == WeighingMethodUsage.UsedByTheCurrentTask && ExtensionToSwitchCurrentTaskToNewMethodVersion != null)
            {
                ExtensionToSwitchCurrentTaskToNewMethodVersion(method);
            }
        }

        private void LoadMethods()
        {
            ClearMethods();
            foreach (var entity in _methodDal.MethodEntityRepository.SelectByStatus((int)MethodStatus.Active).OrderBy(e => e.SortOrder))
            {
                try
                {
                    _methods.Add(CreateMethod(entity));
                }
                catch (Exception exception)
                {
                    Log.Error(StringHelper.Format("Method '{0}' could not be loaded", entity.MethodName), exception);
                }
            }
        }

        private IWeighingMethod CreateMethod(MethodEntity entity)
        {
            var templates = _methodDal.ItemTemplateEntityRepository.SelectByMethodId(entity.EntityId).OrderBy(t => t.SortOrder).ToList();
            return _methodFactory.CreateMethodFromEntity(entity, templates);
        }

        private void ClearMethods()
        {
            foreach (var method in _methods)
            {
                method.Dispose();
            }
            _methods.Clear();
        }

        private void OnMethodsChanged()
        {
            OnPropertyChanged(nameof(Methods));
            OnPropertyChanged(nameof(IsMethodLimitReached));
        }

        private void OnCurrentPermissionsChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(CanConfigureMethod));
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            Deactivate();
        }
    }
}
