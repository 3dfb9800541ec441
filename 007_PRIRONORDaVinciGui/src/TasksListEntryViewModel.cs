/*
 * Represents one weighing task in the top fly-in task list. It shows the method name, the creation
 * time, three task ID values, method-type icons and a running/paused status icon. The constructor
 * checks its arguments and attaches to the task and its method through the Task and Method
 * setters. It fixes the type icons and creation time once, sets the status icon and then
 * subscribes to the facade's CurrentTaskChanged. The status is "running" only while the facade's
 * current task is this entry's task. Each event handler ignores events after disposal, moves onto
 * the GUI worker and turns the relevant source changes into this view model's property
 * notifications. Dispose detaches from everything.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Attributes;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
	[GenerateLogger]
	public class TasksListEntryViewModel : TopFlyInListEntryViewModel
	{
		/// <summary>
		/// Shared by all instances; besides the base mappings, the static constructor maps
		/// MethodName explicitly.
		/// </summary>
		private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<TasksListEntryViewModel> TypeDescriptor;

		/// <summary>
		/// Volatile because the handlers read it on whatever thread raises the event, before they
		/// move to the GUI worker.
		/// </summary>
		private volatile bool _disposed;

		private IWorker _guiWorker;

		private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

		private IWeighingMethod _method;

		private IWeighingTask _task;

		static TasksListEntryViewModel()
		{
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TasksListEntryViewModel>();
			MapProperties(TypeDescriptor);

			TypeDescriptor.MapProperty<string>("MethodName", vm => vm.MethodName);
		}

		public TasksListEntryViewModel(IWeighingTask task, IWorker guiWorker, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
			: base(TypeDescriptor)
		{
			// Assigning through the Task setter also subscribes to the task's PropertyChanged.
			Task = ParameterHelper.ThrowIfNull(task, "task");
			_guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
			_weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");

			using(new LockScope(ServiceLock.Instance))
			{
				// The Method setter subscribes to the method. The type icons and creation time
				// below are computed only here and are not refreshed when Method changes later.
				Method = task.Method;

				RegularTypeIconPath = MethodTypeIconMapper.GetIconPath(Method.MethodType, IconState.Regular);
				PressedOrCheckedTypeIconPath = MethodTypeIconMapper.GetIconPath(Method.MethodType, IconState.Pressed);

				CreationDateTime = Task.CreatedAt.ToDateTimeString();
			}

			// Called outside the lock because UpdateStatusIcon takes the lock itself.
			UpdateStatusIcon();

			_weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
		}

		public IWeighingTask Task
		{
			get
			{
				return _task;
			}

			// Assigning the instance already held returns early, which prevents a double
			// subscription. Assigning null only detaches the old task.
			private set
			{
				if(_task == value)
				{
					return;
				}

				if(_task != null)
				{
					_task.PropertyChanged -= OnTaskPropertyChanged;
				}

				_task = value;

				if(_task != null)
				{
					_task.PropertyChanged += OnTaskPropertyChanged;
				}
			}
		}

		private IWeighingMethod Method
		{
			get
			{
				return _method;
			}

			set
			{
				if(_method == value)
				{
					return;
				}

				if(_method != null)
				{
					_method.PropertyChanged -= OnMethodPropertyChanged;
				}

				_method = value;

				if(_method != null)
				{
					_method.PropertyChanged += OnMethodPropertyChanged;
				}
			}
		}

		public string MethodName
		{
			get
			{
				string methodName;

				using(new LockScope(ServiceLock.Instance))
				{
					// Translated again on each read; it yields an empty string once Method has
					// been cleared, as it is after disposal.
					methodName = Method == null ? string.Empty : LocalizationHelper.Translate(Method.MethodName);
				}

				return methodName;
			}
		}

		public string CreationDateTime { get; private set; }

		public string TaskIdValue1
		{
			get
			{
				string taskIdValue1;

				using(new LockScope(ServiceLock.Instance))
				{
					taskIdValue1 = Task == null ? string.Empty : LocalizationHelper.Translate(Task.TaskIdValue1);
				}

				return taskIdValue1;
			}
		}

		public string TaskIdValue2
		{
			get
			{
				string taskIdValue2;

				using(new LockScope(ServiceLock.Instance))
				{
					taskIdValue2 = Task == null ? string.Empty : LocalizationHelper.Translate(Task.TaskIdValue2);
				}

				return taskIdValue2;
			}
		}

		public string TaskIdValue3
		{
			get
			{
				string taskIdValue3;

				using(new LockScope(ServiceLock.Instance))
				{
					taskIdValue3 = Task == null ? string.Empty : LocalizationHelper.Translate(Task.TaskIdValue3);
				}

				return taskIdValue3;
			}
		}

		private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs e)
		{
			// Copied to a local because ReleaseResources nulls the field; the local cannot turn
			// null between the check and its use.
			IWorker guiWorker = _guiWorker;

			if(_disposed || guiWorker == null)
			{
				return;
			}

			if(!guiWorker.CheckAccess())
			{
				guiWorker.DoTask(() => OnWeighingTaskApplicationFacadeCurrentTaskChanged(sender, e));

				return;
			}

			// Even on the GUI thread the refresh is queued through DoTask. The queued work checks
			// _disposed again because it may run after Dispose.
			guiWorker.DoTask(() =>
			{
				if(_disposed)
				{
					return;
				}

				UpdateStatusIcon();
			});
		}

		private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IWorker guiWorker = _guiWorker;

			if(_disposed || guiWorker == null)
			{
				return;
			}

			if(!guiWorker.CheckAccess())
			{
				guiWorker.DoTask(() => OnTaskPropertyChanged(sender, e));

				return;
			}

			switch(e.PropertyName)
			{
				case "Method":
				{
					using(new LockScope(ServiceLock.Instance))
					{
						// The new method is adopted only while this task is the facade's current
						// task. Otherwise the handler returns without raising MethodName and keeps
						// the old method.
						if(_weighingTaskApplicationFacade.CurrentTask != Task)
						{
							return;
						}

						Method = Task.Method;
					}

					OnPropertyChanged("MethodName");
					break;
				}

				case "TaskIdValue1":
				case "TaskIdValue2":
				case "TaskIdValue3":
				{
					// The task's property names match this view model's, so they are forwarded
					// unchanged.
					OnPropertyChanged(e.PropertyName);
					break;
				}
			}
		}

		private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			IWorker guiWorker = _guiWorker;

			if(_disposed || guiWorker == null)
			{
				return;
			}

			if(!guiWorker.CheckAccess())
			{
				guiWorker.DoTask(() => OnMethodPropertyChanged(sender, e));

				return;
			}

			switch(e.PropertyName)
			{
				case "MethodName":
				{
					OnPropertyChanged(e.PropertyName);

					break;
				}
			}
		}

		private void UpdateStatusIcon()
		{
			bool isPaused;

			using(new LockScope(ServiceLock.Instance))
			{
				// If the facade's current task is a different task, isPaused is true and the pause
				// icons are shown; if it is this task, the running icons are shown.
				isPaused = (_weighingTaskApplicationFacade.CurrentTask != Task);
			}

			if(!isPaused)
			{
				RegularStatusIconPath = PathProvider.GetIconPath("running_modifier_contentbtn_re");
				PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("running_modifier_contentbtn_pr");
			}
			else
			{
				RegularStatusIconPath = PathProvider.GetIconPath("pause_modifier_contentbtn_re");
				PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("pause_modifier_contentbtn_pr");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && !_disposed)
			{
				// The flag is set before the resources are released, so handlers running at the
				// same time see it and return.
				_disposed = true;

				ReleaseResources();
			}

			base.Dispose(disposing);
		}

		private void ReleaseResources()
		{
			if(_weighingTaskApplicationFacade != null)
			{
				_weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
				_weighingTaskApplicationFacade = null;
			}

			// Clearing Method and Task through their setters removes both PropertyChanged
			// subscriptions.
			Method = null;
			Task = null;
			_guiWorker = null;
		}
	}
}
