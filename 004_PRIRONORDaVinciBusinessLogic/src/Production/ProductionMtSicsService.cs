/*
 * Keeps one ProductionMtSicsServerSetup per plugged production adapter and keeps every server's
 * operating mode in step with standby, permissions, legal-for-trade settings and the application's
 * operation state. Events from the peripheral manager, standby service, authentication service,
 * application, current GUI user and its groups are each handed to a WorkerDispatcher, which is
 * given a way to read the disposed flag. Plug and unplug events add or release setups under
 * _lockObj and then recompute ProductionMode, which raises PropertyChanged when it changes. The
 * other events recompute the mode through DetermineMode and push it to every setup, sending I4
 * only in specific cases. Dispose unhooks every subscription and disposes all setups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication;
using PRIRONOR.Spectra.Communication.Serial;

namespace PRIRONOR.DaVinci.BusinessLogic.Production
{
	public class ProductionMtSicsService : IProductionService, INotifyPropertyChanged, IDisposable
	{
	    private static readonly ILog Logger = LogManager.GetLogger(typeof (ProductionMtSicsService));    

		/// <summary>
		/// Applied to each port in CreateVirtualSerialPort before the port name is set and the port
		/// is opened: 9600 baud, 8 data bits, no parity, one stop bit, CRLF line ending and RTS
		/// handshake.
		/// </summary>
		private static readonly SerialPortConfig Config = new SerialPortConfig
			{
				Baudrate = 9600,
				Parity = Parity.None,
				DataBits = 8,
				StopBits = StopBits.One,
				NewLine = "\r\n",
				Handshake = Handshake.RequestToSend
			};

		/// <summary>
		/// Volatile because it is read through the lambda passed to the WorkerDispatcher, not only
		/// by the thread that sets it in Dispose.
		/// </summary>
		private volatile bool _disposed;
		private IPeripheralManager _peripheralManager;
		/// <summary>
		/// Keyed by the USB device name from the plug event, which is also each setup's
		/// ProductionAdapterName, so Release can remove a setup by that name.
		/// </summary>
		private readonly Dictionary<string, ProductionMtSicsServerSetup> _mtSicsServerSetups = new Dictionary<string, ProductionMtSicsServerSetup>();
		private readonly List<IGroup> _groups = new List<IGroup>();
		private readonly object _lockObj = new object();
	    private volatile bool _productionMode;
	    private IDaVinciApplication _application;
	    private IAuthenticationService _authenticationService;
	    private IStandbyService _standbyService;
	    private IUser _user;
	    /// <summary>
	    /// Null until first read. After that it holds the cached answer, including false when the
	    /// lookup threw.
	    /// </summary>
	    private bool? _isLegalForTradeConfigured;
	    private Factory<IVirtualSerialPort> _virtualSerialPortFactory;
	    private Factory<ISerialPort, IProductionMtSicsServer> _sicsServerFactory;
	    private readonly WorkerDispatcher _workerDispatcher;
	    public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// UpdateUser and UpdateGroups run synchronously on the calling thread, not on the worker.
        /// No setups exist yet, so their mode updates only set up the subscriptions. The default
        /// port factory is assigned last and can be replaced through the public setter.
        /// </summary>
        public ProductionMtSicsService(IPeripheralManager peripheralManager, IWorker initializationWorker, IStandbyService standbyService, Factory<ISerialPort, IProductionMtSicsServer> sicsServerFactory)
		{
		    _sicsServerFactory = sicsServerFactory.ThrowIfNull("sicsServerFactory");
            _workerDispatcher = new WorkerDispatcher(initializationWorker.ThrowIfNull("initializationWorker"), () => _disposed);
			_peripheralManager = peripheralManager.ThrowIfNull("peripheralManager");
		    _standbyService = standbyService.ThrowIfNull("standbyService");

            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
		    _application.GuiUserChanged += ApplicationOnGuiUserChanged;
		    _application.OperationStateChanged += ApplicationOnOperationStateChanged;
            UpdateUser();

		    _authenticationService = ServiceLocator.Default.GetInstance<IAuthenticationService>();
            _authenticationService.PropertyChanged += AuthenticationServiceOnPropertyChanged;

            UpdateGroups();
            
            _standbyService.Standby += StandbyServiceOnStandby;
            _peripheralManager.ProductionAdapterDeviceInfo += PeripheralManagerOnProductionAdapterDeviceInfo;

		    VirtualSerialPortFactory = new Factory<IVirtualSerialPort>(() => new VirtualSerialPort(new SerialPort()));
		}

	    /// <summary>
	    /// True exactly when at least one adapter setup exists. It is set only by
	    /// UpdateProductionMode and raises PropertyChanged only when the value changes.
	    /// </summary>
	    public bool ProductionMode
	    {
	        get { return _productionMode; }
	        private set
	        {
	            if (_productionMode != value)
	            {
	                _productionMode = value;
	                FirePropertyChanged("ProductionMode");
	            }
	        }
	    }

	    private void FirePropertyChanged(string propertyName)
	    {
	        // The handler is copied to a local first so that an unsubscribe between the null check
	        // and the call cannot leave a null delegate to invoke.
	        var handler = PropertyChanged;
	        if (handler != null)
	        {
	            handler(this, new PropertyChangedEventArgs(propertyName));
	        }
	    }

	    public Factory<IVirtualSerialPort> VirtualSerialPortFactory
	    {
	        get { return _virtualSerialPortFactory; }
	        set
	        {
	            value.ThrowIfNull("value");
                _virtualSerialPortFactory = value;
	        }
	    }

	    private bool IsLegalForTradeConfigured
	    {
	        get
	        {
	            // The first read asks ILoadcellSettings through the service locator. A
	            // SpectraException caches false, so the lookup is never retried.
	            if (_isLegalForTradeConfigured == null)
	            {
                    try
                    {
                        _isLegalForTradeConfigured = ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTradeConfigured;
                    }
                    catch (SpectraException spectraException)
                    {
                        _isLegalForTradeConfigured = false;
                        Logger.Debug("Exception querying IsLegalForTrade for Production PRIRONOR-SICS server.", spectraException);
                    }
	            }

	            return _isLegalForTradeConfigured.Value;
	        }
	    }

	    /// <summary>
	    /// On plug, a port already used by any setup is ignored. Otherwise a port is opened and a
	    /// setup is stored under the device name, then sent the current mode with I4. On unplug,
	    /// the setup is looked up by device name, and names that are not present are ignored. The
	    /// return after a failed open leaves the whole lambda, so UpdateProductionMode is skipped
	    /// for that event.
	    /// </summary>
	    private void PeripheralManagerOnProductionAdapterDeviceInfo(object sender, ProductionAdapterDeviceInfoEventArgs args)
	    {
	        _workerDispatcher.DispatchToWorker(() =>
	            {
	                lock (_lockObj)
	                {
	                    if (args.Plugged)
	                    {
	                        Logger.InfoFormat("Production adapter plugged on: {0}", args.PortName);
	                        var key = args.UsbDeviceChangedEventArgs.Name;
	                        // The duplicate check compares port names, but the dictionary key is
	                        // the device name, and Dictionary.Add throws if that key is already
	                        // present.
	                        if (!_mtSicsServerSetups.Values.Any(server => server.PortName.Equals(args.PortName)))
	                        {
	                            IVirtualSerialPort virtualSerialPort;
	                            try
	                            {
	                                virtualSerialPort = CreateVirtualSerialPort(args.PortName);
	                            }
	                            catch (IOException ex)
	                            {
	                                Logger.WarnFormat("Unable to create and open port on {0}: {1} - {2}", args.PortName, ex.GetType().Name, ex.Message);
	                                return;
	                            }

	                            var productionMtSicsServerSetup = new ProductionMtSicsServerSetup(key, virtualSerialPort, _sicsServerFactory);
	                            _mtSicsServerSetups.Add(key, productionMtSicsServerSetup);
	                            productionMtSicsServerSetup.Update(DetermineMode(), true);
	                        }
	                    }
	                    else
	                    {
	                        ProductionMtSicsServerSetup productionMtSicsServerSetup;
	                        _mtSicsServerSetups.TryGetValue(args.UsbDeviceChangedEventArgs.Name, out productionMtSicsServerSetup);
	                        if (productionMtSicsServerSetup != null)
	                        {
	                            Release(productionMtSicsServerSetup);
	                        }
	                    }
	                }

	                // Runs after the lock is released, so PropertyChanged subscribers are called
	                // outside _lockObj.
	                UpdateProductionMode();
	            });
	    }

		private void StandbyServiceOnStandby(object sender, StandbyEventArgs args)
		{
		    // I4 is sent when leaving standby (IsStandbyActive false) and not when entering it.
		    _workerDispatcher.DispatchToWorker(() => UpdateMtSicsServerMode(!args.IsStandbyActive));
		}

	    private void AuthenticationServiceOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
	    {
	        _workerDispatcher.DispatchToWorker(UpdateGroups);
	    }
            
	    private void ApplicationOnGuiUserChanged(object sender, EventArgs eventArgs)
	    {
	        _workerDispatcher.DispatchToWorker(UpdateUser);
	    }

        private void ApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
	    {
            // I4 is sent only when the state being left is CompleteRestartDlcInStandaloneState;
            // every other transition only refreshes the mode.
            _workerDispatcher.DispatchToWorker(() => UpdateMtSicsServerMode(e.PreviousState == OperationState.CompleteRestartDlcInStandaloneState));
	    }

		private void GroupOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			_workerDispatcher.DispatchToWorker(() => UpdateMtSicsServerMode(false));
		}

        private void UserOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            _workerDispatcher.DispatchToWorker(() => UpdateMtSicsServerMode(false));
        }

		/// <summary>
		/// Groups are matched by reference. The second lambda subscribes GroupOnPropertyChanged and
		/// returns the group to keep, and the third unsubscribes it, so a group change refreshes
		/// the mode without I4.
		/// </summary>
		private void UpdateGroups()
		{
		    _groups.SynchronizeFrom(_authenticationService.Groups, (group1, group2) => group1 == group2, group =>
		            {
		                group.PropertyChanged += GroupOnPropertyChanged;
		                return group;
		            }, group =>
		                {
                            group.PropertyChanged -= GroupOnPropertyChanged; 
		                });

			UpdateMtSicsServerMode(false);
		}

        private void UpdateUser()
        {
            // The previous user is unhooked before the swap, so a replaced user no longer triggers
            // mode updates. A null GuiUser is allowed and leaves nothing subscribed.
            if (_user != null)
            {
                _user.PropertyChanged -= UserOnPropertyChanged;
            }

            _user = _application.GuiUser;
            if (_user != null)
            {
                _user.PropertyChanged += UserOnPropertyChanged;
            }

            UpdateMtSicsServerMode(false);
        }

	    private void UpdateMtSicsServerMode(bool sendI4)
	    {
            // Does nothing when no adapter is plugged. Otherwise the mode is computed once and the
            // same value goes to every setup.
            if (_mtSicsServerSetups.Count > 0)
            {
                var mode = DetermineMode();
                foreach (var mtSicsServerSetup in _mtSicsServerSetups.Values)
                {
                    mtSicsServerSetup.Update(mode, sendI4);
                }
            }
	    }

        /// <summary>
        /// Standby takes precedence: it gives PowerOff whatever the permissions. Without standby, a
        /// user who lacks ExecuteService permission gets Disabled. With permission, the result is
        /// NotLftMode when legal-for-trade is not configured or the state is Service, and LftMode
        /// otherwise. Example: not in standby, permitted, legal-for-trade configured, state Service
        /// gives NotLftMode.
        /// </summary>
        private ProductionMtSicsServerOperatingMode DetermineMode()
        {
            ProductionMtSicsServerOperatingMode mode;
            if (_standbyService.IsStandbyActive)
            {
                mode = ProductionMtSicsServerOperatingMode.PowerOff;
            }
            else if (ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ExecuteService))
            {
                if (!IsLegalForTradeConfigured || _application.OperationState == OperationState.Service)
                {
                    mode = ProductionMtSicsServerOperatingMode.NotLftMode;
                }
                else
                {
                    mode = ProductionMtSicsServerOperatingMode.LftMode;
                }
            }
            else
            {
                mode = ProductionMtSicsServerOperatingMode.Disabled;
            }

            return mode;
        }

	    private void UpdateProductionMode()
	    {
	        ProductionMode = _mtSicsServerSetups.Count > 0;
	    }

        private void Release(ProductionMtSicsServerSetup productionMtSicsServerSetup)
        {
            // A setup is disposed only if it was actually removed from the dictionary, so one that
            // is not stored under its adapter name is left untouched.
            var success = _mtSicsServerSetups.Remove(productionMtSicsServerSetup.ProductionAdapterName);
            if (success)
            {
                Logger.InfoFormat("Production adapter unplugged on: {0}", productionMtSicsServerSetup.PortName);
                productionMtSicsServerSetup.Dispose();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private IVirtualSerialPort CreateVirtualSerialPort(string portName)
        {
	        IVirtualSerialPort result = null;

	        try
	        {
	            result = VirtualSerialPortFactory();
	            Config.ApplyTo(result);
	            result.PortName = portName;
	            result.Open();

	            return result;
	        }
	        catch (Exception)
	        {
	            try
	            {
	                if (result != null)
	                {
	                    result.Dispose();
	                }
	            }
	            catch (Exception ex)
	            {
	                Logger.Debug("Error disposing serial port upon creation error: " + portName, ex);
	            }

	            throw;
	        }
	    }

	    public void Dispose()
	    {
	        Dispose(true);
	        GC.SuppressFinalize(this);
	    }

	    protected virtual void Dispose(bool disposing)
	    {
	        // _disposed is set first, since it is the value the WorkerDispatcher was given to
	        // read. Each event source is then unhooked and nulled, and the setups are disposed
	        // last and the dictionary cleared. A second call finds the sources null and the
	        // collections empty, so it does no further work.
	        if (disposing)
	        {
                _disposed = true;

	            if (_standbyService != null)
	            {
	                _standbyService.Standby -= StandbyServiceOnStandby;
	                _standbyService = null;
	            }

	            if (_authenticationService != null)
	            {
	                _authenticationService.PropertyChanged -= AuthenticationServiceOnPropertyChanged;
	                _authenticationService = null;
	            }

	            foreach (var group in _groups)
	            {
	                group.PropertyChanged -= GroupOnPropertyChanged;
	            }
	            _groups.Clear();

	            if (_application != null)
	            {
	                _application.GuiUserChanged -= ApplicationOnGuiUserChanged;
	                _application.OperationStateChanged -= ApplicationOnOperationStateChanged;
	                _application = null;
	            }

	            if (_user != null)
	            {
	                _user.PropertyChanged -= UserOnPropertyChanged;
	                _user = null;
	            }

	            if (_peripheralManager != null)
	            {
	                _peripheralManager.ProductionAdapterDeviceInfo -= PeripheralManagerOnProductionAdapterDeviceInfo;
	                _peripheralManager = null;
	            }

	            _sicsServerFactory = null;
	            _virtualSerialPortFactory = null;
                
                foreach (var productionMtSicsServerSetup in _mtSicsServerSetups.Values)
	            {
	                productionMtSicsServerSetup.Dispose();
	            }
	            _mtSicsServerSetups.Clear();
	        }
	    }
	}
}
