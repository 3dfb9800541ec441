/*
 * Backs the list page of tolerance profiles by mirroring the profiles held by
 * IToleranceProfileService as child view-models, ordered with the default first and then by
 * translated name. Each child is subscribed, so its IsSelected change sets the page's selection
 * and its IsDefault change clears the flag on the other profiles. Adding and deleting change only
 * the in-memory list and set HasChanges. ApplyChanges tells each child to apply and then saves the
 * whole list through the service, while Reload clears the selection and resynchronizes with the
 * service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The view-model for the list page of the tolerance profiles.
    /// </summary>
    public class ToleranceProfilesListNestedViewModel : NestedSettingsViewModelBase
    {
        private static readonly ITypeDescriptor<ToleranceProfilesListNestedViewModel> TypeDescriptor = GetTypeDescriptor<ToleranceProfilesListNestedViewModel>();
        /// <summary>
        /// Dispatcher of the current application, captured at construction; ReloadAll re-posts
        /// itself there when called on another thread.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private volatile bool _disposed;
        private bool _isGwpModeEnabled;
        /// <summary>
        /// Name of the default profile at the time a profile was last added;
        /// DeleteSelectedToleranceProfile uses it to hand the default back.
        /// </summary>
        private string _previousDefaultToleranceProfileName;
        /// <summary>
        /// Null after ReleaseResources.
        /// </summary>
        private IToleranceProfileService _toleranceProfileService;
        private ToleranceProfileNestedViewModel _selectedToleranceProfile;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ToleranceProfilesListNestedViewModel()
        {
            TypeDescriptor.MapProperty("ToleranceProfiles", (ToleranceProfilesListNestedViewModel vm) => vm.ToleranceProfiles);
            TypeDescriptor.MapProperty("SelectedToleranceProfile", (ToleranceProfilesListNestedViewModel vm) => vm.SelectedToleranceProfile);
            TypeDescriptor.MapProperty("IsGwpModeEnabled", (ToleranceProfilesListNestedViewModel vm) => vm.IsGwpModeEnabled);
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ToleranceProfilesListNestedViewModel(INavigationRoot navigationRoot) : base(TypeDescriptor, navigationRoot)
        {
            _dispatcher = Application.Current.Dispatcher;

            // The service is fetched before ReloadAll, which reads its profiles.
            _toleranceProfileService = Base.Ioc.ServiceLocator.Default.GetInstance<IToleranceProfileService>();
            ToleranceProfiles = new ObservableCollection<ToleranceProfileNestedViewModel>();

            // The reload may be posted to the dispatcher, so the list can still be empty when the
            // constructor returns.
            ReloadAll();

            // Read once here; Reload does not refresh it.
            IsGwpModeEnabled = Base.Ioc.ServiceLocator.Default.GetInstance<IQualityStateService>().GwpApprovedModeEnabled;
        }

        /// <summary>
        /// Applies changes
        /// </summary>
        protected override void ApplyChanges()
        {
            // Every child applies first, then the profiles they wrap are saved in one call, in
            // list order.
            foreach (var toleranceProfile in ToleranceProfiles)
            {
                toleranceProfile.OnApplyChanges();
            }

            _toleranceProfileService.SaveToleranceProfiles(ToleranceProfiles.Select(vm => vm.ToleranceProfile));
        }

        /// <summary>
        /// Reloads all data
        /// </summary>
        protected override void Reload()
        {
            // Selection is cleared first so it cannot point at a view-model dropped by the resync.
            SelectedToleranceProfile = null;
            ReloadAll();
        }

        private void ReloadAll()
        {
            if (_dispatcher.CheckAccess())
            {
                SynchronizeToleranceProfiles();

                // A null property name tells bindings that all properties may have changed.
                OnPropertyChanged(null);
            }
            else
            {
                _dispatcher.BeginInvoke(ReloadAll);
            }
        }

        /// <summary>
        /// Gets <see cref="ToleranceProfileNestedViewModel"/> items.
        /// </summary>
        public ObservableCollection<ToleranceProfileNestedViewModel> ToleranceProfiles { get; private set; }

        /// <summary>
        /// Gets or sets the <see cref="ToleranceProfileNestedViewModel"/> currently selected.
        /// </summary>
        public ToleranceProfileNestedViewModel SelectedToleranceProfile
        {
            get => _selectedToleranceProfile;
            set
            {
                // Assigning the same instance raises no notification.
                if (_selectedToleranceProfile == value)
                {
                    return;
                }

                _selectedToleranceProfile = value;
                OnPropertyChanged("SelectedToleranceProfile");
            }
        }

        /// <summary>
        /// If true, the GWP approved mode is enabled.
        /// </summary>
        public bool IsGwpModeEnabled
        {
            get => _isGwpModeEnabled;
            set
            {
                if (_isGwpModeEnabled == value)
                {
                    return;
                }

                _isGwpModeEnabled = value;
                OnPropertyChanged("GwpModeEnabled");
            }
        }

        /// <summary>
        /// Creates a new <see cref="ToleranceProfileNestedViewModel"/> and adds it.
        /// </summary>
        public void AddToleranceProfile()
        {
            HasChanges = true;
            // The new profile is wrapped through the same handler as loaded ones, so it is
            // subscribed and registered as a child before being added and selected.
            var newToleranceProfile = OnToleranceProfileCreate(ToleranceProfile.CreateNewProfile());
            ToleranceProfiles.Add(newToleranceProfile);
            SelectedToleranceProfile = newToleranceProfile;
            // Remembers the name of the first profile marked default after the add, or an empty
            // string when none is.
            _previousDefaultToleranceProfileName = ToleranceProfiles.FirstOrDefault(tp => tp.IsDefault) != null ? ToleranceProfiles.First(tp => tp.IsDefault).Name : string.Empty;
        }

        /// <summary>
        /// Deletes the selected <seealso cref="ToleranceProfileNestedViewModel"/>.
        /// </summary>
        public void DeleteSelectedToleranceProfile()
        {
            var selected = SelectedToleranceProfile;

            if (selected == null)
            {
                // Calling without a selection is an error rather than a no-op.
                throw new InvalidOperationException("No tolerance profile is selected to delete");
            }

            // Only when the deleted profile is new, currently default and a name was remembered is
            // the default handed back to the profile with that name, compared case-sensitively.
            if (selected.IsDefault && selected.ToleranceProfile.IsNew && !string.IsNullOrEmpty(_previousDefaultToleranceProfileName))
            {
                // If no profile with the remembered name still exists (renamed or removed), no
                // default is assigned.
                var previousDefault = ToleranceProfiles.FirstOrDefault(tp => tp.Name.Equals(_previousDefaultToleranceProfileName));
                if (previousDefault != null)
                {
                    // If the child reports this change, the IsDefault handler clears the flag on
                    // every other item, including the one being deleted.
                    previousDefault.IsDefault = true;
                }
            }

            // Detaches and unregisters the child before removing it; the child is not disposed
            // here.
            OnToleranceProfileDelete(selected);
            ToleranceProfiles.Remove(selected);
            SelectedToleranceProfile = null;
            HasChanges = true;
        }

        private void SynchronizeToleranceProfiles()
        {
            // Sorting on !IsDefault puts false first, so the default leads: default B with A and C
            // gives B, A, C.
            var storedItems = _toleranceProfileService.ToleranceProfiles
                                                      .OrderBy(tp => !tp.IsDefault)
                                                      .ThenBy(tp => LocalizationHelper.Translate(tp.Name));

            // Pairs stored profiles with view-models by reference to the wrapped profile, with
            // OnToleranceProfileCreate and OnToleranceProfileDelete as the handlers for entries to
            // add or drop.
            ToleranceProfiles.SynchronizeFrom(storedItems, (tp, vm) => tp == vm.ToleranceProfile, OnToleranceProfileCreate, OnToleranceProfileDelete);
        }

        private ToleranceProfileNestedViewModel OnToleranceProfileCreate(IToleranceProfile toleranceProfile)
        {
            // Each child gets the same service and navigation root; the subscription made here is
            // undone by OnToleranceProfileDelete.
            var toleranceProfileViewModel = new ToleranceProfileNestedViewModel(_toleranceProfileService, toleranceProfile, NavigationRoot);
            toleranceProfileViewModel.PropertyChanged += OnToleranceProfileNestedViewModelPropertyChanged;
            AddChildViewModel(toleranceProfileViewModel);
            return toleranceProfileViewModel;
        }

        private void OnToleranceProfileDelete(ToleranceProfileNestedViewModel toleranceProfileViewModel)
        {
            toleranceProfileViewModel.PropertyChanged -= OnToleranceProfileNestedViewModelPropertyChanged;
            RemoveChildViewModel(toleranceProfileViewModel);
        }

        private void OnToleranceProfileNestedViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (!(sender is ToleranceProfileNestedViewModel vm))
            {
                throw new InvalidOperationException("Event sender is of unexpected class");
            }

            switch (eventArgs.PropertyName)
            {
                // Only a child becoming selected updates SelectedToleranceProfile; deselecting it
                // leaves the selection as it is.
                case nameof(ToleranceProfileNestedViewModel.IsSelected):
                    if (vm.IsSelected)
                    {
                        SelectedToleranceProfile = vm;
                    }

                    break;
                case nameof(ToleranceProfileNestedViewModel.IsDefault):
                    if (vm.IsDefault)
                    {
                        // Any IsDefault change to false that the others raise is ignored by this
                        // case, so clearing them cannot cascade.
                        foreach (var item in ToleranceProfiles.Where(p => p != vm))
                        {
                            item.IsDefault = false;
                        }
                    }

                    break;
            }
        }

        private void ReleaseResources()
        {
            _toleranceProfileService = null;
            _selectedToleranceProfile = null;

            // Iterates a copy, because the loop removes from ToleranceProfiles and enumerating the
            // live collection would fail.
            foreach (var toleranceProfileViewModel in ToleranceProfiles.ToList())
            {
                OnToleranceProfileDelete(toleranceProfileViewModel);
                ToleranceProfiles.Remove(toleranceProfileViewModel);
                // Unlike a resync, release also disposes each child.
                toleranceProfileViewModel.Dispose();
            }
        }

        /// <summary>
        /// Dispose all objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only on an explicit dispose and only once; the base class is called in
            // every case.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
