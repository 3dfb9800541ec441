using System.ComponentModel;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Attributes;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods.NestedViewModels
{
	[GenerateLogger]
	public class TaskProtocolWeighingTaskProcessEntryViewModel : TaskProtocolEntryViewModelBase
	{
		/// <summary>
		/// Built once in the static constructor and handed to the base constructor, so all
		/// instances share one property map.
		/// </summary>
		private static readonly ITypeDescriptor<TaskProtocolWeighingTaskProcessEntryViewModel> TypeDescriptor;

		private IWorker _guiWorker;

		private IWeighingTaskGuiService _weighingTaskGuiService;

		static TaskProtocolWeighingTaskProcessEntryViewModel()
		{
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TaskProtocolWeighingTaskProcessEntryViewModel>();
			MapProperties(TypeDescriptor);
		}

		public TaskProtocolWeighingTaskProcessEntryViewModel(IWeighingTaskGuiService weighingTaskGuiService, bool isSqcWeighingTask)
			: base(TypeDescriptor)
		{
			// Resolved by the name "GuiWorker"; the property-changed handler uses it to re-run
			// itself on the GUI thread.
			_guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
			_weighingTaskGuiService = weighingTaskGuiService;
			// The event keeps a reference to this instance until ReleaseResources removes the
			// handler.
			_weighingTaskGuiService.PropertyChanged += OnWeighingTaskGuiServicePropertyChanged;

			// Both initial texts read service state, so they are built under the same lock the
			// handler uses.
			using (new LockScope(ServiceLock.Instance))
			{
				UpdateLine1Text(isSqcWeighingTask);
				UpdateLine2Text();
			}
		}

		public override TaskProtocolEntryKind EntryKind
		{
			get
			{
				return TaskProtocolEntryKind.WeighingTaskProcess;
			}
		}

		public override string EntryType
		{
			get
			{
				return TaskProtocolEntryType.WeighingTaskProcess.ToString();
			}
		}

		/// <summary>
		/// Not cached: each read asks the service again, and the handler raises change notification
		/// for it when AreAllMeasurementsCompleted changes.
		/// </summary>
		public bool IsWeighingTaskProcessFinished
		{
			get
			{
				bool allMeasurementsCompleted;

				using (new LockScope(ServiceLock.Instance))
				{
					allMeasurementsCompleted = _weighingTaskGuiService.AreAllMeasurementsCompleted;
				}

				return allMeasurementsCompleted;
			}
		}

		private void UpdateLine1Text(bool isSqcWeighingTask)
		{
			Line1Text = isSqcWeighingTask ? LocalizationHelper.Translate("{TaskProtocolSqcStatisticsShortLabel}")
										 : LocalizationHelper.Translate("{TaskProtocolProcessCounterLabel}");
		}

		private void UpdateLine2Text()
		{
			// A missing total or current step shows as "---", so current 3 with no total gives "3
			// / ---". Invariant culture keeps the digits independent of the UI language.
			var totalStepsString = _weighingTaskGuiService.TotalWeighingTaskProcessSteps == null ? "---"
																								 : _weighingTaskGuiService.TotalWeighingTaskProcessSteps.Value.ToString(CultureInfo.InvariantCulture);

			var currentTaskProcessStepString = _weighingTaskGuiService.CurrentWeighingTaskProcessStep == null ? "---"
																											  : _weighingTaskGuiService.CurrentWeighingTaskProcessStep.Value.ToString(CultureInfo.InvariantCulture);

			Line2Text = StringHelper.Format("{0} / {1}", currentTaskProcessStepString, totalStepsString);
		}

		private void OnWeighingTaskGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Events that arrive after disposal are dropped; the same check runs again when a
			// marshalled call executes.
			if(IsDisposed)
			{
				return;
			}

			// Called off the GUI thread, it queues itself with the same arguments and returns; the
			// queued call passes this check and does the work.
			if(!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => OnWeighingTaskGuiServicePropertyChanged(sender, e));

				return;
			}

			// Property names other than the three handled below are ignored.
			switch(e.PropertyName)
			{
				case "AreAllMeasurementsCompleted":
				{
					using(new LockScope(ServiceLock.Instance))
					{
						OnPropertyChanged("IsWeighingTaskProcessFinished");
					}

					break;
				}

				case "TotalWeighingTaskProcessSteps":
				case "CurrentWeighingTaskProcessStep":
				{
					using(new LockScope(ServiceLock.Instance))
					{
						UpdateLine2Text();
					}

					break;
				}
			}
		}

		/// <summary>
		/// The null check lets a second call pass without touching the service.
		/// </summary>
		protected override void ReleaseResources()
		{
			if(_weighingTaskGuiService != null)
			{
				_weighingTaskGuiService.PropertyChanged -= OnWeighingTaskGuiServicePropertyChanged;
				_weighingTaskGuiService = null;
			}

			_guiWorker = null;
		}
	}
}
