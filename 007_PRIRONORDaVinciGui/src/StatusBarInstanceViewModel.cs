/*
 * Holds the state of one status bar entry, keyed by a Guid, and exposes it as bindable properties.
 * The static constructor registers the bindable property names with a shared type descriptor.
 * Update then rewrites every value in one call, and each setter raises a change notification only
 * when its value differs. The two buttons are bound to commands created once in the constructor.
 * Pressing one runs whatever callback the latest Update stored, so callbacks can change without
 * rebinding.
 */
using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class StatusBarInstanceViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances and handed to the base constructor; it carries the
        /// name-to-getter mappings built in the static constructor.
        /// </summary>
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<StatusBarInstanceViewModel> TypeDescriptor;

        private string _message;
        private Action _primaryButtonCallback;
        private string _primaryButtonText;
        private bool _isPrimaryButtonVisible;
        private Action _secondaryButtonCallback;
        private string _secondaryButtonText;
        private bool _isSecondaryButtonVisible;
        private StatusBarMode _mode;
        private string _modeState;
        private bool _isProgress;
        private bool _isProgressWithEnabledWorkflowActionButton;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static StatusBarInstanceViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<StatusBarInstanceViewModel>();

            // Each mapping pairs a property name with its getter. Mode has no entry here; its
            // bound form is the ModeState string, which is mapped.
            TypeDescriptor.MapProperty("Message", model => model.Message);
            TypeDescriptor.MapProperty("IsPrimaryButtonVisible", model => model.IsPrimaryButtonVisible);
            TypeDescriptor.MapProperty("PrimaryButtonText", model => model.PrimaryButtonText);
            TypeDescriptor.MapProperty("PrimaryButtonCommand", model => model.PrimaryButtonCommand);
            TypeDescriptor.MapProperty("IsSecondaryButtonVisible", model => model.IsSecondaryButtonVisible);
            TypeDescriptor.MapProperty("SecondaryButtonText", model => model.SecondaryButtonText);
            TypeDescriptor.MapProperty("SecondaryButtonCommand", model => model.SecondaryButtonCommand);
            TypeDescriptor.MapProperty("ModeState", model => model.ModeState);
            TypeDescriptor.MapProperty("IsProgress", model => model.IsProgress);
            TypeDescriptor.MapProperty("IsProgressWithEnabledWorkflowActionButton", model => model.IsProgressWithEnabledWorkflowActionButton);
        }

        /// <summary>
        /// The commands are created once per instance and never replaced, so a view bound to them
        /// stays valid across any number of Update calls.
        /// </summary>
        public StatusBarInstanceViewModel(Guid id)
            : base(TypeDescriptor)
        {
            this.Id = id;

            this.PrimaryButtonCommand = new RelayCommand(HandlePrimaryButtonCommand);
            this.SecondaryButtonCommand = new RelayCommand(HandleSecondaryButtonCommand);
        }

        /// <summary>
        /// Replaces the whole entry state. A null button text falls back to a translated default. A
        /// button is visible only if it has a callback and the mode is neither Confirm nor Hint.
        /// For example, mode Confirm with a non-null primary callback leaves IsPrimaryButtonVisible
        /// false, while the callback is still stored.
        /// </summary>
        public void Update(bool isProgress, bool enableWorkflowActionButton, StatusBarMode mode, string message, string primaryButtonText,
            Action primaryButtonCallback, string secondaryButtonText, Action secondaryButtonCallback)
        {
            this.IsProgress = isProgress;
            this.IsProgressWithEnabledWorkflowActionButton = enableWorkflowActionButton;

            // Setting Mode also updates ModeState, which raises the notification the view listens
            // to.
            this.Mode = mode;
            this.Message = message;

            this.PrimaryButtonText = primaryButtonText ?? LocalizationHelper.Translate("{GlobalStatusBarButtonTextCancel}");
            this.IsPrimaryButtonVisible = primaryButtonCallback != null && mode != StatusBarMode.Confirm && mode != StatusBarMode.Hint;
            // The command reads this field only when pressed, so the callback from the most recent
            // Update is the one that runs.
            this._primaryButtonCallback = primaryButtonCallback;
            this.SecondaryButtonText = secondaryButtonText ?? LocalizationHelper.Translate("{GlobalStatusBarButtonTextInfo}");
            this.IsSecondaryButtonVisible = secondaryButtonCallback != null && mode != StatusBarMode.Confirm && mode != StatusBarMode.Hint;
            this._secondaryButtonCallback = secondaryButtonCallback;
        }

        #region Properties

        /// <summary>
        /// Fixed at construction and never reassigned, so it raises no change notification.
        /// </summary>
        public Guid Id
        {
            get;
            private set;
        }

        public bool IsProgress
        {
            get { return this._isProgress; }
            private set
            {
                // Notifications fire only on an actual change, so repeating Update with the same
                // values raises nothing for those properties.
                if (this._isProgress != value)
                {
                    this._isProgress = value;
                    OnPropertyChanged("IsProgress");
                }
            }
        }

        public bool IsProgressWithEnabledWorkflowActionButton
        {
            get { return this._isProgressWithEnabledWorkflowActionButton; }
            private set
            {
                if (this._isProgressWithEnabledWorkflowActionButton != value)
                {
                    this._isProgressWithEnabledWorkflowActionButton = value;
                    OnPropertyChanged("IsProgressWithEnabledWorkflowActionButton");
                }
            }
        }

        public string Message
        {
            get { return this._message; }
            private set
            {
                // String comparison here is by value, so assigning an equal but distinct string
                // instance raises no notification.
                if (this._message != value)
                {
                    this._message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        public string ModeState
        {
            get { return this._modeState; }
            private set
            {
                if (this._modeState != value)
                {
                    this._modeState = value;
                    OnPropertyChanged("ModeState");
                }
            }
        }

        /// <summary>
        /// Raises no notification for Mode itself. Observers see the change through ModeState, e.g.
        /// Hint becomes the string "Hint".
        /// </summary>
        public StatusBarMode Mode
        {
            get { return this._mode; }
            private set
            {
                if (this._mode != value)
                {
                    this._mode = value;
                    this.ModeState = this._mode.ToString();
                }
            }
        }

        public bool IsPrimaryButtonVisible
        {
            get { return this._isPrimaryButtonVisible; }
            private set
            {
                if (this._isPrimaryButtonVisible != value)
                {
                    this._isPrimaryButtonVisible = value;
                    OnPropertyChanged("IsPrimaryButtonVisible");
                }
            }
        }

        public string PrimaryButtonText
        {
            get { return this._primaryButtonText; }
            private set
            {
                if (this._primaryButtonText != value)
                {
                    this._primaryButtonText = value;
                    OnPropertyChanged("PrimaryButtonText");
                }
            }
        }

        /// <summary>
        /// Runs HandlePrimaryButtonCommand, so it does nothing while no primary callback is stored.
        /// </summary>
        public ICommand PrimaryButtonCommand
        {
            get;
            private set;
        }

        public bool IsSecondaryButtonVisible
        {
            get { return this._isSecondaryButtonVisible; }
            private set
            {
                if (this._isSecondaryButtonVisible != value)
                {
                    this._isSecondaryButtonVisible = value;
                    OnPropertyChanged("IsSecondaryButtonVisible");
                }
            }
        }

        public string SecondaryButtonText
        {
            get { return this._secondaryButtonText; }
            private set
            {
                if (this._secondaryButtonText != value)
                {
                    this._secondaryButtonText = value;
                    OnPropertyChanged("SecondaryButtonText");
                }
            }
        }

        public ICommand SecondaryButtonCommand
        {
            get;
            private set;
        }

        #endregion Properties

        /// <summary>
        /// Does nothing before the first Update or after an Update that passed a null callback.
        /// </summary>
        private void HandlePrimaryButtonCommand()
        {
            if (this._primaryButtonCallback != null)
            {
                this._primaryButtonCallback();
            }
        }

        /// <summary>
        /// Same as the primary handler, reading the secondary callback stored by the latest Update.
        /// </summary>
        private void HandleSecondaryButtonCommand()
        {
            if (this._secondaryButtonCallback != null)
            {
                this._secondaryButtonCallback();
            }
        }
    }
}
