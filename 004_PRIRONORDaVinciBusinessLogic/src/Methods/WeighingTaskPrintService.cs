/*
 * Builds and submits print jobs for weighing tasks: full reports, SQC batch-statistics reports and
 * labels. Each public method tests the task against the known task interfaces in a fixed order,
 * wraps the first match in a type-specific report or label data adapter, and passes it to a
 * private helper. For reports, the helper pairs the adapter with protocol section configurations
 * and hands a WeighingTaskReport to the print service. For labels, the helper wraps the adapter in
 * a BaseLabel and prints it with the count from its label configuration. Unsupported task types
 * end in NotSupportedException.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.PieceCounting.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Label;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Holds no mutable state; every call builds fresh adapters, so one instance can serve many
    /// tasks.
    /// </summary>
    public class WeighingTaskPrintService : IWeighingTaskPrintService
    {
        private readonly IPrintService _printService;
        /// <summary>
        /// Read only when building solution labels.
        /// </summary>
        private readonly IBalanceSettings _balanceSettings;
        /// <summary>
        /// Loadcell settings and alibi memory are passed only to the solution and SQC report
        /// adapters.
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private readonly PRIRONOR.DaVinci.Base.Localization.ILocalization _localization;

        /// <summary>
        /// Balance settings, loadcell settings and localization go through ThrowIfNull before
        /// storage; the print service and alibi memory service are stored as given.
        /// </summary>
        public WeighingTaskPrintService(IPrintService printService, IBalanceSettings balanceSettings, ILoadcellSettings loadcellSettings, IAlibiMemoryService alibiMemoryService, PRIRONOR.DaVinci.Base.Localization.ILocalization localization)
        {
            _printService = printService;
            _balanceSettings = balanceSettings.ThrowIfNull("balanceSettings");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _alibiMemoryService = alibiMemoryService;
            _localization = localization.ThrowIfNull("localization");
        }

        /// <summary>
        /// The type checks run in order and the first match wins, so a task implementing several of
        /// these interfaces is reported by the earliest branch. A null task matches no branch and
        /// reaches task.GetType() in the final throw.
        /// </summary>
        public IPrintJob<IPrinter> PrintReport(IWeighingTask task)
        {
            if (task is IGeneralWeighingTask)
            {
                var backingTask = (IGeneralWeighingTask) task;

                // The explicit cast to ITaskStatisticsConfigurationProvider throws
                // InvalidCastException if the task's method lacks it. The same applies to the
                // piece counting, density, dosing and SQC branches.
                var adapter = new GeneralWeighingTaskReportDataAdapter(backingTask, backingTask.TaskStatistics, ((ITaskStatisticsConfigurationProvider) backingTask.Method).TaskStatisticsConfiguration);
                return PrintReport(backingTask, adapter);
            }

            if (task is ISimpleFormulationTask)
            {
                var backingTask = (ISimpleFormulationTask) task;

                // Simple formulation and titration adapters take only the task, with no statistics
                // or statistics configuration.
                var adapter = new SimpleFormulationTaskReportDataAdapter(backingTask);
                return PrintReport(backingTask, adapter);
            }

            if (task is IPieceCountingTask)
            {
                var backingTask = (IPieceCountingTask) task;

                var adapter = new PieceCountingTaskReportDataAdapter(backingTask, backingTask.TaskStatistics, ((ITaskStatisticsConfigurationProvider) backingTask.Method).TaskStatisticsConfiguration);
                return PrintReport(backingTask, adapter);
            }

            if (task is ITitrationTask)
            {
                var backingTask = (ITitrationTask) task;

                var adapter = new TitrationTaskReportDataAdapter(backingTask);
                return PrintReport(backingTask, adapter);
            }

            if (task is IDensityDeterminationTask)
            {
                var backingTask = (IDensityDeterminationTask) task;

                var adapter = new PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Report.DensityDeterminationTaskReportDataAdapter(backingTask, backingTask.TaskStatistics, ((ITaskStatisticsConfigurationProvider) backingTask.Method).TaskStatisticsConfiguration);
                return PrintReport(backingTask, adapter);
            }

            if (task is IAutomatedDosingTask)
            {
                var backingTask = (IAutomatedDosingTask) task;

                var adapter = new PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report.AutomatedDosingTaskReportDataAdapter(backingTask, backingTask.TaskStatistics, ((ITaskStatisticsConfigurationProvider) backingTask.Method).TaskStatisticsConfiguration, _localization);
                return PrintReport(backingTask, adapter);
            }

            if (task is ISolutionTask)
            {
                var backingTask = (ISolutionTask) task;

                // The solution adapter gets settings, alibi memory and localization instead of
                // task statistics.
                var adapter = new SolutionTaskReportDataAdapter(backingTask, _loadcellSettings, _alibiMemoryService, _localization);
                return PrintReport(backingTask, adapter);
            }

            if (task is ISqcWeighingTask)
            {
                var backingTask = (ISqcWeighingTask) task;

                // BatchStatisticsIdentifier.None together with task-level statistics and
                // configuration marks this as a whole-task report, unlike the batch report built
                // in PrintBatchStatistics.
                var adapter = new SqcWeighingTaskReportDataAdapter(backingTask, backingTask.TaskStatistics, ((ITaskStatisticsConfigurationProvider) backingTask.Method).TaskStatisticsConfiguration, _localization, _loadcellSettings, _alibiMemoryService, BatchStatisticsIdentifier.None);
                return PrintReport(backingTask, adapter);
            }

            throw new NotSupportedException(StringHelper.Format("Print report for task type {0} is not supported.", task.GetType().Name));
        }

        /// <summary>
        /// Only SQC tasks are accepted; any other type, including every type that PrintReport
        /// supports, throws NotSupportedException.
        /// </summary>
        public IPrintJob<IPrinter> PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier, BatchStatistics batchStatistics, IWeighingTask task)
        {
            if (task is ISqcWeighingTask)
            {
                var backingTask = (ISqcWeighingTask) task;

                // The sections come from a fixed SQC batch-statistics configuration rather than
                // from the task's method, so this path skips the method protocol check in the
                // task-based helper.
                IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> protocolSectionConfigurations = new SqcBatchStatisticsReportConfiguration(_localization).ProtocolSectionConfigurations;

                // The caller-supplied batch statistics and identifier replace the task statistics,
                // and the method is cast to IBatchStatisticsConfigurationProvider rather than the
                // task-statistics provider.
                var adapter = new SqcWeighingTaskReportDataAdapter(backingTask, batchStatistics, ((IBatchStatisticsConfigurationProvider) backingTask.Method).BatchStatisticsConfiguration, _localization, _loadcellSettings, _alibiMemoryService, batchStatisticsIdentifier);
                return PrintReport(protocolSectionConfigurations, adapter);
            }

            throw new NotSupportedException(StringHelper.Format("Print batch statistics for task type {0} is not supported.", task.GetType().Name));
        }

        public IPrintJob<IPrinter> PrintLabel(IWeighingTask task)
        {
            // Computed once before dispatch. A null method or LabelCuttingMode.Off gives false;
            // any other mode gives true.
            var cutLastLabel = task.Method != null && task.Method.LabelCuttingMode != LabelCuttingMode.Off;

            // Labels cover six task types; density determination and SQC tasks fall through to the
            // exception.
            if (task is IGeneralWeighingTask)
            {
                var backingTask = (IGeneralWeighingTask) task;
                return PrintLabel(new GeneralWeighingTaskLabelData(backingTask, backingTask), cutLastLabel);
            }

            if (task is IPieceCountingTask)
            {
                var backingTask = (IPieceCountingTask) task;
                return PrintLabel(new PieceCountingTaskLabelData(backingTask, backingTask), cutLastLabel);
            }

            if (task is ISimpleFormulationTask)
            {
                var backingTask = (ISimpleFormulationTask) task;
                return PrintLabel(new SimpleFormulationTaskLabelData(backingTask), cutLastLabel);
            }

            if (task is ITitrationTask)
            {
                var backingTask = (ITitrationTask) task;
                return PrintLabel(new TitrationTaskLabelData(backingTask), cutLastLabel);
            }

            if (task is IAutomatedDosingTask)
            {
                var backingTask = (IAutomatedDosingTask) task;
                return PrintLabel(new AutomatedDosingTaskLabelData(backingTask, backingTask, _localization), cutLastLabel);
            }

            if (task is ISolutionTask)
            {
                var backingTask = (ISolutionTask) task;
                // Solution labels are the only ones that use balance settings.
                return PrintLabel(new SolutionTaskLabelData(backingTask, _balanceSettings), cutLastLabel);
            }

            throw new NotSupportedException(StringHelper.Format("Print label for task type {0} is not supported.", task.GetType().Name));
        }

        /// <summary>
        /// The adapter's label configuration decides the copy count; for example, LabelPrintCount 3
        /// requests three copies in one job, with the cut flag forwarded unchanged.
        /// </summary>
        private IPrintJob<IPrinter> PrintLabel(ILabelDataAdapter<LabelFieldId> labelDataAdapter, bool cut)
        {
            var printCount = labelDataAdapter.LabelConfiguration.LabelPrintCount;

            var printable = new BaseLabel<LabelFieldId>(labelDataAdapter);
            return _printService.PrintLabel<LabelFieldId>(printable, printCount, cut);
        }

        /// <summary>
        /// The task's method must expose protocol section configurations. The as-cast yields null
        /// both when the method lacks the interface and when Method is null, and both cases throw
        /// InvalidOperationException.
        /// </summary>
        private IPrintJob<IPrinter> PrintReport(IWeighingTask task, WeighingTaskReportDataAdapter adapter)
        {
            var provider = task.Method as IProtocolSectionConfigurationProvider<MethodProtocolSection>;
            if (provider == null)
            {
                throw new InvalidOperationException(StringHelper.Format("The method {0} has no protocol configuration!", task.Method));
            }

            return PrintReport(provider.ProtocolSectionConfigurations, adapter);
        }

        /// <summary>
        /// Shared by the task-based and batch-statistics report paths. It combines the section list
        /// with the adapter into one printable and returns the print service's job without waiting
        /// on it.
        /// </summary>
        private IPrintJob<IPrinter> PrintReport(IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> protocolSectionConfigurations, WeighingTaskReportDataAdapter adapter)
        {
            var printable = new WeighingTaskReport(protocolSectionConfigurations, adapter);
            return _printService.PrintReport(printable);
        }
    }
}
