using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Monitors the methods and automatically activates the LFT startup method if needed.
    /// </summary>
    [ComponentKind(ComponentKind.Standard)]
    internal partial class LftMethodMonitor : ILftMethodMonitor
    {
        /// <summary>
        /// Generated names never exceed this length. For example, with counter 3 the base is cut to
        /// 20 characters, plus " 3", giving 22.
        /// </summary>
        private const int MaximumBaseNameLength = 22;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(LftMethodMonitor));
        private readonly object _syncLock = new object();

        private volatile bool _activated;
        private bool _disposed;

        private IWeighingMethodService _weighingMethodService;
        private IWeighingTaskService _weighingTaskService;
        private IToleranceProfileService _toleranceProfileService;
        private ILoadcellSettings _settings;
        private IMethodFactory _methodFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="LftMethodMonitor"/> class.
        /// </summary>
        public LftMethodMonitor(IWeighingMethodService weighingMethodService, 
            IWeighingTaskService weighingTaskService, 
            IToleranceProfileService toleranceProfileService, 
            ILoadcellSettings loadcellSettings, 
            IMethodFactory methodFactory)
        {
            _weighingMethodService = weighingMethodService;
            _weighingTaskService = weighingTaskService;
            _toleranceProfileService = toleranceProfileService;
            _settings = loadcellSettings;
            _methodFactory = methodFactory;
        }

        /// <summary>
        /// Update the activation state, activate when in LFT mode, deactivate otherwise.
        /// </summary>
        public void UpdateActivationState()
        {
            // Safe to call repeatedly. Each branch does nothing when the monitor is already in
            // that state.
            if (_settings.IsLegalForTrade)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }

        /// <summary>
        /// Enables the monitoring so that the LFT startup method is started as soon as it becomes necessary.
        /// </summary>
        private void Activate()
        {
            lock (_syncLock)
            {
                Logger.Info(@"Activating LftMethodMonitor...");

                // The log line is written before this check, so it appears on every call, even
                // when already active.
                if (_activated)
                {
                    return;
                }

                _activated = true;

                // The lock order is _syncLock, then ServiceLock. Other code taking both locks must
                // take them in the same order to avoid deadlock.
                using (new LockScope(ServiceLock.Instance))
                {
                    StartLftStartupMethod();
                }
            }
        }

        /// <summary>
        /// Disables the monitoring.
        /// </summary>
        private void Deactivate()
        {
            lock (_syncLock)
            {
                if (!_activated)
                {
                    return;
                }

                Logger.Info(@"Deactivating LftMethodMonitor...");

                // Only stops future startup enforcement. A startup task that is already running is
                // left as it is.
                _activated = false;
            }
        }

        private IWeighingMethod EnsureLftStartupMethodExists()
        {
            // If several methods carry the startup flag, the first one found is kept and the
            // others lose the flag.
            IWeighingMethod lftStartupMethod = _weighingMethodService.Methods.FirstOrDefault(m => m.LftStartup);

            // This runs before the compliance check, so at most one flagged method remains. A
            // non-compliant kept method loses its flag later, once its replacement is saved.
            DeactivateStartupMethodsExcept(lftStartupMethod);

            if (lftStartupMethod == null || !lftStartupMethod.IsLftStartupCompliant)
            {
                // There is no LFT startup method or it is not LFT compliant, create a new one.
                lftStartupMethod = EnforceNewLftStartupMethod();
            }

            return lftStartupMethod;
        }

        private void DeactivateStartupMethodsExcept(IWeighingMethod methodToIgnore)
        {
            // Only methods implementing IInternalWeighingMethod can be unflagged. Other flagged
            // methods keep their flag.
            IInternalWeighingMethod[] otherMethodsToDisable = 
                _weighingMethodService
                .Methods.Where(m => m.LftStartup && m != methodToIgnore)
                .OfType<IInternalWeighingMethod>()
                .ToArray();

            if (otherMethodsToDisable.Any())
            {
                foreach (IInternalWeighingMethod methodToDisable in otherMethodsToDisable)
                {
                    methodToDisable.SetLftStartup(false);
                }

                _weighingMethodService.SaveChanges(otherMethodsToDisable.OfType<IWeighingMethod>().ToArray());
            }
        }

        private IWeighingMethod EnforceNewLftStartupMethod()
        {
            IToleranceProfile lftToleranceProfile = EnsureLftStartupProfileExists();
            IGeneralWeighingMethod lftStartupMethod = _methodFactory.CreateGeneralWeighingMethod();

            // The name placeholder is translated, and it is compared with the translated names of
            // all existing methods.
            lftStartupMethod.MethodName = GetNextAvailableName(_weighingMethodService.Methods.Select(m => m.MethodName), @"{LftMethodMonitorStartupMethodName}");

            ToleranceProfileConfiguration toleranceProfileConfiguration = lftStartupMethod.ToleranceProfileConfiguration.ChangeToleranceProfile(lftToleranceProfile);
            lftStartupMethod.ToleranceProfileConfiguration = toleranceProfileConfiguration;

            ((IInternalWeighingMethod)lftStartupMethod).SetLftStartup(true);

            // Validation comes before saving, so an invalid method throws without being persisted.
            string validationError = MethodsValidation.ValidateLftStartupMethod(lftStartupMethod);
            if (!string.IsNullOrEmpty(validationError))
            {
                throw new InvalidOperationException(validationError);
            }

            _weighingMethodService.SaveChanges(lftStartupMethod);

            // Clears the flag on any previous, non-compliant startup method now that the new one
            // has been saved.
            DeactivateStartupMethodsExcept(lftStartupMethod);
            return lftStartupMethod;
        }

        private static string GetNextAvailableName(IEnumerable<string> existingNames, string baseName)
        {
            int counter = 0;

            baseName = LocalizationHelper.Translate(ParameterHelper.ThrowIfNull(baseName, "baseName"));
            string result = baseName.Substring(0, Math.Min(baseName.Length, MaximumBaseNameLength));

            List<string> newExistingNames = ParameterHelper.ThrowIfNull(existingNames, "existingNames").Select(s => LocalizationHelper.Translate(s)).ToList();
            // For example, with "Startup" and "Startup 1" already taken, the result is "Startup
            // 2".
            while (newExistingNames.Contains(LocalizationHelper.Translate(result)))
            {
                counter++;

                string currentCounterString = NumberHelper.ToString(counter);
                result = ParameterHelper.ThrowIfNull(baseName, "baseName").Substring(0, Math.Min(baseName.Length, MaximumBaseNameLength - 1 - currentCounterString.Length)) + " " + currentCounterString;
            }

            return result;
        }

        private void StartLftStartupMethod()
        {
            lock (_syncLock)
            {
                // Rechecked under the lock, so a deactivation that completes first prevents the
                // start.
                if (!_activated)
                {
                    return;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    IWeighingMethod lftStartupMethod = EnsureLftStartupMethodExists();

                    EnsureTaskOfLftStartupMethodIsRunning(lftStartupMethod);
                    EnsureCorrectDisplayUnit();
                }
            }
        }

        private void EnsureTaskOfLftStartupMethodIsRunning(IWeighingMethod startupMethod)
        {
            // Only a task in Default status for the same method group is continued. Otherwise a
            // new task is started.
            IWeighingTask startupTask = _weighingTaskService.Tasks.FirstOrDefault(t => t.Method.MethodGroup == startupMethod.MethodGroup && t.Status == Database.TaskStatus.Default);
            if (startupTask != null)
            {
                Logger.Info(@"Continuing LFT startup task...");
                _weighingTaskService.ContinueTask(startupTask);
                return;
            }

            Logger.Info(@"Starting LFT startup task...");
            _weighingTaskService.StartTask(startupMethod);
        }

        private void EnsureCorrectDisplayUnit()
        {
            IWeighingTask startupTask = _weighingTaskService.CurrentTask;
            // Relies on the previous step having made the startup task current. Unless the method
            // uses predefined items, the task needs at least one item and the last item must be a
            // WeighingResultItem, otherwise Last or the cast throws.
            IWeighingMethod method = ParameterHelper.ThrowIfNull(startupTask, "startupTask").Method;

            // We check the fixed method items for the active startup method to have the correct display unit
            // because it uses g instead of pcs by default.
            if (method.PredefinedItems)
            {
                // If the startupMethod is predefined items the number of items are already fixed and we don't care about the result item.
                return;
            }

            ((WeighingResultItem)startupTask.Items.Last()).DisplayUnit = _settings.DefinitionUnit;
        }

        #region IDisposable

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Dispose managed resources.
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code for this object from executing a second time.
            // CA1816 because this suppression is needed in many places for our code to compile.
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>False</c> to release only unmanaged resources.</param>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_methodFactory", Justification = "Managed by IoC.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_settings", Justification = "Already disposed by other singleton.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_weighingTaskService", Justification = "Already disposed by other singleton.")]
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Deactivation comes before the services are cleared, so any later start
                    // attempt sees the monitor as inactive and returns.
                    Deactivate();

                    // Don't bother disposing resolved dependencies since they are either not disposable or wouldn't make sense to dispose here.
                    _toleranceProfileService = null;
                    _weighingMethodService = null;
                    _weighingTaskService = null;
                    _settings = null;
                    _methodFactory = null;
                }
            }

            // Set on the finalizer path too, although that path releases nothing.
            _disposed = true;
        }
        #endregion
    }
}
