using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// "Protocol and export" page of the method settings, edited in three levels: level 0 is
    /// this page for the method, level 1 the list of protocol sections, level 2 one section.
    /// Levels 1 and 2 are the two levels of the protocol configuration view model.
    /// </summary>
    public class MethodSettingsProtocolAndExportViewModel : NotifyPropertyChangedBase
    {
        private static readonly ITypeDescriptor<MethodSettingsProtocolAndExportViewModel> TypeDescriptor;

        private readonly IWorker _guiWorker;
        private readonly IAlibiMemoryService _alibiMemoryService;
        private IWeighingMethod _method;
        private bool _isLevel1InProgress;
        private bool _disposed;

        static MethodSettingsProtocolAndExportViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<MethodSettingsProtocolAndExportViewModel>();
            TypeDescriptor.MapProperty("ProtocolConfigurationViewModel", vm => vm.ProtocolConfigurationViewModel);
            TypeDescriptor.MapProperty("ShowProtocolConfigurationCommand", vm => vm.ShowProtocolConfigurationCommand);
            TypeDescriptor.MapProperty("IsProtocolPrintingAvailable", vm => vm.IsProtocolPrintingAvailable);
            TypeDescriptor.MapProperty("IsProtocolExportAvailable", vm => vm.IsProtocolExportAvailable);
            TypeDescriptor.MapProperty("IsWeightTransferAvailable", vm => vm.IsWeightTransferAvailable);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
        }

        public MethodSettingsProtocolAndExportViewModel(
            Action showSubViewProtocolConfiguration,
            Action showSubViewProtocolConfigurationBlock,
            bool isProtocolPrintingAvailable,
            bool isProtocolExportAvailable,
            bool isWeightTransferAvailable,
            IWorker guiWorker,
            IAlibiMemoryService alibiMemoryService,
            IMessageBoxGuiService messageBoxGuiService,
            ILocalization localization)
            : base(TypeDescriptor)
        {
            _guiWorker = guiWorker;
            _alibiMemoryService = alibiMemoryService;
            IsProtocolPrintingAvailable = isProtocolPrintingAvailable;
            IsProtocolExportAvailable = isProtocolExportAvailable;
            IsWeightTransferAvailable = isWeightTransferAvailable;
            ShowProtocolConfigurationCommand = new RelayCommand(showSubViewProtocolConfiguration);
            ProtocolConfigurationViewModel = new ProtocolConfigurationViewModel<MethodProtocolSection>(
                showSubViewProtocolConfigurationBlock, guiWorker, messageBoxGuiService, localization);
        }

        public ProtocolConfigurationViewModel<MethodProtocolSection> ProtocolConfigurationViewModel { get; private set; }

        public ICommand ShowProtocolConfigurationCommand { get; private set; }

        public bool IsProtocolPrintingAvailable { get; private set; }

        public bool IsProtocolExportAvailable { get; private set; }

        public bool IsWeightTransferAvailable { get; private set; }

        public bool IsEnabled
        {
            get { return ProtocolConfigurationViewModel.IsEnabled; }
            set { ProtocolConfigurationViewModel.IsEnabled = value; }
        }

        public bool IsLocked
        {
            get { return ProtocolConfigurationViewModel.IsLocked; }
            set { ProtocolConfigurationViewModel.IsLocked = value; }
        }

        public bool HasChanged
        {
            get { return ProtocolConfigurationViewModel.HasChanged; }
        }

        public bool HasUnconfirmedChanges
        {
            get { return HasUnconfirmedChangesLevel0 || HasUnconfirmedChangesLevel1 || HasUnconfirmedChangesLevel2; }
        }

        public bool HasUnconfirmedChangesLevel0
        {
            get { return _method != null && ProtocolConfigurationViewModel.HasChanged; }
        }

        public bool HasUnconfirmedChangesLevel1
        {
            get { return _isLevel1InProgress && ProtocolConfigurationViewModel.HasChanged; }
        }

        public bool HasUnconfirmedChangesLevel2
        {
            get { return ProtocolConfigurationViewModel.HasUnconfirmedChangesLevel1; }
        }

        public void BeginEditLevel0(IWeighingMethod method)
        {
            _method = method;
        }

        public void EndEditLevel0(bool saveChanges)
        {
            EndEditLevel1(saveChanges);
            _method = null;
        }

        /// <summary>
        /// Opens the section list of the method's protocol configuration.
        /// </summary>
        public void BeginEditLevel1()
        {
            if (_method == null)
            {
                throw new InvalidOperationException("BeginEditLevel0 must be called first.");
            }

            var provider = (IProtocolSectionConfigurationProvider<MethodProtocolSection>)_method;
            var adapter = new MethodProtocolConfigurationViewModelAdapter(_guiWorker, _method, _alibiMemoryService.IsEnabled);
            ProtocolConfigurationViewModel.BeginEditLevel0(adapter, provider);
            _isLevel1InProgress = true;
        }

        public void EndEditLevel1(bool saveChanges)
        {
            if (!_isLevel1InProgress)
            {
                return;
            }

            ProtocolConfigurationViewModel.EndEditLevel0(saveChanges);
            _isLevel1InProgress = false;
        }

        public void BeginEditLevel2()
        {
            ProtocolConfigurationViewModel.BeginEditLevel1();
        }

        public void EndEditLevel2(bool saveChanges)
        {
            ProtocolConfigurationViewModel.EndEditLevel1(saveChanges);
        }

        /// <summary>
        /// Closes every open level, innermost first, keeping or dropping the changes.
        /// </summary>
        public void EndEditOnAllLevels(bool saveChanges)
        {
            EndEditLevel2(saveChanges);
            EndEditLevel1(saveChanges);
            EndEditLevel0(saveChanges);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ProtocolConfigurationViewModel.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
