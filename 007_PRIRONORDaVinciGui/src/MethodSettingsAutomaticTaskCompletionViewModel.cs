/*
 * Exposes one two-way bindable flag for automatic task completion, read from and written to a
 * replaceable configuration provider under the shared service lock. The flag reads true only when
 * the configuration exists, is configurable and is enabled. A write calls the configuration's
 * Change method and assigns the returned configuration back to the provider. Replacing the
 * provider raises a change notification, and disposal sets it to null so reads give false and
 * writes are ignored.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class MethodSettingsAutomaticTaskCompletionViewModel : NotifyPropertyChangedBase
    {
        #region Fields

        /// <summary>
        /// Created once in the static constructor and shared by all instances through the base
        /// constructor.
        /// </summary>
        private static readonly ITypeDescriptor<MethodSettingsAutomaticTaskCompletionViewModel> TypeDescriptor;
        /// <summary>
        /// The same shared lock instance that other code gets from ServiceLock.Instance.
        /// </summary>
        private static readonly ReentrantLock Lock = ServiceLock.Instance;
        private bool _disposed;

        /// <summary>
        /// Replaced through UpdateAutomaticTaskCompletionConfigurationProviderReference and set to
        /// null on disposal.
        /// </summary>
        private IAutomaticTaskCompletionConfigurationProvider _automaticTaskCompletionConfigurationProvider;
        #endregion

        /// <summary>
        /// Maps the single property with both getter and setter, so the base class can read and
        /// write it by name.
        /// </summary>
        static MethodSettingsAutomaticTaskCompletionViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<MethodSettingsAutomaticTaskCompletionViewModel>();

            TypeDescriptor.MapProperty(
                nameof(IsAutomaticTaskCompletionEnabled),
                vm => vm.IsAutomaticTaskCompletionEnabled,
                (vm, value) => vm.IsAutomaticTaskCompletionEnabled = value);
        }

        public MethodSettingsAutomaticTaskCompletionViewModel(IAutomaticTaskCompletionConfigurationProvider automaticTaskCompletionConfigurationProvider)
            : base(TypeDescriptor)
        {
            _automaticTaskCompletionConfigurationProvider = automaticTaskCompletionConfigurationProvider.ThrowIfNull(nameof(automaticTaskCompletionConfigurationProvider));
        }

        /// <summary>
        /// Reloads the internal settings context reference when the configuration provider has been switched.
        /// </summary>
        /// <param name="automaticTaskCompletionConfigurationProvider">The automatic task completion configuration automaticTaskCompletionConfigurationProvider.</param>
        public void UpdateAutomaticTaskCompletionConfigurationProviderReference(IAutomaticTaskCompletionConfigurationProvider automaticTaskCompletionConfigurationProvider)
        {
            // A null provider is rejected here too.
            _automaticTaskCompletionConfigurationProvider = automaticTaskCompletionConfigurationProvider.ThrowIfNull(nameof(automaticTaskCompletionConfigurationProvider));

            // Bindings re-read the flag, because the new provider may hold a different
            // configuration.
            OnPropertyChanged(nameof(IsAutomaticTaskCompletionEnabled));
        }

        public bool IsAutomaticTaskCompletionEnabled
        {
            get
            {
                using (new LockScope(Lock))
                {
                    // Configurable and enabled must both be true. For example, a configuration
                    // that is enabled but not configurable reads as false.
                    return _automaticTaskCompletionConfigurationProvider != null && _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration != null && (_automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionConfigurable && _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionEnabled);
                }
            }

            set
            {
                using (new LockScope(Lock))
                {
                    // After disposal the write is silently ignored.
                    if (_automaticTaskCompletionConfigurationProvider == null)
                    {
                        return;
                    }
                    _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration = _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.ChangeAutomaticTaskCompletionEnabled(value);
                }
            }
        }

        /// <summary>
        /// Releases the provider once on the disposing path, then always calls the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    ReleaseResources();
                    _disposed = true;
                }
            }
            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            _automaticTaskCompletionConfigurationProvider = null;
        }
    }
}
