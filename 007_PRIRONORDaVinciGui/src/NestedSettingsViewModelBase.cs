using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Gui.Screens.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base for sub-pages nested inside a settings context; a parent sees this page as changed when
    /// it or any registered child has unsaved edits.
    /// </summary>
    public abstract class NestedSettingsViewModelBase : BaseViewModel, INestedSettingsViewModel
    {
        private bool _disposed;

        private bool _hasChanges;

        private readonly Collection<INestedSettingsViewModel> _childViewModels = new Collection<INestedSettingsViewModel>();

        protected NestedSettingsViewModelBase(ITypeDescriptor typeDescriptor, INavigationRoot navigationRoot)
            :base(typeDescriptor)
        {
            NavigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        /// <summary>
        /// Gets the navigation root.
        /// </summary>
        /// <value>The navigation root.</value>
        protected INavigationRoot NavigationRoot { get; private set; }

        /// <summary>
        /// Gets the AuditTrail service.
        /// </summary>
        /// <value>The AuditTrail service.</value>
        protected static IAuditTrailService AuditTrail
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IAuditTrailService>();
            }
        }

        /// <summary>
        /// Gets the child view models.
        /// </summary>
        /// <value>The child view models.</value>
        public Collection<INestedSettingsViewModel> ChildViewModels
        {
            get
            {
                return _childViewModels;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has changes.
        /// </summary>
        /// <value>
        /// If this instance has changes: <c>true</c>;
        /// otherwise, <c>false</c>.
        /// </value>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public virtual bool HasChanges
        {
            get
            {
                // The flag is derived, so a child's edit shows up here even though no change
                // notification is raised on this instance for it.
                return _hasChanges || _childViewModels.Any(vm => vm.HasChanges);
            }

            protected set
            {
                // Skipping equal values keeps bindings from being notified when nothing changed.
                if (_hasChanges == value)
                {
                    return;
                }

                _hasChanges = value;
                OnPropertyChanged("HasChanges");
            }
        }

        /// <summary>
        /// Adds the child view model.
        /// </summary>
        /// <param name="childViewModel">The child view model.</param>
        public void AddChildViewModel(INestedSettingsViewModel childViewModel)
        {
            // Registration is idempotent; adding the same child twice would otherwise apply its
            // changes twice.
            if (!_childViewModels.Contains(childViewModel))
            {
                _childViewModels.Add(childViewModel);
            }
        }

        /// <summary>
        /// Removes the child view model.
        /// </summary>
        /// <param name="childViewModel">The child view model.</param>
        public void RemoveChildViewModel(INestedSettingsViewModel childViewModel)
        {
            if (_childViewModels.Contains(childViewModel))
            {
                _childViewModels.Remove(childViewModel);
            }
        }

        /// <summary>
        /// Is called when [apply changes].
        /// </summary>
        public void OnApplyChanges()
        {
            // Captured before children are applied because HasChanges also counts children, so
            // this is true when only a child changed and ApplyChanges then still runs for this
            // page.
            bool hadSelfChanges = HasChanges;

            // Only children with pending edits are applied; unchanged children are left alone.
            foreach (INestedSettingsViewModel childViewModel in _childViewModels.Where(vm => vm.HasChanges))
            {
                childViewModel.OnApplyChanges();
            }

            if (hadSelfChanges)
            {
                ApplyChanges();
                // Clears only the local flag; children clear their own flags in their
                // OnApplyChanges.
                HasChanges = false;
            }
        }

        /// <summary>
        /// Applies the actual changes.
        /// </summary>
        protected abstract void ApplyChanges();

        /// <summary>
        /// Is called when [reload].
        /// </summary>
        public void OnReload()
        {
            // Reload first, then clear the flag, so edits raised while reloading do not leave the
            // page marked as changed.
            Reload();
            HasChanges = false;
            // Every child is reloaded, changed or not, so the whole tree returns to stored values.
            foreach (var childViewModel in _childViewModels)
            {
                childViewModel.OnReload();
            }
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        protected abstract void Reload();

        /// <summary>
        /// Hook for derived pages; the default does nothing.
        /// </summary>
        internal virtual void BeginEditSettings(ISettingsDataObject settings)
        {
        }

        internal virtual void EndEditSettings()
        {
        }

        internal virtual void CancelEditSettings()
        {
        }

        /// <summary>
        /// Called when a setting changed.
        /// </summary>
        /// <param name="propertyName">The name of the changed setting.</param>
        protected void OnSettingChanged(string propertyName)
        {
            // The flag is set before the property notification so a binding reacting to the
            // property already sees the page as changed.
            HasChanges = true;
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // In case ViewModel navigates (Change of context) Dispose() will be called by base class, but releasing resources is not wanted at this point 
            if (disposing && !_disposed)
            {
                // Only marks disposal; resources are deliberately kept because the base also
                // disposes on a change of context.
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
