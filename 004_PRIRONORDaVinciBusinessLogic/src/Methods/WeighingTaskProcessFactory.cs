/*
 * Builds the process object that drives a weighing task, picking its concrete type from a
 * process-type value. The constructor stores a set of shared services once.
 * CreateWeighingTaskProcess then passes the needed subset of those services, plus the given task,
 * to either an automatic feeder process or an interval weighing process. A None type yields no
 * process, and any other unlisted value throws.
 */
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using System.Collections.Generic;
using System;
using PRIRONOR.DaVinci.BusinessLogic.Application;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    internal class WeighingTaskProcessFactory : IWeighingTaskProcessFactory
    {
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
        /// <summary>
        /// Only the automatic feeder process receives this sequence of environment-aware objects.
        /// </summary>
        private readonly IEnumerable<IEnvironmentAware> _environmentAwares;
        private readonly IAutomaticWeighingService _automaticWeighingService;
        private readonly IWeighingTaskService _weighingTaskService;
        private readonly IDateTimeAccess _dateTimeAccess;
        private readonly IEnvironmentAwareWeighingService _environmentAwareWeighingService;
        private readonly ILevelingMonitor _levelingMonitor;
        private readonly IPeripheralManager _peripheralManager;
        private readonly ITimerFactory _timerFactory;
        private readonly IWorker _worker;

        private readonly IDaVinciApplication _daVinciApplication;

        /// <summary>
        /// Each argument goes through ThrowIfNull with its parameter name before it is stored. The
        /// same service instances are then shared by every process this factory creates.
        /// </summary>
        public WeighingTaskProcessFactory(IWorker worker, IPeripheralManager peripheralManager, IEnvironmentAwareWeighingService environmentAwareWeighingService, ILevelingMonitor levelingMonitor, ITimerFactory timerFactory, IDateTimeAccess dateTimeAccess, IAutomaticWeighingService automaticWeighingService, IWeighingTaskService weighingTaskService, IDaVinciApplication daVinciApplication, IEnumerable<IEnvironmentAware> environmentAwares, IResourceManager<IAntistaticService> antistaticServiceResourceManager)
        {
            _worker = worker.ThrowIfNull(nameof(worker));
            _dateTimeAccess = dateTimeAccess.ThrowIfNull(nameof(dateTimeAccess));
            _levelingMonitor = levelingMonitor.ThrowIfNull(nameof(levelingMonitor));
            _environmentAwareWeighingService = environmentAwareWeighingService.ThrowIfNull(nameof(environmentAwareWeighingService));
            _peripheralManager = peripheralManager.ThrowIfNull(nameof(peripheralManager));
            _timerFactory = timerFactory.ThrowIfNull(nameof(timerFactory));
            _automaticWeighingService = automaticWeighingService.ThrowIfNull(nameof(automaticWeighingService));
            _weighingTaskService = weighingTaskService.ThrowIfNull(nameof(weighingTaskService));

            _daVinciApplication = daVinciApplication.ThrowIfNull(nameof(daVinciApplication));

            _environmentAwares = environmentAwares.ThrowIfNull(nameof(environmentAwares));
            _antistaticServiceResourceManager = antistaticServiceResourceManager.ThrowIfNull(nameof(antistaticServiceResourceManager));
        }

        /// <summary>
        /// No per-task state is kept here, so each call builds a new process. The caller must pass
        /// a task whose runtime type fits the chosen process type.
        /// </summary>
        public IWeighingTaskProcess CreateWeighingTaskProcess(WeighingTaskProcessType weighingTaskProcessType, IWeighingTask relatedWeighingTask)
        {
            switch (weighingTaskProcessType)
            {
                case WeighingTaskProcessType.None:
                    // Callers must expect a null result for this case.
                    return null;

                case WeighingTaskProcessType.AutomaticFeeder:
                    // The direct cast throws InvalidCastException if the task lacks results
                    // support. A null task passes this cast but fails on the Method access just
                    // below. The two 'as' casts instead give null when the task's method does not
                    // provide that configuration, and those nulls are passed on to the process.
                    var weighingTaskWithResults = (IWeighingTaskWithResults)relatedWeighingTask;
                    var automaticFeederConfigurationProvider = relatedWeighingTask.Method as IAutomaticFeederConfigurationProvider;
                    var automaticResultTriggerConfigurationProvider = relatedWeighingTask.Method as IAutomaticResultTriggerConfigurationProvider;
                    // The plausibility checker is taken from the task itself rather than from the
                    // factory's services.
                    return new AutomaticFeederProcess(_worker, _peripheralManager, _environmentAwareWeighingService, _timerFactory, weighingTaskWithResults, automaticFeederConfigurationProvider, automaticResultTriggerConfigurationProvider, _automaticWeighingService, _weighingTaskService, _environmentAwares, _antistaticServiceResourceManager, weighingTaskWithResults.PlausibilityChecker);

                case WeighingTaskProcessType.IntervalWeighing:
                    // This case follows the same cast rule. The interval process gets the
                    // date-time access and leveling monitor, but not the peripheral manager or the
                    // timer factory.
                    var weighingTask = (IIntervalWeighingTask)relatedWeighingTask;
                    return new IntervalWeighingTaskProcess(_worker, _dateTimeAccess, _environmentAwareWeighingService, _levelingMonitor, weighingTask, _daVinciApplication);

                default:
                    // Any value other than the three listed cases ends here, for example a value
                    // cast from an integer. The value's name is included in the message.
                    throw new InvalidOperationException($"Currently unsupported weighing task process type: {weighingTaskProcessType}");
            }
        }
    }
}
