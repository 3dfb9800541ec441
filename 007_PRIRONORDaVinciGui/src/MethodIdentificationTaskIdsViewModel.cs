/*
 * View model that shows and edits up to three task identifiers of a weighing method on a settings
 * screen. Getters read the method under a shared lock, translating names and defaults through
 * localization and modes through MethodsValueTranslator. Setters and selection commands validate
 * input and write it straight back to the method without raising their own notifications. The UI
 * refreshes only when the method raises PropertyChanged, which OnMethodPropertyChanged moves onto
 * the dispatcher thread and re-raises, together with the derived HasTaskIdN and
 * TaskIdDefaultLabelN properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
  public class MethodIdentificationTaskIdsViewModel : NotifyPropertyChangedBase
	{
		private readonly ILocalization _localization;
		#region Type descriptor

		/// <summary>
		/// Shared by every instance; the static constructor registers each bindable name with a
		/// getter, plus a setter for the name and default fields, which are the only ones editable
		/// through bindings.
		/// </summary>
		private static readonly ITypeDescriptor<MethodIdentificationTaskIdsViewModel> TypeDescriptor = GetTypeDescriptor<MethodIdentificationTaskIdsViewModel>();

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		static MethodIdentificationTaskIdsViewModel()
		{
			TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
			TypeDescriptor.MapProperty("IsTaskIdCountEnabled", vm => vm.IsTaskIdCountEnabled);
			TypeDescriptor.MapProperty("IsTaskIdName1Enabled", vm => vm.IsTaskIdName1Enabled);
			TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
			TypeDescriptor.MapProperty("TaskIdCountCommand", vm => vm.TaskIdCountCommand);
			TypeDescriptor.MapProperty("TaskIdMode1Command", vm => vm.TaskIdMode1Command);
			TypeDescriptor.MapProperty("TaskIdMode2Command", vm => vm.TaskIdMode2Command);
			TypeDescriptor.MapProperty("TaskIdMode3Command", vm => vm.TaskIdMode3Command);
			TypeDescriptor.MapProperty("TaskIdCount", vm => vm.TaskIdCount);
			TypeDescriptor.MapProperty("HasTaskId1", vm => vm.HasTaskId1);
			TypeDescriptor.MapProperty("HasTaskId2", vm => vm.HasTaskId2);
			TypeDescriptor.MapProperty("HasTaskId3", vm => vm.HasTaskId3);
			TypeDescriptor.MapProperty("TaskIdMode1", vm => vm.TaskIdMode1);
			TypeDescriptor.MapProperty("TaskIdMode2", vm => vm.TaskIdMode2);
			TypeDescriptor.MapProperty("TaskIdMode3", vm => vm.TaskIdMode3);
			TypeDescriptor.MapProperty("TaskIdName1", vm => vm.TaskIdName1, (vm, value) => vm.TaskIdName1 = value);
			TypeDescriptor.MapProperty("TaskIdName2", vm => vm.TaskIdName2, (vm, value) => vm.TaskIdName2 = value);
			TypeDescriptor.MapProperty("TaskIdName3", vm => vm.TaskIdName3, (vm, value) => vm.TaskIdName3 = value);
			TypeDescriptor.MapProperty("TaskIdDefault1", vm => vm.TaskIdDefault1, (vm, value) => vm.TaskIdDefault1 = value);
			TypeDescriptor.MapProperty("TaskIdDefault2", vm => vm.TaskIdDefault2, (vm, value) => vm.TaskIdDefault2 = value);
			TypeDescriptor.MapProperty("TaskIdDefault3", vm => vm.TaskIdDefault3, (vm, value) => vm.TaskIdDefault3 = value);
			TypeDescriptor.MapProperty("TaskIdDefaultLabel1", vm => vm.TaskIdDefaultLabel1);
			TypeDescriptor.MapProperty("TaskIdDefaultLabel2", vm => vm.TaskIdDefaultLabel2);
			TypeDescriptor.MapProperty("TaskIdDefaultLabel3", vm => vm.TaskIdDefaultLabel3);
		}

		#endregion
		#region Constructor

		/// <summary>
		/// Every read and write of the method goes through this shared lock. The name and default
		/// setters call their own getters inside DoSafe, so DoSafe is entered twice on the same
		/// thread there.
		/// </summary>
		private static readonly ReentrantLock Lock = ServiceLock.Instance;

		private IWeighingMethod _method;
		private bool _areTaskIdsDefinable;
		private bool _isEnabled;
		private bool _isLocked;
		private readonly ISelectionService _selectionService;
		/// <summary>
		/// Display strings offered in the mode selection: only Manual and Sample, though _idModes
		/// can map four values back.
		/// </summary>
		private readonly IList<string> _taskIdModes;
		/// <summary>
		/// Reverse lookup from translated display text to enum value; the translations must be
		/// distinct, or the initializer throws on a duplicate key.
		/// </summary>
		private readonly Dictionary<string, IdentifierSuffix> _idModes;

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		public MethodIdentificationTaskIdsViewModel(ISelectionService selectionService, IWeighingMethod method, ILocalization localization)
			: base(TypeDescriptor)
		{
			_localization = localization;
			_selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");
			_method = ParameterHelper.ThrowIfNull(method, "method");

			TaskIdCountCommand = new RelayCommand(HandleTaskIdCountCommand);
			TaskIdMode1Command = new RelayCommand(HandleTaskIdMode1Command);
			TaskIdMode2Command = new RelayCommand(HandleTaskIdMode2Command);
			TaskIdMode3Command = new RelayCommand(HandleTaskIdMode3Command);

			_taskIdModes = new List<string>
			{
				MethodsValueTranslator.Translate(IdentifierSuffix.Manual),
				MethodsValueTranslator.Translate(IdentifierSuffix.Sample)
			};
			_idModes = new Dictionary<string, IdentifierSuffix>
			{
				{MethodsValueTranslator.Translate(IdentifierSuffix.Manual), IdentifierSuffix.Manual},
				{MethodsValueTranslator.Translate(IdentifierSuffix.Sample), IdentifierSuffix.Sample},
				{MethodsValueTranslator.Translate(IdentifierSuffix.Time), IdentifierSuffix.Time},
				{MethodsValueTranslator.Translate(IdentifierSuffix.Generic), IdentifierSuffix.Generic}
			};

			// _method is already set, so this first unsubscribes a handler that was never
			// attached, which has no effect, and then subscribes to the method's events.
			UpdateMethodReference(method);
		}
		#endregion
		#region Properties

		public bool AreTaskIdsDefinable
		{
			get { return _areTaskIdsDefinable; }
			set { _areTaskIdsDefinable = value; }
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			// Recomputes the dependent enabled flags on every assignment, even if the value is
			// unchanged, so Method must already be set.
			set
			{
				_isEnabled = value;
				UpdateIsTaskIdCountEnabledAndTaskIdName1Enabled();
			}
		}

		public string TaskIdDefaultLabel1
		{
			get
			{
				// Manual mode gets the manual label; any other mode (Sample, Time, Generic) gets
				// the automatic one.
				return Lock.DoSafe(() => Method.TaskIdMode1 == IdentifierSuffix.Manual ? IdDefaultLabelManual : IdDefaultLabelAutomatic);
			}
		}

		public string TaskIdDefaultLabel2
		{
			get
			{
				return Lock.DoSafe(() => Method.TaskIdMode2 == IdentifierSuffix.Manual ? IdDefaultLabelManual : IdDefaultLabelAutomatic);
			}
		}

		public string TaskIdDefaultLabel3
		{
			get
			{
				return Lock.DoSafe(() => Method.TaskIdMode3 == IdentifierSuffix.Manual ? IdDefaultLabelManual : IdDefaultLabelAutomatic);
			}
		}

		public string TaskIdMode1 { get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.TaskIdMode1)); } }
		public string TaskIdMode2 { get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.TaskIdMode2)); } }
		public string TaskIdMode3 { get { return MethodsValueTranslator.Translate(Lock.DoSafe(() => Method.TaskIdMode3)); } }
		/// <summary>
		/// For a count of 2, HasTaskId1 and HasTaskId2 are true and HasTaskId3 is false.
		/// </summary>
		public bool HasTaskId1 { get { return Lock.DoSafe(() => Method.TaskIdCount >= 1); } }
		public bool HasTaskId2 { get { return Lock.DoSafe(() => Method.TaskIdCount >= 2); } }
		public bool HasTaskId3 { get { return Lock.DoSafe(() => Method.TaskIdCount >= 3); } }
		public string TaskIdCount
		{
			get { return Lock.DoSafe(() => Method.TaskIdCount.ToString(CultureInfo.InvariantCulture)); }
			// Only reached from the count selection, whose items are the numbers from
			// MinTaskIdCount to MaxTaskIdCount, so the text is numeric. The view is refreshed by
			// the method's own TaskIdCount event.
			private set { Lock.DoSafe(() => Method.TaskIdCount = NumberHelper.ParseByte(value).Value); }
		}

		public ICommand TaskIdMode1Command { get; private set; }
		public ICommand TaskIdMode2Command { get; private set; }
		public ICommand TaskIdMode3Command { get; private set; }
		public ICommand TaskIdCountCommand { get; private set; }

		public bool IsLocked
		{
			get { return _isLocked; }
			set
			{
				_isLocked = value;
				OnPropertyChanged("IsLocked");
			}
		}

		public bool IsTaskIdName1Enabled { get; private set; }
		public bool IsTaskIdCountEnabled { get; private set; }

		public string TaskIdName1
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdName1)); }
			set
			{
				// A non-empty result is a validation message. The rejected value is not stored,
				// and a notification is posted after the current set has finished, so the bound
				// control reads the unchanged value again and shows it.
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdName1");
					return;
				}
				// Compares against the translated text the getter returns, so if the user submits
				// the text exactly as shown, the stored, untranslated value is kept instead of
				// being replaced by its translation.
				Lock.DoSafe(() => Method.TaskIdName1 = TaskIdName1 != value ? value : Method.TaskIdName1);
			}
		}

		public string TaskIdName2
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdName2)); }
			set
			{
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdName2");
					return;
				}
				Lock.DoSafe(() => Method.TaskIdName2 = TaskIdName2 != value ? value : Method.TaskIdName2);
			}
		}

		public string TaskIdName3
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdName3)); }
			set
			{
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierName(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdName3");
					return;
				}
				Lock.DoSafe(() => Method.TaskIdName3 = TaskIdName3 != value ? value : Method.TaskIdName3);
			}
		}

		public string TaskIdDefault1
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdDefault1)); }
			set
			{
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdDefault1");
					return;
				}
				// Same rule as the names, but with identifier value validation instead of
				// identifier name validation.
				Lock.DoSafe(() => Method.TaskIdDefault1 = TaskIdDefault1 != value ? value : Method.TaskIdDefault1);
			}
		}

		public string TaskIdDefault2
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdDefault2)); }
			set
			{
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdDefault2");
					return;
				}
				Lock.DoSafe(() => Method.TaskIdDefault2 = TaskIdDefault2 != value ? value : Method.TaskIdDefault2);
			}
		}

		public string TaskIdDefault3
		{
			get { return Lock.DoSafe(() => _localization.Translate(Method.TaskIdDefault3)); }
			set
			{
				if (!string.IsNullOrEmpty(ValidationHelper.ValidateIdentifierValue(value)))
				{
					BeginInvokePropertyChangedEventAndExecuteIfNotDisposed("TaskIdDefault3");
					return;
				}
				Lock.DoSafe(() => Method.TaskIdDefault3 = TaskIdDefault3 != value ? value : Method.TaskIdDefault3);
			}
		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Moves the PropertyChanged subscription from the old method to the new one. Passing the
		/// current method unsubscribes and subscribes again, so the handler is never attached
		/// twice.
		/// </summary>
		public void UpdateMethodReference(IWeighingMethod method)
		{
			if (_method != null)
				_method.PropertyChanged -= OnMethodPropertyChanged;

			Method = method;

			if (_method != null)
				_method.PropertyChanged += OnMethodPropertyChanged;
		}

		#endregion
		#region Private Methods

		private void OnMethodPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Ignores events after disposal; the posted call passes through this check again when
			// it runs.
			if (IsDisposed)
				return;

			var dispatcher = Application.Current.Dispatcher;
			// Events raised on other threads are posted to the UI thread, and this method runs
			// again there.
			if (!dispatcher.CheckAccess())
			{
				dispatcher.BeginInvoke(() => OnMethodPropertyChanged(sender, e));
				return;
			}

			// Raises derived properties first, e.g. a TaskIdMode2 change raises
			// TaskIdDefaultLabel2 and then TaskIdMode2. Method property names that match this view
			// model's names, such as TaskIdName1, are forwarded as they are.
			switch (e.PropertyName)
			{
				case "TaskIdCount":
					OnPropertyChanged("HasTaskId1");
					OnPropertyChanged("HasTaskId2");
					OnPropertyChanged("HasTaskId3");
					break;
				case "TaskIdMode1":
					OnPropertyChanged("TaskIdDefaultLabel1");
					break;
				case "TaskIdMode2":
					OnPropertyChanged("TaskIdDefaultLabel2");
					break;
				case "TaskIdMode3":
					OnPropertyChanged("TaskIdDefaultLabel3");
					break;
			}
			OnPropertyChanged(e.PropertyName);
		}
		private IWeighingMethod Method
		{
			get { return _method; }
			set { _method = value; }
		}

		private void UpdateIsTaskIdCountEnabledAndTaskIdName1Enabled()
		{
			// The count can only be chosen when there is a range: with min = max = 1 it stays
			// disabled even if IsEnabled is true.
			IsTaskIdCountEnabled = IsEnabled && !(Method.MinTaskIdCount == Method.MaxTaskIdCount);
			// The first name is locked for titration methods.
			IsTaskIdName1Enabled = IsEnabled && !(Method is ITitrationMethod);

			OnPropertyChanged("IsTaskIdCountEnabled");
			OnPropertyChanged("IsTaskIdName1Enabled");
			OnPropertyChanged("IsEnabled");
		}

		private void HandleTaskIdCountCommand()
		{
			var items = new List<string>();
			// With min 1 and max 3, the choices are "1", "2" and "3".
			for (var i = Method.MinTaskIdCount; i <= Method.MaxTaskIdCount; i++)
				items.Add(NumberHelper.ToString((int?)i));
			// The current count is passed so the dialog can preselect it; an accepted choice goes
			// through the private TaskIdCount setter.
			SelectValue(_localization.Translate("{MethodSettingsTaskIdCountLabel}"), items, TaskIdCount, count => TaskIdCount = count);
		}

		private void HandleTaskIdMode1Command()
		{
			// The chosen display text is mapped back to an enum through GetIdMode and written
			// under the lock; the method's TaskIdMode1 event then refreshes the mode and its
			// default label.
			SelectValue(_localization.Translate("{MethodSettingsTaskIdLabel1}"), _taskIdModes, TaskIdMode1, key => Lock.DoSafe(() => Method.TaskIdMode1 = GetIdMode(key)));
		}

		private void HandleTaskIdMode2Command()
		{
			SelectValue(_localization.Translate("{MethodSettingsTaskIdLabel2}"), _taskIdModes, TaskIdMode2, key => Lock.DoSafe(() => Method.TaskIdMode2 = GetIdMode(key)));
		}

		private void HandleTaskIdMode3Command()
		{
			SelectValue(_localization.Translate("{MethodSettingsTaskIdLabel3}"), _taskIdModes, TaskIdMode3, key => Lock.DoSafe(() => Method.TaskIdMode3 = GetIdMode(key)));
		}

		private IdentifierSuffix GetIdMode(string key)
		{
			IdentifierSuffix value;
			// On a missing key TryGetValue leaves value at the enum's default (zero), which is
			// what gets returned and written.
			_idModes.TryGetValue(key, out value);
			return value;
		}

		private void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
		{
			// The callback runs only for an accepted selection, at whatever time the service
			// invokes it; cancelling leaves the method unchanged.
			_selectionService.ShowSelection(title, values, current, (selection, isInputAccepted) =>
			{
				if (isInputAccepted)
				{
					callback(selection);
				}
			});
		}

		/// <summary>
		/// Translated again on each read; nothing is cached.
		/// </summary>
		private string IdDefaultLabelManual { get { return _localization.Translate("{MethodSettingsIdDefaultLabelManual}"); } }
		private string IdDefaultLabelAutomatic { get { return _localization.Translate("{MethodSettingsIdDefaultLabelAutomatic}"); } }

		/// <summary>
		/// Used to restore a control after a rejected edit. Disposal is checked when the posted
		/// action runs, because the view model may be disposed between posting and execution.
		/// </summary>
		private void BeginInvokePropertyChangedEventAndExecuteIfNotDisposed(string propertyName)
		{
			Application.Current.Dispatcher.BeginInvoke(() => {
				if (!IsDisposed)
					OnPropertyChanged(propertyName);
			});
		}
		#endregion
	}
}
