/*
 * Drives an EMC test screen that starts and stops USB loopback, Ethernet loopback and SD card
 * read/write tests, shows their transfer rates, and sets the display backlight and status light
 * colour from string choices. OnEnterContext must run first: it captures the UI dispatcher,
 * resolves services and reads the current hardware settings into the bound properties, whose
 * setters then write any change back to the devices. The USB and Ethernet loopback tests exclude
 * each other, and both start and stop through the dispatcher queue. Test events can arrive on any
 * thread, so most handlers re-post themselves to the UI thread before touching bound properties.
 * Dispose stops all tests so no handler stays attached to the test services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.EmcTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using Colour = PRIRONOR.Spectra.XamlBridge.Framework.Color;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// <see cref="NavigatableViewModel"/> for the EMC tests context.
    /// </summary>
    public class EmvTestsViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Built once per type; the static constructor registers property mappings on it before any
        /// instance passes it to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<EmvTestsViewModel> 
            TypeDescriptor = GetTypeDescriptor<EmvTestsViewModel>();

        /// <summary>
        /// The backlight and status light services are static, so every instance of this view model
        /// drives the same two devices.
        /// </summary>
        private static readonly IBacklightControlService BacklightControl = ServiceFactory.CreateBacklightControlService();

        private static readonly IStatusLightService StatuslightControl = ServiceFactory.CreateStatusLightService();

        /// <summary>
        /// Holds the display strings behind AvailablePercentages and AvailableColorValues; filled
        /// once in the constructor and disposed in Dispose.
        /// </summary>
        private readonly ObservableCollection<string> _availablePercentages = new ObservableCollection<string>();
        private readonly ObservableCollection<string> _availableColorValues = new ObservableCollection<string>();
        /// <summary>
        /// Set on the first OnEnterContext; the loopback setters call BeginInvoke on it, so they
        /// need a context entry to have happened first.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Volatile because queued dispatcher callbacks read it, and they may run after Dispose has
        /// set it.
        /// </summary>
        private volatile bool _disposed;
        private bool _usbLoopbackIsRunning;
        private bool _ethernetLoopbackIsRunning;

        private IDaVinciProductionBusinessLogic _productionBusinessLogic;

        private IGuiWeightStream _weightStream;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Allowed")]
        static EmvTestsViewModel()
        {
            // Only these two properties are registered with the type descriptor here.
            TypeDescriptor.MapProperty("NavigateBackCommand", model => model.NavigateBackCommand);
            TypeDescriptor.MapProperty("WeighingViewModel", model => model.WeighingViewModel);
        }

        public EmvTestsViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            NavigateBackCommand = new RelayCommand(HandleNavigateBackCommand);

            // Eleven entries from "0 %" to "100 %" in steps of ten; the number before the space is
            // what BacklightBrightness later parses.
            for (var i = 0; i <= 10; i++)
                _availablePercentages.Add(i * 10 + " %");

            // Ten channel values in steps of 25 formatted with the localisation culture: 0, 25, …,
            // 225.
            for (var i = 0; i <= 9; i++)
                _availableColorValues.Add((i * 25).ToString(CurrentCulture));
            // The top step would be 225, so the last entry is replaced with 255 to let the
            // selector reach full intensity.
            _availableColorValues[_availableColorValues.Count - 1] = (255).ToString(CurrentCulture);
        }

        /// <inheritdoc />
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Entering a disposed instance is refused, since the collections and weighing view
            // model are already released.
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);

            // Make sure dispatcher is not null
            if (_dispatcher == null)
                _dispatcher = Application.Current.Dispatcher;

            // Services are resolved lazily on the first entry and kept for later entries; Dispose
            // clears the weight stream reference.
            if (_weightStream == null)
                _weightStream = ServiceLocator.Default.GetInstance<IGuiWeightStream>();

            if(_productionBusinessLogic == null)
                _productionBusinessLogic = ServiceLocator.Default.GetInstance<IDaVinciProductionBusinessLogic>();


            // The weighing view model is built once and reused; each entry activates it and each
            // leave deactivates it.
            if (WeighingViewModel == null)
            {
                var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
                var guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

                WeighingViewModel = new WeighingViewModelBase(_weightStream, loadcellSettings, guiWorker);
            }
            WeighingViewModel.Activate();

            // Shows the current hardware brightness, e.g. 70 becomes "70 %"; because this differs
            // from the initial "100 %", the setter also writes 70 back to the backlight.
            BacklightBrightness = StringHelper.Format("{0} %", BacklightControl.Brightness);
            // Each channel is assigned separately, and each setter pushes a colour built from all
            // three strings, so the light can briefly show a mix of new and old channels until
            // BlueValue is set.
            var color = StatuslightControl.Color;
            RedValue = StringHelper.Format("{0}", color.R);
            GreenValue = StringHelper.Format("{0}", color.G);
            BlueValue = StringHelper.Format("{0}", color.B);

            ShowView(ViewKeys.EmvTests, navigationTicket);            
        }

        /// <inheritdoc />
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            if (_disposed)
                throw new ObjectDisposedException(GetType().Name);
            // Leaving only deactivates weighing; running tests keep running until switched off or
            // until Dispose.
            if (WeighingViewModel != null)
                WeighingViewModel.Deactivate();
        }

        /// <summary>
        /// Resolved on every access, so number parsing and formatting follow the localisation
        /// service's culture at that moment.
        /// </summary>
        private static System.Globalization.CultureInfo CurrentCulture
        {
            get { return (ServiceLocator.Default.GetInstance<ILocalization>().Culture); }
        }

        /// <summary>
        /// The status light service takes a System.Drawing colour; the channels are copied.
        /// </summary>
        private static System.Drawing.Color ToDrawingColor(Colour color)
        {
            // Alpha and the three channels are copied across one by one.
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        private Colour GetCurrentColor()
        {
            // Parses the three channel strings with the current culture; Convert.ToByte throws on
            // non-numeric text or a value over 255, which would surface from the channel setter
            // that called this.
            Colour color = Colour.FromArgb(Convert.ToByte(_redValue, CurrentCulture), Convert.ToByte(_greenValue, CurrentCulture), Convert.ToByte(_blueValue, CurrentCulture));
            return color;
        }

        /// <summary>
        /// Gets the weighing view model.
        /// </summary>
        /// <value>The weighing view model.</value>
        public WeighingViewModelBase WeighingViewModel { get; private set; }

        /// <summary>
        /// Gets the command to navigate back.
        /// </summary>
        /// <value>The navigate back command.</value>
        public ICommand NavigateBackCommand { get; private set; }

        /// <summary>
        /// Gets the available percentages.
        /// </summary>
        /// <value>The available percentages.</value>
        public IEnumerable<GridSelectorItemViewModel> AvailablePercentages
        {
            // A new collection of selector items is built on every read, so callers get fresh item
            // objects each time, all enabled.
            get
            {
                var items = new ObservableCollection<GridSelectorItemViewModel>();
                foreach (var percentage in _availablePercentages)
                    items.Add(new GridSelectorItemViewModel() { ItemContent = percentage, IsEnabled = true });
                return (items);
            }
        }

        /// <summary>
        /// Gets the available color values.
        /// </summary>
        /// <value>The available color values.</value>
        public IEnumerable<GridSelectorItemViewModel> AvailableColorValues
        {
            // Same pattern as AvailablePercentages, over the channel value strings.
            get
            {
                var items = new ObservableCollection<GridSelectorItemViewModel>();
                foreach (var colorvalue in _availableColorValues)
                    items.Add(new GridSelectorItemViewModel() { ItemContent = colorvalue, IsEnabled = true });
                return (items);
            }
        }



        /// <summary>
        /// Gets or sets if the USBtest is running
        /// </summary>
        public bool UsbLoopbackIsRunning
        {
            get
            {
                return _usbLoopbackIsRunning;
            }
            set
            {
                // Repeated assignments of the same value do nothing, so a test is started or
                // stopped only on a real change.
                if (_usbLoopbackIsRunning != value)
                {
                    _usbLoopbackIsRunning = value;
                    OnPropertyChanged("UsbLoopbackIsRunning");
                    // Turning USB on while Ethernet runs first turns Ethernet off; its stop is
                    // queued on the dispatcher before the USB start below, so the two tests do not
                    // overlap in the queue.
                    if (EthernetLoopbackIsRunning && value)
                    {
                        EthernetLoopbackIsRunning = false;
                    }
                    // Unsubscribing later only detaches the handlers if the locator hands back the
                    // same instance they were added to.
                    var loopbackTest = ServiceLocator.Default.GetInstance<UsbLoopbackTest>();
                    if (loopbackTest != null)
                    {
                        if (value)
                        {
                            // Handlers are attached before StartTest so no early rate or hardware
                            // event is missed; this runs later on the dispatcher thread, not
                            // inside the setter.
                            _dispatcher.BeginInvoke(() =>
                            {
                                loopbackTest.OnTransferRateChanged += ProductionBlOnOnUsbTransferSpeedChanged;
                                loopbackTest.OnHardwareNotAvailable += LoopbackTestOnHardwareNotAvailable;
                                _productionBusinessLogic.LoopbackNotConnected += OnLoopbackNotConnected;
                                loopbackTest.StartTest();
                            });
                        }
                        else
                        {
                            // Handlers are removed before StopTest, so events raised while the
                            // test shuts down no longer reach this view model.
                            _dispatcher.BeginInvoke(() =>
                            {
                                _productionBusinessLogic.LoopbackNotConnected -= OnLoopbackNotConnected;
                                loopbackTest.OnHardwareNotAvailable -= LoopbackTestOnHardwareNotAvailable;
                                loopbackTest.OnTransferRateChanged -= ProductionBlOnOnUsbTransferSpeedChanged;

                                // The shown rate goes back to zero when the test stops, so an old
                                // value is never left on screen; a disposed view model shows nothing.
                                if (!_disposed)
                                    UsbTransferRate = "0.00";
                                // Dispose queues this stop before setting _disposed, so by the
                                // time it runs the check above sees the instance as disposed and
                                // skips the rate reset.
                                loopbackTest.StopTest();
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Ethernet loopback is running.
        /// </summary>
        /// <value>The Ethernet loopback is running.</value>
        public bool EthernetLoopbackIsRunning
        {
            get
            {
                return _ethernetLoopbackIsRunning;
            }
            set
            {
                if (_ethernetLoopbackIsRunning != value)
                {
                    _ethernetLoopbackIsRunning = value;
                    OnPropertyChanged("EthernetLoopbackIsRunning");
                    // Mirror of the USB rule: enabling Ethernet switches USB off first. Inside
                    // that nested call value is false, so it does not bounce back here.
                    if (UsbLoopbackIsRunning && value)
                    {
                        UsbLoopbackIsRunning = false;
                    }
                    // Unlike the USB path, no LoopbackNotConnected subscription is made;
                    // connection loss comes only through the test's own hardware event.
                    var loopbackTest = ServiceLocator.Default.GetInstance<EthernetLoopbackTest>();
                    if (loopbackTest != null)
                    {
                        if (value)
                        {
                            // Subscribe then start, on the dispatcher, as in the USB setter.
                            _dispatcher.BeginInvoke(() =>
                            {
                                loopbackTest.OnHardwareNotAvailable += OnEthernetLoopbackNotConnected;
                                loopbackTest.OnTransferSpeedChanged += ProductionBlOnEthernetTransferSpeedChange;
                                loopbackTest.StartTest();
                            });
                        }
                        else
                        {
                            // The shown Ethernet rate is not reset on stop, so the last value
                            // stays visible.
                            _dispatcher.BeginInvoke(() =>
                            {
                                loopbackTest.OnHardwareNotAvailable -= OnEthernetLoopbackNotConnected;
                                loopbackTest.OnTransferSpeedChanged -= ProductionBlOnEthernetTransferSpeedChange;
                                loopbackTest.StopTest();                                
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the USB loopback test hardware is not available.
        /// </summary>
        private void LoopbackTestOnHardwareNotAvailable(object sender, HardwareUnavailableEventArgs hardwareUnavailableEventArgs)
        {
            // Shows the device name as title and the reason as text, then switches the USB test
            // off, which queues its unsubscribe and stop.
            this.ShowExtraSmallMessageBoxStandalone(hardwareUnavailableEventArgs.Device, MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                       hardwareUnavailableEventArgs.Reason, null);
            UsbLoopbackIsRunning = false;
        }

        /// <summary>
        /// Called when ethernet loopback not connected.
        /// </summary>
        private void OnEthernetLoopbackNotConnected(object sender, EventArgs eventArgs)
        {
            // Re-posts itself to the UI thread when raised elsewhere, then returns so the message
            // box is shown only once.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnEthernetLoopbackNotConnected(sender, eventArgs));
                return;
            }
            this.ShowExtraSmallMessageBoxStandalone("EMC Test", MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                       "Ethernet loopback is not connected!", null);
            // Clearing the flag runs the normal stop path, which detaches this handler.
            EthernetLoopbackIsRunning = false;
        }

        /// <summary>
        /// Gets or sets the SD read write is running.
        /// </summary>
        /// <value>The SD read write is running.</value>
        public bool SdReadWriteIsRunning
        {
            get
            {
                return _sdcardReadWriteIsRunning;
            }
            set
            {
                if (_sdcardReadWriteIsRunning != value)
                {
                    _sdcardReadWriteIsRunning = value;
                    OnPropertyChanged("SdReadWriteIsRunning");
                    // The SD test is started and stopped directly on the calling thread rather
                    // than through the dispatcher; its handlers do their own marshalling.
                    var sdcardTest = ServiceLocator.Default.GetInstance<SdCardTest>();
                    if (sdcardTest != null)
                    {
                        // Handlers are attached before StartTest, and on stop removed before
                        // StopTest, matching the loopback setters.
                        if (value)
                        {
                            sdcardTest.OnTransferSpeedChanged += ProductionBlOnOnSdCardTransferSpeedChanged;
                            sdcardTest.OnHardwareNotAvailable += SdcardTestOnHardwareNotAvailable;
                            sdcardTest.StartTest();
                        }
                        else
                        {
                            sdcardTest.OnTransferSpeedChanged -= ProductionBlOnOnSdCardTransferSpeedChanged;
                            sdcardTest.OnHardwareNotAvailable -= SdcardTestOnHardwareNotAvailable;
                            // Both SD rates are reset at once because one test reports both
                            // directions.
                            SdCardWriteTransferRate = "0.00";
                            SdCardReadTransferRate = "0.00";
                            sdcardTest.StopTest();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when the SD card test hardware is not available.
        /// </summary>
        private void SdcardTestOnHardwareNotAvailable(object sender, HardwareUnavailableEventArgs hardwareUnavailableEventArgs)
        {
            // Runs on the UI thread if already there, otherwise queues a call to itself; the
            // message box and the flag change happen only on the UI thread.
            if (_dispatcher.CheckAccess())
            {
                this.ShowExtraSmallMessageBoxStandalone(hardwareUnavailableEventArgs.Device, MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                           hardwareUnavailableEventArgs.Reason, null);
                SdReadWriteIsRunning = false;
            }
            else
                _dispatcher.BeginInvoke(() => SdcardTestOnHardwareNotAvailable(sender, hardwareUnavailableEventArgs));
        }


        /// <summary>
        /// Called when production bl on on SD card transfer speed changed.
        /// </summary>
        private void ProductionBlOnOnSdCardTransferSpeedChanged(object sender, TransferRateChangedEventArgs transferSpeed)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => ProductionBlOnOnSdCardTransferSpeedChanged(sender, transferSpeed));
                return;
            }


            // The raw rate is divided by 1024 twice and shown with two decimals, e.g. 2,097,152
            // becomes "2.00". Write events update the write rate; any other direction updates the
            // read rate.
            var rate = (transferSpeed.TransferRate / 1024 / 1024).ToString("0.00", CurrentCulture);
            if (transferSpeed.Direction == TransferDirection.Write)
                SdCardWriteTransferRate = rate;
            else
                SdCardReadTransferRate = rate;
        }


        /// <summary>
        /// Called when production bl on on usb transfer speed changed.
        /// </summary>
        private void ProductionBlOnOnUsbTransferSpeedChanged(object sender, TransferRateChangedEventArgs transferRate)
        {
            // USB and Ethernet rates are divided by 1024 once, e.g. 5,120 shows as "5.00", unlike
            // the SD rates which are divided twice.
            if (!_dispatcher.CheckAccess())
                _dispatcher.BeginInvoke(() => ProductionBlOnOnUsbTransferSpeedChanged(sender, transferRate));
            else
                UsbTransferRate = (transferRate.TransferRate / 1024).ToString("0.00", CurrentCulture);
        }

        /// <summary>
        /// Called when production bl on on ethernet transfer speed changed.
        /// </summary>
        private void ProductionBlOnEthernetTransferSpeedChange(object sender, TransferRateChangedEventArgs transferSpeed)
        {
            // Same marshalling and scaling as the USB rate handler.
            if (!_dispatcher.CheckAccess())
                _dispatcher.BeginInvoke(() => ProductionBlOnEthernetTransferSpeedChange(sender, transferSpeed));
            else
                EthernetTransferRate = (transferSpeed.TransferRate / 1024).ToString("0.00", CurrentCulture);
        }

        /// <summary>
        /// Called when production BL on on loopback not connected.
        /// </summary>
        private void OnLoopbackNotConnected(object sender, EventArgs eventArgs)
        {
            // Raised by the production business logic, which the USB setter subscribes to only
            // while the USB test runs.
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnLoopbackNotConnected(sender, eventArgs));
                return;
            }
            this.ShowExtraSmallMessageBoxStandalone("EMC Test", MessageBoxIcon.Critical, null, new[] { Workaction.Close },
                                       "USB loopback is not connected!", null);
            UsbLoopbackIsRunning = false;
        }

        /// <summary>
        /// Gets or sets the SD card write transfer rate.
        /// </summary>
        /// <value>The SD card write transfer rate.</value>
        public string SdCardWriteTransferRate
        {
            get
            {
                return _sdcardWriteTransferRate;
            }
            set
            {
                if (_sdcardWriteTransferRate != value)
                {
                    _sdcardWriteTransferRate = value;
                    OnPropertyChanged("SdCardWriteTransferRate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SD card read transfer rate.
        /// </summary>
        /// <value>The SD card read transfer rate.</value>
        public string SdCardReadTransferRate
        {
            get
            {
                return _sdcardReadTransferRate;
            }
            set
            {
                if (_sdcardReadTransferRate != value)
                {
                    _sdcardReadTransferRate = value;
                    OnPropertyChanged("SdCardReadTransferRate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the ethernet transfer rate.
        /// </summary>
        /// <value>The ethernet transfer rate.</value>
        public string EthernetTransferRate
        {
            get
            {
                return _ethernetTransferRate;
            }
            set
            {
                if (_ethernetTransferRate != value)
                {
                    _ethernetTransferRate = value;
                    OnPropertyChanged("EthernetTransferRate");
                }
            }
        }

        /// <summary>
        /// Initial display values: the backlight and all three channels start at full, and each
        /// rate reads "0.00" until a test reports.
        /// </summary>
        private bool _sdcardReadWriteIsRunning;
        private string _backlightBrightness = "100 %";
        private string _redValue = "255";
        private string _greenValue = "255";
        private string _blueValue = "255";
        private string _usbTransferRate = "0.00";
        private string _sdcardWriteTransferRate = "0.00";
        private string _sdcardReadTransferRate = "0.00";
        private string _ethernetTransferRate = "0.00";

        /// <summary>
        /// Gets or sets the USB transfer rate read.
        /// </summary>
        /// <value>The USB transfer rate read.</value>
        public string UsbTransferRateRead
        {
            get
            {
                return _usbTransferRate;
            }
            set
            {
                // Shares its backing field and change notification name with UsbTransferRate, so
                // both properties always read the same value.
                if (_usbTransferRate != value)
                {
                    _usbTransferRate = value;
                    OnPropertyChanged("UsbTransferRate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Usb transfer rate.
        /// </summary>
        /// <value>The usb transfer rate.</value>
        public string UsbTransferRate
        {
            get
            {
                return _usbTransferRate;
            }
            set
            {
                if (_usbTransferRate != value)
                {
                    _usbTransferRate = value;
                    OnPropertyChanged("UsbTransferRate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the backlight brightness.
        /// </summary>
        /// <value>The backlight brightness.</value>
        public string BacklightBrightness
        {
            get
            {
                return _backlightBrightness;
            }
            set
            {
                if (_backlightBrightness != value)
                {
                    _backlightBrightness = value;
                    OnPropertyChanged("BacklightBrightness");
                    // Takes the text before the first space as the level, e.g. "60 %" gives 60;
                    // Convert.ToInt32 throws if that text is not a whole number in the current
                    // culture.
                    BacklightControl.Brightness = Convert.ToInt32(value.Split(' ').First(), CurrentCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets the red value.
        /// </summary>
        /// <value>The red value.</value>
        public string RedValue
        {
            get
            {
                return _redValue;
            }
            set
            {
                if (_redValue != value)
                {
                    _redValue = value;
                    OnPropertyChanged("RedValue");
                    // The colour is rebuilt from all three stored strings after the new one is
                    // saved, so the light reflects the full current selection.
                    StatuslightControl.Color = ToDrawingColor(GetCurrentColor());
                }
            }
        }

        /// <summary>
        /// Gets or sets the green value.
        /// </summary>
        /// <value>The green value.</value>
        public string GreenValue
        {
            get
            {
                return _greenValue;
            }
            set
            {
                if (_greenValue != value)
                {
                    _greenValue = value;
                    OnPropertyChanged("GreenValue");
                    StatuslightControl.Color = ToDrawingColor(GetCurrentColor());
                }
            }
        }

        /// <summary>
        /// Gets or sets the blue value.
        /// </summary>
        /// <value>The blue value.</value>
        public string BlueValue
        {
            get
            {
                return _blueValue;
            }
            set
            {
                if (_blueValue != value)
                {
                    _blueValue = value;
                    OnPropertyChanged("BlueValue");
                    StatuslightControl.Color = ToDrawingColor(GetCurrentColor());
                }
            }
        }


        /// <summary>
        /// Returns to whatever context was active before this one.
        /// </summary>
        private void HandleNavigateBackCommand()
        {
            NavigateToPreviousContext();
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Korrekt")]
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Called while _disposed is still false, because OnLeaveContext throws on a
                // disposed instance; it passes no ticket.
                OnLeaveContext(null);

                // Stop running tests so their handlers are detached from the shared test services.
                UsbLoopbackIsRunning = false;
                // Each of these only has an effect if the test was running; the loopback stops are
                // queued on the dispatcher and run after Dispose returns.
                EthernetLoopbackIsRunning = false;
                SdReadWriteIsRunning = false;
                
                // release owned objects
                if (WeighingViewModel != null)
                    WeighingViewModel.Dispose();
                WeighingViewModel = null;

                // The source collections are released after the tests stop; the selector
                // properties read them, so they must not be used afterwards.
                _availablePercentages.Dispose();
                _availableColorValues.Dispose();

                _weightStream = null;

                // Set last so the calls above still pass the disposed checks, and so a second
                // Dispose skips all of this.
                _disposed = true;
            }
            // The base class is disposed on every call, including repeated ones and finaliser
            // calls where disposing is false.
            base.Dispose(disposing);
        }
    }
}
