/*
 * Runs the automatic and on-demand output for weighing items and tasks: label printing, label
 * cutting, strip protocol printing and protocol export. Automatic output is a list of
 * AsyncOutputTask steps that ExecuteAutomaticOutput runs one after another on the blockable
 * business worker. Each step reports an OutputResult through its callback. Completed moves on to
 * the next step; any other result raises a progress event whose Retry flag decides whether the
 * same step runs again or is skipped. Every print goes through ProcessPrintJob, which keeps the
 * current job under a lock so that CancelPrintOutput can reach it, and all progress reaches
 * listeners through OutputProgressChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Printing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	internal class WeighingDataOutput : IWeighingDataOutput
	{
		/// <summary>
		/// One output step. It receives the length of its sequence and its own index for progress
		/// reporting, and it must eventually invoke the callback, because only that callback
		/// advances the sequence.
		/// </summary>
		private delegate void AsyncOutputTask(int totalItems, int currentItem, OutputResultCallback outputResultCallback);

		private readonly IPrintService _printService;
		private readonly IWeighingTaskPrintService _weighingTaskPrintService;
		private readonly IWeighingItemPrintService _weighingItemPrintService;
		private readonly IWorker _blockableBusinessWorker;

		/// <summary>
		/// Guards _printJob, which is written by ProcessPrintJob and read by CancelPrintOutput,
		/// possibly from different threads.
		/// </summary>
		private readonly object _accessLock = new object();
		private IPrintJobWithProgressFeedback _printJob;

		public WeighingDataOutput(IPrintService printService,
			IWeighingTaskPrintService weighingTaskPrintService, IWeighingItemPrintService weighingItemPrintService,
			IWorker blockableBusinessWorker)
		{
			_printService = ParameterHelper.ThrowIfNull(printService, "printService");
			_weighingTaskPrintService = ParameterHelper.ThrowIfNull(weighingTaskPrintService, "weighingTaskPrintService");
			_weighingItemPrintService = weighingItemPrintService;
			_blockableBusinessWorker = blockableBusinessWorker;
		}

		public event EventHandler<ProgressEventArgs> OutputProgressChanged;
		/// <summary>
		/// A label is printed only if the item has a result and, for two-step items, a second-step
		/// result exists. The method must also provide an automatic item label with a template. For
		/// example, a two-step item whose ResultOfSecondWeighingStep is null gives isIncomplete
		/// true, so no label is printed.
		/// </summary>
		public void ExecuteAutomaticItemLabelOutput(IWeighingMethod weighingMethod, IWeighingResultItem item, Action completionCallback)
		{
			var secondStepItem = item as IWeighingResultItemWithSecondStep;
			bool isIncomplete = secondStepItem != null && secondStepItem.ResultOfSecondWeighingStep == null;

			var validResult = item.HasResult && !isIncomplete;

			var itemLabelProvider = weighingMethod as IItemLabelProvider;
			if (validResult && itemLabelProvider != null && itemLabelProvider.ItemLabel.AutomaticLabel)
			{
				if (itemLabelProvider.ItemLabel.TemplateId.HasValue)
				{
					// The label runs as a one-step sequence at index 0, so a failed print still
					// gets the retry prompt from ExecuteAutomaticOutput.
					_blockableBusinessWorker.DoTask(() =>
					{
						ExecuteAutomaticOutput(new[]
						{
							new AsyncOutputTask(
								(items, currentItem, callback) =>
								PrintItemLabel(itemLabelProvider, item, new ProgressConfiguration(items, currentItem, false),
									callback))
						}, 0, completionCallback);
					});
					return;
				}
			}
			// When no label is due, the callback runs synchronously on the caller's thread and no
			// progress event is raised.
			completionCallback();
		}

		public void ExecuteAutomaticTaskCompletionOutput(IWeighingMethod weighingMethod, IWeighingTask weighingTask, Action completionCallback)
		{
			var outputTasks = BuildAutomaticOutputTasks(weighingMethod, weighingTask);
			if (outputTasks.Count == 0)
			{
				// a zero-item sequence just fires the final event for 100% progress
				FireOutputProgressChanged(new ProgressEventArgs(1, 1));
				completionCallback();
				return;
			}
			_blockableBusinessWorker.DoTask(() =>
			{
				ExecuteAutomaticOutput(outputTasks, 0, completionCallback);
			});
		}

		/// <summary>
		/// Steps are queued in a fixed order: task label, cut, strip protocol, export. For example,
		/// a method with an automatic task label template, AfterFinishingTask cutting and an
		/// automatic strip protocol yields two steps, the label and the protocol.
		/// </summary>
		private IList<AsyncOutputTask> BuildAutomaticOutputTasks(IWeighingMethod weighingMethod,
			IWeighingTask weighingTask)
		{
			var tasks = new List<AsyncOutputTask>();
			var taskLabelQueued = false;

			var taskLabelProvider = weighingMethod as ITaskLabelProvider;
			if (taskLabelProvider != null && taskLabelProvider.TaskLabel.AutomaticLabel)
			{
				if (taskLabelProvider.TaskLabel.TemplateId.HasValue)
				{
					tasks.Add(
						(totalItems, currentItem, outputResultCallback) =>
						PrintTaskLabel(taskLabelProvider, weighingTask,
							new ProgressConfiguration(totalItems, currentItem, true), outputResultCallback));
					taskLabelQueued = true;
				}
			}

			// The separate cut is queued only when no task label step was queued.
			if (!taskLabelQueued && weighingMethod.LabelCuttingMode == LabelCuttingMode.AfterFinishingTask && _printService.IsCutLabelSupported)
			{
				tasks.Add(
					(totalItems, currentItem, outputResultCallback) =>
					CutLabel(new ProgressConfiguration(totalItems, currentItem, true), outputResultCallback));
			}

			if (weighingMethod.AutomaticStripProtocol)
			{
				tasks.Add(
					(totalItems, currentItem, outputResultCallback) =>
					PrintProtocol(weighingTask, new ProgressConfiguration(totalItems, currentItem, true), outputResultCallback));
			}

			if (weighingMethod.AutomaticExport)
			{
				tasks.Add(
					(totalItems, currentItem, outputResultCallback) =>
					ExportProtocol(weighingTask, totalItems, currentItem, outputResultCallback));
			}

			return tasks;
		}

		/// <summary>
		/// Advances by recursion. Each continuation is re-posted to the worker through DoTask, so
		/// the next step runs there and not on the thread that delivered the result. Once
		/// currentTask reaches tasks.Count, it raises a final progress event (Count, Count) and
		/// then calls the completion callback.
		/// </summary>
		private void ExecuteAutomaticOutput(IList<AsyncOutputTask> tasks, int currentTask, Action completionCallback)
		{
			if (currentTask >= tasks.Count)
			{
				FireOutputProgressChanged(new ProgressEventArgs(tasks.Count, currentTask));
				completionCallback();
				return;
			}

			// Lock the service at any business operation, in order to temporarily disable scanner input events (e.g. to avoid scanning new items/tasks before this operation has completed).
			using (new LockScope(ServiceLock.Instance))
			{
				AsyncOutputTask task = tasks[currentTask];
				task(tasks.Count, currentTask,
					result => _blockableBusinessWorker.DoTask(() =>
					{
						if (result == OutputResult.Completed)
						{
							ExecuteAutomaticOutput(tasks, currentTask + 1, completionCallback);
							return;
						}

						// Listeners see the failed result and can set Retry. If they leave Retry
						// unset, the failed step is skipped rather than aborting the rest of the
						// sequence.
						var progressArgs = new OutputResultProgressEventArgs(tasks.Count, currentTask, result);
						FireOutputProgressChanged(progressArgs);
						if (progressArgs.Retry)
						{
							ExecuteAutomaticOutput(tasks, currentTask, completionCallback);
						}
						else
						{
							ExecuteAutomaticOutput(tasks, currentTask + 1, completionCallback);
						}
					}));
			}
		}

		/// <summary>
		/// Casts without checking, so a method that is not an ITaskLabelProvider throws
		/// InvalidCastException. Without a template, it raises an empty printing event and then the
		/// result event on the worker before calling back, so listeners see the failure the same
		/// way as a print error.
		/// </summary>
		public void PrintTaskLabel(IWeighingMethod weighingMethod, IWeighingTask weighingTask,
			OutputResultCallback outputResultCallback)
		{
			var taskLabelProvider = (ITaskLabelProvider)weighingMethod;
			if (!taskLabelProvider.TaskLabel.TemplateId.HasValue)
			{
				_blockableBusinessWorker.DoTask(
					() =>
						{
							FireOutputProgressChanged(new PrintingProgressEventArgs(1, 0, string.Empty));
							FireOutputProgressChanged(new OutputResultProgressEventArgs(1, 0,
								OutputResult.NoLabelPrinterTemplateConfigured));
							outputResultCallback(OutputResult.NoLabelPrinterTemplateConfigured);
						});
				return;
			}
			PrintTaskLabel(taskLabelProvider, weighingTask,
				new ProgressConfiguration(1, 0, false),
				outputResultCallback);
		}
		
		/// <summary>
		/// With no template, the callback is invoked synchronously and no print job is created.
		/// </summary>
		private void PrintItemLabel(IItemLabelProvider itemLabelProvider, IWeighingItem weighingItem, ProgressConfiguration progressConfiguration, OutputResultCallback outputResultCallback)
		{
			if (!itemLabelProvider.ItemLabel.TemplateId.HasValue)
			{
				outputResultCallback(OutputResult.NoLabelPrinterTemplateConfigured);
				return;
			}

			ProcessPrintJob(PrinterCategory.LabelPrinter, () => _weighingItemPrintService.PrintLabel(weighingItem),
				progressConfiguration, outputResultCallback, PrinterCategory.LabelPrinter);
		}

		private void PrintTaskLabel(ITaskLabelProvider taskLabelProvider, IWeighingTask weighingTask, ProgressConfiguration progressConfiguration, OutputResultCallback outputResultCallback)
		{
			if (!taskLabelProvider.TaskLabel.TemplateId.HasValue)
			{
				outputResultCallback(OutputResult.NoLabelPrinterTemplateConfigured);
				return;
			}

			ProcessPrintJob(PrinterCategory.LabelPrinter, () => _weighingTaskPrintService.PrintLabel(weighingTask),
				progressConfiguration, outputResultCallback, PrinterCategory.LabelPrinter);
		}

		public void PrintProtocol(IWeighingTask weighingTask, OutputResultCallback outputResultCallback)
		{
			PrintProtocol(weighingTask, new ProgressConfiguration(1, 0, false), outputResultCallback);
		}

		private void PrintProtocol(IWeighingTask weighingTask, ProgressConfiguration progressConfiguration, OutputResultCallback outputResultCallback)
		{
			ProcessPrintJob(PrinterCategory.Undefined, () => _weighingTaskPrintService.PrintReport(weighingTask), progressConfiguration, outputResultCallback, PrinterCategory.Undefined);
		}

		/// <summary>
		/// Resolves its services through the ServiceLocator on each call. The exporter receives the
		/// callback; this method does not invoke it itself.
		/// </summary>
		private void ExportProtocol(IWeighingTask weighingTask, int totalItems, int currentItem, OutputResultCallback outputResultCallback)
		{
			var fileExportService = ServiceLocator.Default.GetInstance<IWeighingProtocolExporter>();
			string operationalFileName = ServiceLocator.Default.GetInstance<IOperationalDataExporter>().PreSelectedRootPathForNextCall;
			// The preselected path is cleared right after reading, so it applies to one export
			// only. Later exports fall back to the default target.
			ServiceLocator.Default.GetInstance<IOperationalDataExporter>().PreSelectedRootPathForNextCall = null;
			string resultFilename;
			if (string.IsNullOrEmpty(operationalFileName))
			{
				resultFilename = fileExportService.ExportWeighingProtocol(weighingTask, outputResultCallback);
			}
			else
			{
				resultFilename = fileExportService.ExportWeighingProtocol(weighingTask, operationalFileName, Communication.Enums.FileServiceType.UsbDevice, outputResultCallback);
			}
			// An empty result name produces a progress event with empty directory and file name
			// instead of a call to Path methods on an empty string.
			if (string.IsNullOrEmpty(resultFilename))
			{
				FireOutputProgressChanged(
					new Communication.FileExport.FileExportProgressEventArgs(totalItems, currentItem,
						string.Empty, string.Empty));
			}
			else
			{
				FireOutputProgressChanged(
					new Communication.FileExport.FileExportProgressEventArgs(totalItems, currentItem,
						Path.GetDirectoryName(resultFilename),
						Path.GetFileName(resultFilename)));
			}
		}

		public void PrintBatchStatistics(BatchStatisticsIdentifier batchStatisticsIdentifier,
			BatchStatistics batchStatistics,
			IWeighingTask weighingTask, OutputResultCallback outputResultCallback)
		{
			ProcessPrintJob(PrinterCategory.Undefined,
				() => _weighingTaskPrintService.PrintBatchStatistics(batchStatisticsIdentifier, batchStatistics, weighingTask),
				new ProgressConfiguration(1, 0, false), outputResultCallback, PrinterCategory.Undefined);
		}

		/// <summary>
		/// _printJob is never reset, so this targets the most recently created job whether or not
		/// it is still running. If no job was ever created, it does nothing.
		/// </summary>
		public void CancelPrintOutput()
		{
			lock (_accessLock)
			{
				if (_printJob != null)
				{
					_printJob.Cancel();
				}
			}
		}

		/// <summary>
		/// Returns immediately when the printer cannot cut. Otherwise it wraps the cut as a
		/// one-step sequence to get the same progress and retry handling as automatic output.
		/// </summary>
		public void CutLabel(Action completionCallback)
		{
			if (!_printService.IsCutLabelSupported)
			{
				completionCallback();
				return;
			}

			var task = new List<AsyncOutputTask>
			{
				(totalItems, currentItem, outputResultCallback) =>
				CutLabel(new ProgressConfiguration(totalItems, currentItem, true), outputResultCallback)
			};
			_blockableBusinessWorker.DoTask(() =>
			{
				ExecuteAutomaticOutput(task, 0, completionCallback);
			});
		}

		private void CutLabel(ProgressConfiguration progressConfiguration, OutputResultCallback outputResultCallback)
		{
			ProcessPrintJob(PrinterCategory.LabelPrinter, () => _printService.CutLabel(), progressConfiguration, outputResultCallback, PrinterCategory.LabelPrinter);
		}

		/// <summary>
		/// The job is created and stored under the lock, but Process runs on a local copy outside
		/// it. That way CancelPrintOutput never waits for printing, and a newer job replacing
		/// _printJob does not change which job this call processes. Every caller passes the same
		/// category as both the processing category and the only valid category.
		/// </summary>
		private void ProcessPrintJob(PrinterCategory category, Func<IPrintJob<IPrinter>> printJobFactory, ProgressConfiguration config,
			OutputResultCallback completionCallback,
			params PrinterCategory[] validPrinterCategories)
		{
			IPrintJobWithProgressFeedback printJob;
			lock (_accessLock)
			{
				_printJob =
					_printService.CreatePrintJobWithProgressFeedback()
						.Setup(printJobFactory, validPrinterCategories)
						.SetProgressConfiguration(config);
				printJob = _printJob;
			}
			printJob.Process(category, (sender, args) => FireOutputProgressChanged(args), completionCallback);
		}

		private void FireOutputProgressChanged(ProgressEventArgs args)
		{
			// Copying the delegate first prevents a null invocation if the last subscriber
			// detaches between the check and the call.
			var handler = OutputProgressChanged;
			if (handler != null)
			{
				handler(this, args);
			}
		}
	}
}
