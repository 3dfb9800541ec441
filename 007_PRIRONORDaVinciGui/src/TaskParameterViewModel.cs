/*
 * Holds one editable task parameter for the GUI (label, value, suffix, visibility and edit flags)
 * and sends change notifications for the properties mapped in the static type descriptor. A new
 * ValueText goes through one of two validation modes chosen by the constructor. Only a valid value
 * is stored, and each accepted assignment raises ValueTextSet so an owning view model can react.
 * UpdateState turns a ParameterState into the IsShown, IsEditable and IsLocked flags. OnEndEdit
 * calls the callback installed with SetSaveCallback, if there is one.
 */
namespace PRIRONOR.DaVinci.Gui {
	using System;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.XamlBridge.Framework.Base;
	using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
	using PRIRONOR.Spectra.XamlBridge.Framework.View;

	public class TaskParameterViewModel : BaseViewModel {
		/// <summary>
		/// Built once in the static constructor and shared by every instance through the base
		/// constructor; only the properties mapped there are exposed to bindings.
		/// </summary>
		private static readonly ITypeDescriptor<TaskParameterViewModel> TypeDescriptor;

		private string _labelText;
		private string _valueText;
		private string _suffixText;
		private bool _isShown;
		private bool _isEditable;
		private bool _isLocked;
		private float _parametersWidth;
		private string _taskParameterType;

		/// <summary>
		/// Exactly one validation mode is set per instance: the first constructor fills this
		/// single-argument check, and the second fills the two-argument check plus the provider of
		/// its second argument.
		/// </summary>
		private readonly Func<string, bool> _checkIsValueTextValid;
		private readonly Func<string, object, bool> _checkIsValueTextValidWithSecondParameter;
		private readonly Func<object> _getSecondParameter;
		private Action _saveCallback;

		/// <summary>
		/// Raised after every accepted ValueText assignment, even one that leaves the value
		/// unchanged, and after ClearValueText clears a non-null value.
		/// </summary>
		public event EventHandler ValueTextSet;

		static TaskParameterViewModel() {
			// Root
			TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<TaskParameterViewModel>();
			TypeDescriptor.MapProperty(nameof(IsShown), vm => vm.IsShown);
			TypeDescriptor.MapProperty(nameof(LabelText), vm => vm.LabelText);
			TypeDescriptor.MapProperty(nameof(IsLocked), vm => vm.IsLocked);
			TypeDescriptor.MapProperty(nameof(IsEditable), vm => vm.IsEditable);
			TypeDescriptor.MapProperty(nameof(SuffixText), vm => vm.SuffixText);
			TypeDescriptor.MapProperty(nameof(ParametersWidth), vm => vm.ParametersWidth);
			TypeDescriptor.MapProperty(nameof(TaskParameterType), vm => vm.TaskParameterType);
			// ValueText is the only mapped property with a setter, so it is the only one a binding
			// can write back.
			TypeDescriptor.MapProperty(nameof(ValueText), vm => vm.ValueText, (vm, value) => vm.ValueText = value);
		}

		public TaskParameterViewModel(Func<string, bool> checkIsValueTextValid, Func<string, bool, bool> guiValidator)
			: base(TypeDescriptor) {
			_checkIsValueTextValid = ParameterHelper.ThrowIfNull(checkIsValueTextValid, nameof(checkIsValueTextValid));
			RegisterValidator("TaskParameters", (text, intermediate) => guiValidator(text, intermediate));
		}

        /// <summary>
        /// This overload leaves the single-argument check null, so IsValueValid always takes its
        /// second branch, fetching the extra argument fresh on each validation.
        /// </summary>
        public TaskParameterViewModel(Func<string, object, bool> checkIsValueTextValid, Func<object> getSecondParameter, Func<string, bool, bool> guiValidator) 
            : base(TypeDescriptor)
        {
			_checkIsValueTextValidWithSecondParameter = ParameterHelper.ThrowIfNull(checkIsValueTextValid, nameof(checkIsValueTextValid));
			_getSecondParameter = ParameterHelper.ThrowIfNull(getSecondParameter, nameof(getSecondParameter));
			RegisterValidator("TaskParameters", (text, intermediate) => guiValidator(text, intermediate));
		}

		public string LabelText {
			get {
				return _labelText;
			}

			private set {
				if(_labelText == value) return;

				_labelText = value;
				OnPropertyChanged(nameof(LabelText));
			}
		}

		public string ValueText {
			get {
				return _valueText;
			}

			set {
				// A rejected value is never stored; the notification is queued on the dispatcher
				// so that, after this setter returns, the view re-reads the old stored value,
				// unless the instance was disposed in the meantime.
				if(!IsValueValid(value)) {
					Application.Current.Dispatcher.BeginInvoke(() => {
						if(!IsDisposed) OnPropertyChanged(nameof(ValueText));
					});
					return;
				}
				if(_valueText != value) {
					_valueText = value;
					OnPropertyChanged(nameof(ValueText));
				}

				// Runs for valid values whether or not they differ from the stored one.
				OnValueTextSet();
			}
		}

		/// <summary>
		/// Skips validation entirely, so null can be stored even when the checks would reject it;
		/// nothing happens if the value is already null.
		/// </summary>
		public void ClearValueText() {
			if(_valueText == null) return;

			_valueText = null;
			OnPropertyChanged(nameof(ValueText));
			OnValueTextSet();
		}

		private bool IsValueValid(string value) {
			bool isValueTextValid;
			// A non-null single-argument check means the first constructor was used; otherwise the
			// second constructor's check and argument provider are used.
			if(_checkIsValueTextValid != null) {
				isValueTextValid = _checkIsValueTextValid(value);
			} else {
				var secondParameter = _getSecondParameter();
				isValueTextValid = _checkIsValueTextValidWithSecondParameter(value, secondParameter);
			}
			return isValueTextValid;
		}

		private void OnValueTextSet() {
			// Copying the delegate to a local keeps the null check and the call on the same
			// subscriber list.
			var handler = ValueTextSet;
			if(handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		public string SuffixText {
			get {
				return _suffixText;
			}

			private set {
				if(_suffixText == value) return;

				_suffixText = value;
				OnPropertyChanged(nameof(SuffixText));
			}
		}

		public bool IsShown {
			get {
				return _isShown;
			}

			private set {
				if(_isShown == value) return;

				_isShown = value;
				OnPropertyChanged(nameof(IsShown));
			}
		}

		public bool IsEditable {
			get {
				return _isEditable;
			}

			private set {
				if(_isEditable == value) return;

				_isEditable = value;
				OnPropertyChanged(nameof(IsEditable));
			}
		}

		public bool IsLocked {
			get {
				return _isLocked;
			}

			private set {
				if(_isLocked == value) return;

				_isLocked = value;
				OnPropertyChanged(nameof(IsLocked));
			}
		}

		public float ParametersWidth {
			get {
				return _parametersWidth;
			}

			set {
				if(_parametersWidth.Equals(value)) return;

				_parametersWidth = value;
			}
		}

		public string TaskParameterType {
			get {
				return _taskParameterType;
			}

			private set {
				if(_taskParameterType == value) return;

				_taskParameterType = value;
				OnPropertyChanged(nameof(TaskParameterType));
			}
		}

		public void UpdateLabelText(string labelText) {
			LabelText = labelText;
		}

		public void UpdateSuffixText(string suffixText) {
			SuffixText = suffixText;
		}

		/// <summary>
		/// Stores the enum member's name as text, for example a member named Numeric becomes
		/// "Numeric".
		/// </summary>
		public void UpdateDataTemplate(TaskParameterType taskParameterType) {
			TaskParameterType = taskParameterType.ToString();
		}

		public void SetSaveCallback(Action saveCallback) {
			_saveCallback = saveCallback;
		}

		/// <summary>
		/// Does nothing until SetSaveCallback has supplied a non-null action; a later call replaces
		/// the earlier callback.
		/// </summary>
		public override void OnEndEdit() {
			if(_saveCallback != null) {
				_saveCallback();
			}
		}

		/// <summary>
		/// NotAvailable hides the parameter. Editable shows it and allows editing. NotEditable
		/// shows it read-only. Locked shows it read-only with IsLocked set. Any other value throws.
		/// </summary>
		public void UpdateState(ParameterState state) {
			switch(state) {
				case ParameterState.NotAvailable:
					IsShown = false;
					IsEditable = false;
					IsLocked = false;
					break;

				case ParameterState.Editable:
					IsShown = true;
					IsEditable = true;
					IsLocked = false;
					break;

				case ParameterState.NotEditable:
					IsShown = true;
					IsEditable = false;
					IsLocked = false;
					break;

				case ParameterState.Locked:
					IsShown = true;
					IsEditable = false;
					IsLocked = true;
					break;

				default:
					throw new InvalidOperationException("Unknown task parameter state: " + state);
			}
		}
	}
}
