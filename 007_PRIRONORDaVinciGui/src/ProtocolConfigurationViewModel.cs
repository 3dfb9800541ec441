using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Edits the protocol (report) configuration of a method, adjustment or routine test in two
    /// levels. Level 0 lists the sections of the configuration and collects the changed
    /// sections; level 1 edits the rows of one section on a copy. EndEditLevel1(true) keeps the
    /// section's changes for level 0, EndEditLevel0(true) hands them to the configuration
    /// provider.
    /// </summary>
    /// <typeparam name="TProtocolSection">The protocol section enum.</typeparam>
    public class ProtocolConfigurationViewModel<TProtocolSection> : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<ProtocolConfigurationViewModel<TProtocolSection>> TypeDescriptor;

        private readonly Action _showSection;
        private readonly IWorker _guiWorker;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;
        private readonly Dictionary<TProtocolSection, IProtocolSectionConfiguration<TProtocolSection>> _changedConfigurations =
            new Dictionary<TProtocolSection, IProtocolSectionConfiguration<TProtocolSection>>();

        private IProtocolConfigurationViewModelAdapter<TProtocolSection> _adapter;
        private IProtocolSectionConfigurationProvider<TProtocolSection> _provider;
        private IProtocolSectionConfiguration<TProtocolSection> _editedConfiguration;
        private bool _hasUnconfirmedChangesLevel1;
        private string _selectedSectionName;
        private bool _disposed;

        static ProtocolConfigurationViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ProtocolConfigurationViewModel<TProtocolSection>>();
            TypeDescriptor.MapProperty("Sections", vm => vm.Sections);
            TypeDescriptor.MapProperty("Entries", vm => vm.Entries);
            TypeDescriptor.MapProperty("SelectedSectionName", vm => vm.SelectedSectionName);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
        }

        public ProtocolConfigurationViewModel(Action showSection, IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService, ILocalization localization)
            : base(TypeDescriptor)
        {
            _showSection = showSection;
            _guiWorker = guiWorker;
            _messageBoxGuiService = messageBoxGuiService;
            _localization = localization;
            Sections = new ObservableCollection<ProtocolSectionViewModel<TProtocolSection>>();
            Entries = new ObservableCollection<ProtocolSectionEntryViewModel>();
        }

        public ObservableCollection<ProtocolSectionViewModel<TProtocolSection>> Sections { get; private set; }

        public ObservableCollection<ProtocolSectionEntryViewModel> Entries { get; private set; }

        public bool IsEnabled { get; set; }

        public bool IsLocked { get; set; }

        public string SelectedSectionName
        {
            get { return _selectedSectionName; }
            private set
            {
                _selectedSectionName = value;
                OnPropertyChanged("SelectedSectionName");
            }
        }

        /// <summary>
        /// True when a section change was kept at level 1 and not yet handed to the provider.
        /// </summary>
        public bool HasChanged
        {
            get { return _changedConfigurations.Count > 0; }
        }

        public bool HasUnconfirmedChangesLevel0
        {
            get { return HasChanged || HasUnconfirmedChangesLevel1; }
        }

        public bool HasUnconfirmedChangesLevel1
        {
            get { return _editedConfiguration != null && _hasUnconfirmedChangesLevel1; }
        }

        /// <summary>
        /// Starts editing the configuration of the provider; the adapter builds the rows.
        /// </summary>
        public void BeginEditLevel0(IProtocolConfigurationViewModelAdapter<TProtocolSection> adapter, IProtocolSectionConfigurationProvider<TProtocolSection> provider)
        {
            CheckThread();
            _adapter = adapter;
            _provider = provider;
            _changedConfigurations.Clear();
            _editedConfiguration = null;

            Sections.Clear();
            foreach (var section in adapter.CreateOrderedProtocolSections(provider.ProtocolSectionConfigurations, SelectSection))
            {
                Sections.Add(section);
            }

            OnPropertyChanged("HasChanged");
        }

        /// <summary>
        /// Ends the edit; with saveChanges every changed section is handed to the provider.
        /// </summary>
        public void EndEditLevel0(bool saveChanges)
        {
            CheckThread();
            if (_editedConfiguration != null)
            {
                EndEditLevel1(false);
            }

            if (saveChanges && _provider != null)
            {
                foreach (var configuration in _changedConfigurations.Values)
                {
                    _provider.ChangeProtocolSectionConfiguration(configuration);
                }
            }

            _changedConfigurations.Clear();
            Sections.Clear();
            _adapter = null;
            _provider = null;
            OnPropertyChanged("HasChanged");
        }

        /// <summary>
        /// Builds the rows of the section chosen last (see the section commands) on a copy of its
        /// configuration.
        /// </summary>
        public void BeginEditLevel1()
        {
            CheckThread();
            if (_editedConfiguration == null)
            {
                throw new InvalidOperationException("No protocol section has been selected.");
            }

            _hasUnconfirmedChangesLevel1 = false;
            Entries.Clear();
            foreach (var entry in _adapter.CreateOrderedProtocolSectionEntries(_editedConfiguration, IsEnabled, IsLocked, OnProtocolPartChanged))
            {
                Entries.Add(entry);
            }
        }

        /// <summary>
        /// Ends editing the section; with saveChanges its rows are written into the copy, which
        /// is kept for level 0.
        /// </summary>
        public void EndEditLevel1(bool saveChanges)
        {
            CheckThread();
            if (_editedConfiguration == null)
            {
                return;
            }

            if (saveChanges && _hasUnconfirmedChangesLevel1)
            {
                _adapter.ChangeConfiguration(_editedConfiguration, Entries.ToList());
                // The providers take only frozen configurations.
                _editedConfiguration.Freeze();
                _changedConfigurations[_editedConfiguration.Section] = _editedConfiguration;
            }

            _editedConfiguration = null;
            _hasUnconfirmedChangesLevel1 = false;
            Entries.Clear();
            OnPropertyChanged("HasChanged");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                Sections.Clear();
                Entries.Clear();
                _changedConfigurations.Clear();
            }

            base.Dispose(disposing);
        }

        private void SelectSection(TProtocolSection section)
        {
            IProtocolSectionConfiguration<TProtocolSection> configuration;
            if (!_changedConfigurations.TryGetValue(section, out configuration))
            {
                configuration = _provider.ProtocolSectionConfigurations.First(config => config.Section.Equals(section));
            }

            // The rows are edited on a copy, so a discarded edit leaves the configuration as it was.
            _editedConfiguration = (IProtocolSectionConfiguration<TProtocolSection>)configuration.ShallowCopy();
            SelectedSectionName = Sections.Where(s => s.Section.Equals(section)).Select(s => s.Name).FirstOrDefault();

            var showSection = _showSection;
            if (showSection != null)
            {
                showSection();
            }
        }

        private void OnProtocolPartChanged(Guid entryId)
        {
            _hasUnconfirmedChangesLevel1 = true;

            var entry = Entries.FirstOrDefault(e => e.Id == entryId);
            if (entry == null || !entry.IsProtocolPart)
            {
                return;
            }

            foreach (var dependent in Entries.Where(e => entry.DependentEntries.Contains(e.Id)))
            {
                dependent.IsVisible = entry.IsActive;
            }
        }

        private void CheckThread()
        {
            if (_guiWorker != null && !_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException("The protocol configuration must be used on the UI thread.");
            }
        }
    }
}
