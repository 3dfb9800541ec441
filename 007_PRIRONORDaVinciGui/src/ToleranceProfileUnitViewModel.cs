/*
 * Holds one weight unit's row in a tolerance profile: whether the unit is allowed, a localized
 * label, and whether the current user lacks the permission to change it. The label and the
 * permission flag are computed once in the constructor and never refreshed. IsAllowed is the only
 * bindable value that can be written. ResetIsAllowed sets IsAllowed back to true while raising
 * ResetOfIsAllowedRunning. During the reset, code reacting to the change can tell it apart from an
 * edit.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    public class ToleranceProfileUnitViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ToleranceProfileUnitViewModel> TypeDescriptor = GetTypeDescriptor<ToleranceProfileUnitViewModel>();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ToleranceProfileUnitViewModel()
        {
            // IsAllowed gets both a getter and a setter, so bindings can write it. Label and
            // CannotConfigureToleranceProfile are read-only.
            TypeDescriptor.MapProperty(
                "IsAllowed",
                model => model.IsAllowed,
                (vm, value) => vm.IsAllowed = value);

            TypeDescriptor.MapProperty(
                "Label",
                model => model.Label);

            TypeDescriptor.MapProperty(
                "CannotConfigureToleranceProfile",
                model => model.CannotConfigureToleranceProfile);
        }

        private bool _isAllowed;

        public ToleranceProfileUnitViewModel(WeightUnit unit, bool isAllowed)
            : base(TypeDescriptor)
        {
            this.Unit = unit;
            // Sets the field directly, so no change notification is raised while the object is
            // being constructed.
            _isAllowed = isAllowed;
            // Builds the resource key from the unit's string form between a fixed prefix and a
            // closing brace.
            this.Label = LocalizationHelper.Translate("{SystemSettingsToleranceProfileUnit" + unit + "}");
            // The permission is checked once here; a later change of user or rights does not
            // update this flag.
            this.CannotConfigureToleranceProfile = !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.CustomizeToleranceProfile);
        }

        public WeightUnit Unit { get; private set; }

        public bool CannotConfigureToleranceProfile { get; private set; }

        public bool IsAllowed
        {
            get
            {
                return _isAllowed;
            }

            set
            {
                // Raises PropertyChanged only on a real change, so setting the current value
                // causes no notification.
                if (_isAllowed != value)
                {
                    _isAllowed = value;
                    this.OnPropertyChanged("IsAllowed");
                }
            }
        }

        public string Label { get; private set; }

        /// <summary>
        /// Stays true only while ResetIsAllowed runs, so handlers of the IsAllowed change can check
        /// it.
        /// </summary>
        public bool ResetOfIsAllowedRunning { get; private set; }

        /// <summary>
        /// Reset the isAllowed bool.
        /// </summary>
        public void ResetIsAllowed()
        {
            // The finally block clears the flag even if a change handler throws.
            try
            {
                this.ResetOfIsAllowedRunning = true;
                // If IsAllowed is already true, no change notification is raised during the reset.
                this.IsAllowed = true;
            }
            finally
            {
                this.ResetOfIsAllowedRunning = false;
            }
        }
    }
}
