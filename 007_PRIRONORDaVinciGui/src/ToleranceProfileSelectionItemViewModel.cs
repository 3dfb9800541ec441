/*
 * Builds the view-model for one entry in a tolerance profile picker. The entry is either a real
 * profile, shown by its translated name plus a translated default suffix when that profile is the
 * default, or a 'none' entry when the constructor receives a null profile. The static constructor
 * registers bound property names with a type descriptor that all instances share and hand to the
 * base constructor. Each instance creates and activates its own indicator view-model, and
 * deactivates and disposes it on disposal. The select command only re-raises the IsSelected
 * notification, which the owning list listens for.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents the view-model for a single tolerance profile selection item.
    /// </summary>
    public class ToleranceProfileSelectionItemViewModel : NotifyPropertyChangedBase
    {
        #region Constants

        /// <summary>
        /// Shared per-type mapping from bound property names to accessors. The static constructor
        /// fills it before any instance hands it to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<ToleranceProfileSelectionItemViewModel> TypeDescriptor;

        #endregion




        #region Members

        /// <summary>
        /// Records that resources were released, so repeated Dispose calls release them only once.
        /// </summary>
        private volatile bool _disposed;
        private bool _isDefault;
        private string _nameWithSuffix;
        private bool _isSelected;
        private bool _isLocked;
        private bool _isEnabled;
        /// <summary>
        /// Assigned only in the constructor, and true only when no profile was given. Together with
        /// _isDefault it decides IsRegular.
        /// </summary>
        private readonly bool _isNone;

        #endregion




        #region Initialization

        static ToleranceProfileSelectionItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ToleranceProfileSelectionItemViewModel>();

            TypeDescriptor.MapProperty("IsDefault",
                vm => vm.IsDefault);

            // The bound name differs from the member: IsRegular is published as
            // IsNotDefaultAndNotNone, which is why the IsDefault setter raises that name too.
            TypeDescriptor.MapProperty("IsNotDefaultAndNotNone",
                vm => vm.IsRegular);

            TypeDescriptor.MapProperty("IsNone",
                vm => vm.IsNone);

            TypeDescriptor.MapProperty("NameWithSuffix",
                vm => vm.NameWithSuffix);

            TypeDescriptor.MapProperty("IsLocked",
                vm => vm.IsLocked);

            TypeDescriptor.MapProperty("IsEnabled",
                vm => vm.IsEnabled);

            TypeDescriptor.MapProperty("ToleranceProfileIndicatorViewModel",
                vm => vm.ToleranceProfileIndicatorViewModel);

            // IsSelected is the only mapping with a setter, so a binding can write the selection
            // back.
            TypeDescriptor.MapProperty("IsSelected",
                vm => vm.IsSelected,
                (vm, value) => vm.IsSelected = value);
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ToleranceProfileSelectionItemViewModel"/> class.
        /// </summary>
        /// <param name="toleranceProfile">The tolerance profile that this selection item represents. If <c>null</c>, this item will represent the 'none' selection.</param>
        /// <param name="guiWorker">The GUI thread worker.</param>
        /// <param name="isEnabled"><c>true</c> to indicate that the instance is enabled; otherwise, <c>false</c>.</param>
        /// <param name="isLocked"><c>true</c> to indicate that the instance is locked; otherwise, <c>false</c>.</param>
        [SuppressMessage("Microsoft.Usage",
            "CA2214:DoNotCallOverridableMethodsInConstructors",
            Justification = "Done in Activate()/Deactivate() implementation")]
        public ToleranceProfileSelectionItemViewModel(
            IToleranceProfile toleranceProfile,
            IWorker guiWorker,
            bool isEnabled,
            bool isLocked)
            : base(TypeDescriptor)
        {
            this.SelectCommand = new RelayCommand(this.HandleSelectCommand);

            this.ToleranceProfile = toleranceProfile;
            // Fields start false, so passing false here raises no change notification; only true
            // values notify.
            this.IsLocked = isLocked;
            this.IsEnabled = isEnabled;

            if (this.ToleranceProfile != null)
            {
                this.IsDefault = this.ToleranceProfile.IsDefault;
                var translatedName = LocalizationHelper.Translate(this.ToleranceProfile.Name);
                // Example: for a default profile whose name translates to Fine, the result is
                // Fine, a space, then the translated default suffix. A non-default profile gets
                // the translated name alone.
                this.NameWithSuffix = this.IsDefault
                    ? StringHelper.Format(
                        "{0} {1}",
                        translatedName,
                        LocalizationHelper.Translate("{SystemSettingsToleranceProfilesViewDefaultSuffix}"))
                    : translatedName;

                this.ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(this.ToleranceProfile, guiWorker);
            }
            else
            {
                // _isDefault is already false, so this raises nothing. _isNone is assigned
                // directly because it is readonly and has no setter.
                this.IsDefault = false;
                this._isNone = true;
                this.NameWithSuffix = LocalizationHelper.Translate("{ToleranceProfilesNone}");
                // The indicator is also built when the profile is null, so
                // ToleranceProfileIndicatorViewModel is non-null after construction in both
                // branches, and ReleaseResources relies on that.
                this.ToleranceProfileIndicatorViewModel = new ToleranceProfileIndicatorViewModel(this.ToleranceProfile, guiWorker);
            }

            // Paired with the Deactivate call in ReleaseResources.
            this.ToleranceProfileIndicatorViewModel.Activate();
        }

        #endregion




        #region Properties

        public IToleranceProfile ToleranceProfile { get; private set; }

        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; private set; }

        public bool IsDefault
        {
            get { return this._isDefault; }
            set 
            {
                if (this._isDefault == value)
                {
                    return;
                }

                this._isDefault = value;
                this.OnPropertyChanged("IsDefault");
                // IsRegular depends on _isDefault, so its bound name is notified together with
                // IsDefault.
                this.OnPropertyChanged("IsNotDefaultAndNotNone");
            }
        }

        public bool IsRegular
        {
            // True only for a real profile that is not the default; both the none item and the
            // default item yield false.
            get { return !this._isDefault && !this._isNone; }
        }

        public bool IsNone
        {
            get { return this._isNone; }
        }

        public string NameWithSuffix
        {
            get
            {
                return this._nameWithSuffix;
            }
            private set
            {
                if (this._nameWithSuffix == value)
                {
                    return;
                }

                this._nameWithSuffix = value;
                this.OnPropertyChanged("NameWithSuffix");
            }
        }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            private set
            {
                if (this._isEnabled == value)
                {
                    return;
                }

                this._isEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsLocked
        {
            get
            {
                return this._isLocked;
            }
            private set
            {
                if (this._isLocked == value)
                {
                    return;
                }

                this._isLocked = value;
                this.OnPropertyChanged("IsLocked");
            }
        }

        public bool IsSelected
        {
            get { return this._isSelected; }
            // Equal values are ignored, so assigning the current value raises no IsSelected
            // notification.
            set 
            {
                if (this._isSelected == value)
                {
                    return;
                }

                this._isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        public ICommand SelectCommand { get; private set; }

        #endregion




        #region Command handling

        /// <summary>
        /// Raises IsSelected without changing its value. The owning list's handler reacts to every
        /// IsSelected notification while the item is selected, so an already selected item can
        /// still be recorded as the chosen one.
        /// </summary>
        void HandleSelectCommand()
        {
            this.OnPropertyChanged("IsSelected");
        }

        #endregion




        #region Disposing

        protected override void Dispose(bool disposing)
        {
            // Resources are released only on managed disposal and only the first time; the base
            // Dispose runs in every case.
            if (disposing && !this._disposed)
            {
                this.ReleaseResources();
                this._disposed = true;
            }

            // Call base
            base.Dispose(disposing);
        }

        void ReleaseResources()
        {
            this.ToleranceProfile = null;
            // The indicator is deactivated before it is disposed, then the reference is dropped.
            this.ToleranceProfileIndicatorViewModel.Deactivate();
            this.ToleranceProfileIndicatorViewModel.Dispose();
            this.ToleranceProfileIndicatorViewModel = null;
        }

        #endregion
    }
}
