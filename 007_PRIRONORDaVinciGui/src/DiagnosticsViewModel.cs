/*
 * A diagnostics page view model that exposes CPU load, memory usage, a load-dependent background
 * colour and warning and error log counts as bindable strings, plus a command that forces garbage
 * collection. Entering the navigation context installs a counting log appender once, shows the
 * view and starts a one-second timer. Each tick posts change notifications to the UI dispatcher,
 * so bindings re-read the values from the diagnostics service. Leaving stops the timer and hides
 * the view, and disposal releases the timer. WarnLogs and ErrorLogs read the appender, so they
 * depend on OnEnterContext having run first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.DeveloperTools;
using PRIRONOR.DaVinci.BusinessLogic.Diagnostics;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class DiagnosticsViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Shared by every instance; the static constructor fills it once with the getters the
        /// binding layer uses.
        /// </summary>
        private static readonly ITypeDescriptor<DiagnosticsViewModel> TypeDescriptor = GetTypeDescriptor<DiagnosticsViewModel>();

        private bool _disposed;
        private SpectraTimer   _timer;
        private readonly IDiagnosticsService _diagnosticService;
        private CountingLogAppender _countingLogAppender;


        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static DiagnosticsViewModel()
        {
            // Each mapped name must match the string passed to OnPropertyChanged for the binding
            // to refresh.
            TypeDescriptor.MapProperty("CpuLoad", model => model.CpuLoad);
            TypeDescriptor.MapProperty("MemoryUsage", model => model.MemoryUsage);
            TypeDescriptor.MapProperty("BackgroundColor", model => model.BackgroundColor);
            TypeDescriptor.MapProperty("RunGcCommand", model => model.RunGcCommand);
        }

        public DiagnosticsViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The callback does no work itself; it queues the notifications with BeginInvoke, so
            // they are raised asynchronously on the dispatcher's thread.
            _timer = new SpectraTimer(() =>
            {
                Application.Current.Dispatcher.BeginInvoke(() =>
                {
                    OnPropertyChanged("MemoryUsage");
                    OnPropertyChanged("CpuLoad");
                    OnPropertyChanged("BackgroundColor");
                    OnPropertyChanged("WarnLogs");
                    OnPropertyChanged("ErrorLogs");
                });
            });

            // Resolved from the default service locator, not from the supplied context.
            _diagnosticService = ServiceLocator.Default.GetInstance<IDiagnosticsService>();
            RunGcCommand = new RelayCommand(HandleRunGcCommand);
        }


        public string BackgroundColor
        {
            get
            {
                DiagnosticData diagnosticData = _diagnosticService.DiagnosticData;
                // Multiplying before dividing keeps integer precision: 3,000,000 KB used of
                // 4,000,000 KB gives 300,000,000 / 4,000,000 = 75. A total of zero yields 0
                // instead of dividing by zero.
                ulong memoryLoadInPercent = diagnosticData.TotalMemoryInKilobytes <= 0 ? 0 : (100*diagnosticData.MemoryUsageInKilobytes)/diagnosticData.TotalMemoryInKilobytes;
                short cpuLoad = _diagnosticService.DiagnosticData.CpuLoadInPercent;

                // White when both loads are low, red when either is critical, amber otherwise; for
                // example, CPU 50 with memory 75 falls through to amber.
                if (cpuLoad < 40 && memoryLoadInPercent < 70)
                {
                    return "#FFFFFFFF";
                }
                if (cpuLoad >= 70 || memoryLoadInPercent >= 90)
                {
                    return "#FFE6223A";
                }
                return "#FFE0A506";
            }
        }

        public string CpuLoad
        {
            // The N format gives two decimals under the invariant culture, so 45 becomes "45.00
            // %".
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N} %", _diagnosticService.DiagnosticData.CpuLoadInPercent); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Property used in XAML")]
        public string MemoryUsage
        {
            get
            {
                DiagnosticData diagnosticData = _diagnosticService.DiagnosticData;
                // N0 adds group separators without decimals, for example "1,234 KB / 8,192 KB".
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0} KB / {1:N0} KB", diagnosticData.MemoryUsageInKilobytes, diagnosticData.TotalMemoryInKilobytes);
            }
        }

        public string WarnLogs
        {
            get { return _countingLogAppender.WarnLogCount.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        public string ErrorLogs
        {
            get { return _countingLogAppender.ErrorLogCount.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Gc")]
        public ICommand RunGcCommand { get; private set; }

        public bool IsVisible { get; private set; } 
        
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            IsVisible = true;

            // Creating and registering the appender only on first entry keeps repeated navigation
            // from adding further appenders to log4net.
            if (_countingLogAppender == null)
            {
                _countingLogAppender = new CountingLogAppender();
                log4net.Config.BasicConfigurator.Configure(_countingLogAppender);
            }
    
            ShowView(ViewKeys.Diagnostics, navigationTicket);

            // Refreshes every 1000 ms while the page is shown.
            _timer.StartPeriodic(1000);
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Stopping first ends the periodic refreshes while the view is hidden.
            _timer.Stop();

            HideView(ViewKeys.Diagnostics, navigationTicket);
            IsVisible = false;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect")]
        private void HandleRunGcCommand()
        {
            // Each round collects, waits for finalizers, then collects again to reclaim the
            // objects those finalizers released. All of this runs synchronously on the calling
            // thread.
            for (int i = 0; i < 10; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag releases the timer only once across repeated Dispose(true) calls, while
            // base.Dispose still runs on every call.
            if (disposing && !_disposed)
            {
                _disposed = true;

                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Dispose();
                    _timer = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
