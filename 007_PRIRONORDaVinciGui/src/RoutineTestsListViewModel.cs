using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.GuiServices.FlyInGuiService;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The list of routine tests in the top fly-in. Activate builds the entries from the routine
    /// test service, one entry per test; the checked entry is the selected test, which the
    /// actions start or edit. Adding opens the settings wizard for a new test.
    /// </summary>
    public class RoutineTestsListViewModel : NotifyPropertyChangedBase, IActivatableViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestsListViewModel> TypeDescriptor;

        private RoutineTestViewModel _selectedRoutineTest;
        private bool _isActive;
        private bool _disposed;

        static RoutineTestsListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<RoutineTestsListViewModel>();
            TypeDescriptor.MapProperty("RoutineTests", vm => vm.RoutineTests);
            TypeDescriptor.MapProperty("SelectedRoutineTest", vm => vm.SelectedRoutineTest);
            TypeDescriptor.MapProperty("StartRoutineTestCommand", vm => vm.StartRoutineTestCommand);
            TypeDescriptor.MapProperty("ConfigureRoutineTestCommand", vm => vm.ConfigureRoutineTestCommand);
            TypeDescriptor.MapProperty("AddRoutineTestCommand", vm => vm.AddRoutineTestCommand);
        }

        public RoutineTestsListViewModel()
            : base(TypeDescriptor)
        {
            RoutineTests = new ObservableCollection<RoutineTestViewModel>();
            StartRoutineTestCommand = new RelayCommand(HandleStartRoutineTestCommand);
            ConfigureRoutineTestCommand = new RelayCommand(() => ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>().ShowEditor(SelectedRoutineTest.RoutineTest.TestId.Value));
            AddRoutineTestCommand = new RelayCommand(() => ServiceLocator.Default.GetInstance<IRoutineTestSettingsService>().ShowWizard());
        }

        public ICommand StartRoutineTestCommand { get; private set; }

        public ICommand ConfigureRoutineTestCommand { get; private set; }

        public ICommand AddRoutineTestCommand { get; private set; }

        public ObservableCollection<RoutineTestViewModel> RoutineTests { get; private set; }

        public bool IsActive
        {
            get { return _isActive; }
        }

        public RoutineTestViewModel SelectedRoutineTest
        {
            get { return _selectedRoutineTest; }
            private set
            {
                if (_selectedRoutineTest != value)
                {
                    _selectedRoutineTest = value;
                    OnPropertyChanged("SelectedRoutineTest");
                }
            }
        }

        public void Activate()
        {
            if (!_isActive)
            {
                _isActive = true;
                ServiceLocator.Default.GetInstance<IRoutineTestService>().PropertyChanged += OnRoutineTestServicePropertyChanged;
            }

            SynchronizeRoutineTests();
            ClearSelection();
        }

        public void Deactivate()
        {
            if (_isActive)
            {
                ServiceLocator.Default.GetInstance<IRoutineTestService>().PropertyChanged -= OnRoutineTestServicePropertyChanged;
                ReleaseEntries();
                _isActive = false;
            }
        }

        public void ClearSelection()
        {
            foreach (var entry in RoutineTests)
            {
                entry.IsChecked = false;
            }

            SelectedRoutineTest = null;
        }

        /// <summary>
        /// Makes every entry read the due and result state of its test again.
        /// </summary>
        public void RefreshAllStatusProperties()
        {
            foreach (var entry in RoutineTests)
            {
                entry.RefreshStatusProperties();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                Deactivate();
            }

            base.Dispose(disposing);
        }

        private void HandleStartRoutineTestCommand()
        {
            ServiceLocator.Default.GetInstance<IRoutineTestGuiService>().StartTest(SelectedRoutineTest.RoutineTest, RoutineTestTrigger.Manual, false, started => { });
            ServiceLocator.Default.GetInstance<IFlyInGuiService>().TopFlyInState = FlyInState.Hidden;
        }

        /// <summary>
        /// A test added, deleted or reloaded in the service shows in the list at once.
        /// </summary>
        private void OnRoutineTestServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "RoutineTests")
            {
                Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    if (_isActive)
                    {
                        SynchronizeRoutineTests();
                    }
                });
            }
        }

        private void SynchronizeRoutineTests()
        {
            ReleaseEntries();

            var dispatcher = Application.Current.Dispatcher;
            var routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            using (new LockScope(ServiceLock.Instance))
            {
                foreach (var routineTest in routineTestService.RoutineTests)
                {
                    var entry = new RoutineTestViewModel(routineTest, dispatcher);
                    entry.PropertyChanged += OnEntryPropertyChanged;
                    RoutineTests.Add(entry);
                }
            }
        }

        private void ReleaseEntries()
        {
            foreach (var entry in RoutineTests.ToList())
            {
                entry.PropertyChanged -= OnEntryPropertyChanged;
                entry.Dispose();
            }

            RoutineTests.Clear();
            SelectedRoutineTest = null;
        }

        private void OnEntryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsChecked")
            {
                return;
            }

            var entry = (RoutineTestViewModel)sender;
            if (entry.IsChecked)
            {
                foreach (var other in RoutineTests.Where(other => other != entry))
                {
                    other.IsChecked = false;
                }

                SelectedRoutineTest = entry;
            }
            else if (SelectedRoutineTest == entry)
            {
                SelectedRoutineTest = null;
            }
        }
    }
}
