namespace PRIRONOR.DaVinci.Gui
{
    using System.ComponentModel;

    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    using MethodInfo = PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import.MethodInfo;

    /// <inheritdoc />
    /// <summary>
    /// ViewModel class that represents a method within the method list. The ViewModel for this is used within the MethodView <see cref="MethodView"/>
    /// </summary>
    public class MethodViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The type descriptor for this ViewModel
        /// </summary>
        private static readonly ITypeDescriptor<MethodViewModel> TypeDescriptor;

        /// <summary>
        /// backing field of isDisposed property
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// backing field of IsChecked property
        /// </summary>
        private bool _isChecked;

        #region Bindable Properties

        /// <summary>
        /// Gets or sets the filepath to the icon that should be shown when the method is in regular state
        /// </summary>
        public string RegularTypeIconPath { get; set; }

        /// <summary>
        /// Gets or sets the filepath to the icon that should be shown when the method is in pressed state
        /// </summary>
        public string PressedTypeIconPath { get; set; }

        /// <summary>
        /// Gets the name of the method
        /// </summary>
        public string MethodName { get; }

        /// <summary>
        /// Gets the translated name of the method
        /// </summary>
        public string MethodNameTranslated => LocalizationHelper.Translate(MethodName);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                // Returning early on an equal value keeps the view from getting a change
                // notification when nothing changed, which also stops a binding from echoing the
                // same value back.
                if (value == _isChecked)
                {
                    return;
                }

                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        #endregion

        /// <summary>
        /// Initializes static members of the <see cref="MethodViewModel"/> class.
        /// </summary>
        static MethodViewModel()
        {
            // The descriptor is built once per type and shared by every instance through the base
            // constructor, so a property that binds by name must be mapped here or the view cannot
            // read it.
            TypeDescriptor = GetTypeDescriptor<MethodViewModel>();
            // Only read accessors are mapped for these three properties, so they are one-way to the
            // view; IsChecked is mapped with both accessors so the view can read and write it.
            TypeDescriptor.MapProperty(nameof(MethodName), vm => vm.MethodName);
            TypeDescriptor.MapProperty(nameof(PressedTypeIconPath), vm => vm.PressedTypeIconPath);
            TypeDescriptor.MapProperty(nameof(RegularTypeIconPath), vm => vm.RegularTypeIconPath);
            TypeDescriptor.MapProperty(nameof(IsChecked), vm => vm.IsChecked, (vm, value) => vm.IsChecked = value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodViewModel" /> class
        /// </summary>
        /// <param name="methodInfo">
        /// MethodInfo of the Method that this ViewModel should represent
        /// </param>
        public MethodViewModel(MethodInfo methodInfo)
            : base(TypeDescriptor)
        {
            // The icon paths are derived from the method type for both icon states, so a method
            // built this way always has both paths set.
            MethodName = methodInfo.MethodName;
            RegularTypeIconPath = MethodTypeIconMapper.GetIconPath(methodInfo.MethodType, IconState.Regular);
            PressedTypeIconPath = MethodTypeIconMapper.GetIconPath(methodInfo.MethodType, IconState.Pressed);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodViewModel"/> class.
        /// </summary>
        /// <param name="methodName">
        /// Name of the method that this ViewModel should represent
        /// </param>
        public MethodViewModel(string methodName)
            : base(TypeDescriptor)
        {
            // This overload sets no icon paths, so both stay null until a caller assigns them.
            MethodName = methodName;
        }

        /// <inheritdoc />
        /// <summary>
        /// Disposes of the Viewmodel and it's local resources
        /// Called within the finalize and dispose methods
        /// </summary>
        /// <param name="disposing">determines whether the Dispose method is called from the finalizer or from the Dispose method</param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set only on an explicit dispose and only once; the base dispose still
            // runs on every call, including from the finalizer.
            if (disposing && !_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
