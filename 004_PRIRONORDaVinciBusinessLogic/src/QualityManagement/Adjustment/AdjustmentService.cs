using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Keeps the user adjustment configuration (stored in the adjustment settings), starts and stops adjustment
    /// runs, forwards the load cell's adjustment state and reads the adjustment history.
    /// </summary>
    public class AdjustmentService : IAdjustmentService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AdjustmentService));

        private readonly object _lock = new object();
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IAdjustmentSettings _adjustmentSettings;
        private readonly IQualityManagementDal _qualityManagementDal;
        private BaseAdjustmentConfiguration _adjustmentConfiguration;
        private BaseAdjustment _adjustmentInExecution;
        private bool _isActivated;

        public AdjustmentService(ILoadcell loadcell, ILoadcellSettings loadcellSettings, IAdjustmentSettings adjustmentSettings, IQualityManagementDal qualityManagementDal)
        {
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _adjustmentSettings = ParameterHelper.ThrowIfNull(adjustmentSettings, "adjustmentSettings");
            _qualityManagementDal = ParameterHelper.ThrowIfNull(qualityManagementDal, "qualityManagementDal");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<AdjustmentPendingEventArgs> AdjustmentPending;

        #region configuration

        public BaseAdjustmentConfiguration AdjustmentConfiguration
        {
            get
            {
                lock (_lock)
                {
                    if (_adjustmentConfiguration == null)
                    {
                        _adjustmentConfiguration = CreateAdjustmentConfigurationFromSettings(_adjustmentSettings.AdjustmentType);
                    }
                    return _adjustmentConfiguration;
                }
            }
            set
            {
                ParameterHelper.ThrowIfNull(value, "value");
                // The configuration given becomes the stored one and tells the load cell whether it adjusts itself.
                value.Save();
                value.UpdateLoadcell();
                lock (_lock)
                {
                    _adjustmentConfiguration = value;
                }
                OnPropertyChanged(nameof(AdjustmentConfiguration));
                OnPropertyChanged(nameof(CanExecuteExternalAdjustment));
            }
        }

        public BaseAdjustmentConfiguration Reload()
        {
            lock (_lock)
            {
                _adjustmentConfiguration = CreateAdjustmentConfigurationFromSettings(_adjustmentSettings.AdjustmentType);
            }
            OnPropertyChanged(nameof(AdjustmentConfiguration));
            return AdjustmentConfiguration;
        }

        public BaseAdjustmentConfiguration CreateEmptyAdjustmentConfiguration(AdjustmentType typeOfConfiguration)
        {
            switch (typeOfConfiguration)
            {
                case AdjustmentType.Internal:
                    return new InternalAdjustmentConfiguration(_adjustmentSettings);
                case AdjustmentType.External:
                    return new ExternalAdjustmentConfiguration(_adjustmentSettings);
                default:
                    return new NoAdjustmentConfiguration(_adjustmentSettings);
            }
        }

        public BaseAdjustmentConfiguration CreateAdjustmentConfigurationFromSettings(AdjustmentType typeOfConfiguration)
        {
            var configuration = CreateEmptyAdjustmentConfiguration(typeOfConfiguration);
            // Only the configuration of the stored type takes over the stored values.
            if (_adjustmentSettings.AdjustmentType == configuration.AdjustmentType)
            {
                configuration.LoadSettings();
            }
            return configuration;
        }

        public ServiceAdjustmentConfiguration CreateServiceAdjustmentConfiguration(AdjustmentMethod method, WeightValue nominalLoad, bool lft, bool lars,
            bool canStartAsInternalAdjustment, Action<PRIRONOR.DaVinci.Devices.Loadcell.Generated.AdjustmentResult> resultCallback)
        {
            return new ServiceAdjustmentConfiguration(method, nominalLoad, lft, lars, canStartAsInternalAdjustment, resultCallback);
        }

        public IAdjustmentDefinitionAccessor RetrieveAdjustmentDefinition()
        {
            var configuration = AdjustmentConfiguration;
            var definition = new AdjustmentDefinitionTransferObject
            {
                AdjustmentType = configuration.AdjustmentType,
                ExternalId = configuration.ExternalId,
                ModificationId = configuration.ModificationId,
                ShouldPrintToStrip = configuration.ShouldPrintToStrip,
                BlockOnError = configuration.BlockOnError
            };
            var internalConfiguration = configuration as InternalAdjustmentConfiguration;
            if (internalConfiguration != null)
            {
                definition.WarnLimit = internalConfiguration.WarnLimit;
                definition.ErrorLimit = internalConfiguration.ErrorLimit;
                definition.AsFoundTest = internalConfiguration.AsFoundActive;
                definition.AsLeftActive = internalConfiguration.AsLeftActive;
                definition.StartAfterLeveling = internalConfiguration.StartAfterLeveling;
                definition.StartAfterTemperatureChange = internalConfiguration.StartAfterTemperatureChange;
                definition.HasStartTime = internalConfiguration.StartTime1.HasValue || internalConfiguration.StartTime2.HasValue || internalConfiguration.StartTime3.HasValue;
                definition.Weekdays = internalConfiguration.Weekdays;
            }
            definition.SetStartTimes(internalConfiguration == null ? new TimeSpan[0] : new[] { internalConfiguration.StartTime1, internalConfiguration.StartTime2, internalConfiguration.StartTime3 }
                .Where(time => time.HasValue).Select(time => time.Value).ToArray());
            return definition;
        }

        public bool IsStartAfterTemperatureChangeValid(bool startAfterTemperatureChange)
        {
            // A legal-for-trade balance must keep the temperature change trigger.
            return startAfterTemperatureChange || !_loadcellSettings.IsLegalForTradeConfigured;
        }

        #endregion

        #region execution

        public void Activate()
        {
            lock (_lock)
            {
                if (_isActivated)
                {
                    return;
                }
                _isActivated = true;
            }
            _loadcell.AdjustmentPending += OnLoadcellAdjustmentPending;
            _loadcell.AdjustmentStateMachineStateUpdate += OnLoadcellAdjustmentStateMachineStateUpdate;
            AdjustmentConfiguration.UpdateLoadcell();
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
            }
            _loadcell.AdjustmentPending -= OnLoadcellAdjustmentPending;
            _loadcell.AdjustmentStateMachineStateUpdate -= OnLoadcellAdjustmentStateMachineStateUpdate;
        }

        public void SetUserAdjustmentMode()
        {
            _loadcell.SetUserAdjustment();
        }

        public void SetServiceAdjustmentMode()
        {
            _loadcell.SetServiceAdjustment();
        }

        public AdjustmentStateMachineState AdjustmentStateMachineState
        {
            get { return _loadcell.AdjustmentStateMachineState; }
        }

        public BaseAdjustment AdjustmentInExecution
        {
            get
            {
                lock (_lock)
                {
                    return _adjustmentInExecution;
                }
            }
        }

        public bool IsExecuting
        {
            get
            {
                var adjustment = AdjustmentInExecution;
                return adjustment != null && adjustment.ExecutionState == AdjustmentExecutionState.Executing;
            }
        }

        public bool CanExecuteExternalAdjustment
        {
            get
            {
                var configuration = AdjustmentConfiguration;
                return !IsExecuting && configuration.AdjustmentType == AdjustmentType.External && configuration.IsAllowed;
            }
        }

        public bool Start(BaseAdjustmentConfiguration adjustmentConfiguration, AdjustmentTrigger trigger, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions)
        {
            ParameterHelper.ThrowIfNull(adjustmentConfiguration, "adjustmentConfiguration");
            BaseAdjustment adjustment;
            lock (_lock)
            {
                if (IsExecuting)
                {
                    return false;
                }
                adjustment = adjustmentConfiguration.CreateAdjustment();
                adjustment.SuppressUserInteractions = suppressUserInteractions;
                if (!adjustment.Start(trigger, enforceAdjustment))
                {
                    Log.InfoFormat("Adjustment {0} not started ({1})", adjustmentConfiguration.AdjustmentType, trigger);
                    return false;
                }
                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                }
                _adjustmentInExecution = adjustment;
                _adjustmentInExecution.PropertyChanged += OnAdjustmentInExecutionPropertyChanged;
            }
            OnPropertyChanged(nameof(AdjustmentInExecution));
            OnPropertyChanged(nameof(IsExecuting));
            OnPropertyChanged(nameof(CanExecuteExternalAdjustment));
            return true;
        }

        public void Stop(AdjustmentStopAction action)
        {
            var adjustment = AdjustmentInExecution;
            if (adjustment != null && adjustment.ExecutionState == AdjustmentExecutionState.Executing)
            {
                Log.InfoFormat("Adjustment stopped ({0})", action);
                adjustment.Cancel();
            }

            // The stopped adjustment is done with, so the screens leave it (a retry starts a new one).
            lock (_lock)
            {
                if (_adjustmentInExecution == null)
                {
                    return;
                }
                _adjustmentInExecution.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                _adjustmentInExecution = null;
            }
            OnPropertyChanged(nameof(AdjustmentInExecution));
            OnPropertyChanged(nameof(IsExecuting));
            OnPropertyChanged(nameof(CanExecuteExternalAdjustment));
        }

        public void PostponeAdjustment()
        {
            _loadcell.PostponeInternalAdjustment();
        }

        private void OnAdjustmentInExecutionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ExecutionState")
            {
                OnPropertyChanged(nameof(IsExecuting));
                OnPropertyChanged(nameof(CanExecuteExternalAdjustment));
                OnPropertyChanged(nameof(LatestNotCanceledUserAdjustmentResultData));
            }
        }

        private void OnLoadcellAdjustmentPending(object sender, AdjustmentPendingEventArgs e)
        {
            AdjustmentPending?.Invoke(this, e);
        }

        private void OnLoadcellAdjustmentStateMachineStateUpdate(object sender, AdjustmentStateMachineStateUpdateEventArgs e)
        {
            OnPropertyChanged(nameof(AdjustmentStateMachineState));
        }

        #endregion

        #region history

        public IEnumerable<AdjustmentData> FilterHistory(DataFilterConfiguration configuration)
        {
            var history = History();
            if (configuration == null)
            {
                return history;
            }
            switch (configuration.FilterType)
            {
                case DataFilterConfigurationType.DateFilter:
                    return history.Where(d => (!configuration.MinDate.HasValue || d.StartDate >= configuration.MinDate.Value)
                                              && (!configuration.MaxDate.HasValue || d.StartDate <= configuration.MaxDate.Value)).ToList();
                case DataFilterConfigurationType.UsersFilter:
                    return history.Where(d => configuration.UserNames == null || configuration.UserNames.Contains(d.UserName)).ToList();
                case DataFilterConfigurationType.IdRangeFilter:
                    return history.Where(d => (!configuration.FromId.HasValue || d.EntityId >= configuration.FromId.Value)
                                              && (!configuration.ToId.HasValue || d.EntityId <= configuration.ToId.Value)).ToList();
                default:
                    return history;
            }
        }

        public IEnumerable<string> HistoryUserIds
        {
            get { return History().Select(d => d.UserName).Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList(); }
        }

        public IEnumerable<AdjustmentData> FilterNewestPassedAdjustmentsByType(IEnumerable<AdjustmentType> types, int count)
        {
            return History().Where(d => types.Contains(d.AdjustmentType)
                                        && BaseAdjustment.GetAdjustmentOutcomeSummary(d.Result) == AdjustmentOutcome.Passed)
                .Take(count).ToList();
        }

        public IEnumerable<AdjustmentData> FilterNewestByOutcomeAndType(IEnumerable<AdjustmentOutcome> outcomes, IEnumerable<AdjustmentType> types, int count)
        {
            return History().Where(d => types.Contains(d.AdjustmentType) && outcomes.Contains(d.Result)).Take(count).ToList();
        }

        public AdjustmentData LatestNotCanceledUserAdjustmentResultData
        {
            get
            {
                // User adjustments are the internal and external ones; service adjustments are not.
                return History().FirstOrDefault(d => (d.AdjustmentType == AdjustmentType.Internal || d.AdjustmentType == AdjustmentType.External)
                                                     && BaseAdjustment.GetAdjustmentOutcomeSummary(d.Result) != AdjustmentOutcome.Canceled);
            }
        }

        /// <summary>
        /// The stored adjustment results, newest first.
        /// </summary>
        private List<AdjustmentData> History()
        {
            return _qualityManagementDal.AdjustmentHistoryRepository.ToList()
                .Select(entity => new AdjustmentData(entity))
                .OrderByDescending(d => d.StartDate)
                .ToList();
        }

        #endregion

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Deactivate();
            lock (_lock)
            {
                if (_adjustmentInExecution != null)
                {
                    _adjustmentInExecution.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                    _adjustmentInExecution = null;
                }
            }
        }
    }
}
