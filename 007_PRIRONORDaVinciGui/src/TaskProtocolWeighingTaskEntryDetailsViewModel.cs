/*
 * Adds task statistics to the weighing entry details that the base view model provides.
 * UpdateEntryDetails prepares the base for the given task and moves the TaskStatisticsHasChanged
 * subscription to the new statistics provider. It also keeps the configuration provider, decides
 * whether statistics are available and pushes the current statistics into the base. Later
 * statistics-change events run on the GUI worker, read both providers again and refresh the same
 * properties. All provider reads happen under ServiceLock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Attributes;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	[GenerateLogger]
	public class TaskProtocolWeighingTaskEntryDetailsViewModel : TaskProtocolWeighingEntryDetailsViewModelBase
	{
		private static readonly ITypeDescriptor<TaskProtocolWeighingTaskEntryDetailsViewModel> TypeDescriptor;

		/// <summary>
		/// Set once in Dispose; the statistics handler checks it so late events do nothing.
		/// </summary>
		private bool _disposed;

		private ITaskStatisticsProvider _statisticsProvider;

		private ITaskStatisticsConfigurationProvider _statisticsConfigurationProvider;

		static TaskProtocolWeighingTaskEntryDetailsViewModel()
		{
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TaskProtocolWeighingTaskEntryDetailsViewModel>();
			MapProperties(TypeDescriptor);
		}

		public TaskProtocolWeighingTaskEntryDetailsViewModel(IWeighingTaskGuiService weighingTaskGuiService, ILocalization localization, IWorker guiWorker)
			: base(weighingTaskGuiService, localization, guiWorker, TypeDescriptor)
		{}

		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public void UpdateEntryDetails(ITaskStatisticsProvider statisticsProvider, ITaskStatisticsConfigurationProvider statisticsConfigurationProvider, IWeighingTask weighingTask)
		{
			using(new LockScope(ServiceLock.Instance))
			{
				PrepareUpdateEntryDetails(weighingTask, true);

				// The subscription is switched before the statistics are read, so later changes
				// reach the handler for the provider now in use.
				UpdateStastisticsProvider(statisticsProvider);

				_statisticsConfigurationProvider = statisticsConfigurationProvider;
				var configuration = _statisticsConfigurationProvider == null
										? null
										: statisticsConfigurationProvider.TaskStatisticsConfiguration;

				var statistics = statisticsProvider == null
									? null
									: statisticsProvider.TaskStatistics;

				// False when there is no configuration provider or it returns no configuration;
				// otherwise it follows IsTaskStatisticEnabled.
				IsStatisticsAvailable = configuration == null ? false : configuration.IsTaskStatisticEnabled;

				// Either argument may be null here when its provider is missing.
				UpdateStatisticsProperties(statistics, configuration);
			}
		}

		/// <summary>
		/// Passing the provider already held returns at once, so the handler is never attached
		/// twice. Passing null detaches from the old provider and leaves none.
		/// </summary>
		private void UpdateStastisticsProvider(ITaskStatisticsProvider statisticsProvider)
		{
			if(_statisticsProvider == statisticsProvider)
			{
				return;
			}

			if(_statisticsProvider != null)
			{
				_statisticsProvider.TaskStatisticsHasChanged -= OnTastStatisticsChanged;
			}

			_statisticsProvider = statisticsProvider;

			if(_statisticsProvider != null)
			{
				_statisticsProvider.TaskStatisticsHasChanged += OnTastStatisticsChanged;
			}
		}

		private void OnTastStatisticsChanged(object sender, EventArgs e)
		{
			if(_disposed)
			{
				return;
			}

			if(!GuiWorker.CheckAccess())
			{
				GuiWorker.DoTask(() => OnTastStatisticsChanged(sender, e));
				return;
			}

			using(new LockScope(ServiceLock.Instance))
			{
				// Reads the stored providers rather than the sender, so it always refreshes from
				// the provider that UpdateEntryDetails installed last.
				var statistics = _statisticsProvider == null
									? null
									: _statisticsProvider.TaskStatistics;

				var configuration = _statisticsConfigurationProvider == null
										? null
										: _statisticsConfigurationProvider.TaskStatisticsConfiguration;

				UpdateStatisticsProperties(statistics, configuration);
			}
		}

		/// <summary>
		/// Resources are released at most once and only on explicit disposal; base.Dispose is
		/// called in every case.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && !_disposed)
			{
				ReleaseResources();

				_disposed = true;
			}

			base.Dispose(disposing);
		}

		private void ReleaseResources()
		{
			_statisticsProvider = null;
		}
	}
}
