/*
 * Drives terminal application startup and shutdown as a series of overridable steps that fill one
 * IocContainer with shared services. Directories come first, because the logging, database and
 * infrastructure steps read paths from the FileSystem it creates. The database step sets the
 * static settings providers, which UpdateSettings and InitializeInfrastructure then rely on.
 * InitializeGuiBridge hooks the application Startup and Exit events. The Startup handler starts
 * the worker threads and then builds either the standard or the production terminal, chosen by a
 * system setting. The Exit handler tears down whatever the container and fields hold, in a fixed
 * order, and can trigger a terminal reboot.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Performance;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Lifecycle;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.Settings;
using PRIRONOR.DaVinci.Gui;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.Database;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using TypeExtensions2 = PRIRONOR.DaVinci.Base.Helpers.TypeExtensions;
using TransactionService = PRIRONOR.DaVinci.Base.TransactionService;
using DaVinciStringHelper = PRIRONOR.DaVinci.BusinessLogic.DaVinciStringHelper;

namespace PRIRONOR.DaVinci.MainApplication.Startup
{
	/// <summary>
	/// Each public step except InitializeGuiBridge is virtual, so a subclass can extend one stage
	/// and still call the base. _gui, _businessLogic and _guiSystemTestService are disposed in
	/// OnApplicationExit, not through IDisposable on this class.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	internal abstract class ApplicationStarterBase
	{
		protected static readonly ILog Log = LogManager.GetLogger(typeof(ApplicationStarterBase));

		private readonly IocContainer _container;

		private FileSystem _fileSystem;

		private IDisposable _gui;

		private IDisposable _guiSystemTestService;

		private DaVinciProductionBusinessLogic _businessLogic;

		/// <summary>
		/// Start screen visibility captured in InitializeDirectories. OnApplicationExit shows the
		/// start screen again only when this was true.
		/// </summary>
		private bool _startScreenInitialVisible;

		protected ApplicationStarterBase(IocContainer container)
		{
			_container = container.ThrowIfNull("container");
		}

		protected IocContainer Container
		{
			get { return _container; }
		}

		protected IFileSystem FileSystem
		{
			get { return _fileSystem; }
		}

		public virtual void InitializeDirectories()
		{
			_startScreenInitialVisible = StartScreen.Visible;
			_fileSystem = new FileSystem();
			// Registered as IFileSystem so that every service resolving the interface shares this
			// one instance.
			_container.RegisterStaticInstance((IFileSystem) _fileSystem);
		}

		public virtual void InitializeLogging()
		{
			// Reads the config from the application directory of _fileSystem, so
			// InitializeDirectories must run before this step.
			var configFile = new FileInfo(Path.Combine(_fileSystem.Catalog.ApplicationDirectory, "TraceConfiguration.config"));
			XmlConfiguratorHelper.Configure(TypeExtensions2.GetAssembly(typeof(ApplicationStarterBase)), configFile);
			GeneralExceptionHandler.RegisterApplicationEvents();

			Log.Info(string.Empty);
			Log.Info("========================================================================================");
			Log.Info("============================== Terminal application start ==============================");
			Log.Info("========================================================================================");
			Log.Info(string.Empty);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public virtual void InitializeDatabase()
		{
			// A single TransactionService backs both interfaces, so lock scopes and transactions
			// resolve to the same object.
			var transactionService = new TransactionService();
			_container.RegisterStaticInstance<ILockTransactionScopeFactory>(transactionService);
			_container.RegisterStaticInstance<ITransactionService>(transactionService);
						
			var fileService = new BusinessLogic.Communication.FileService.FileService();
			// The initializer handles resets, service restore and migration before DaVinciDatabase
			// opens the same three database files below.
			var initializer = new DatabaseInitializer(fileService, _fileSystem);
			initializer.Initialize(transactionService);

			var database = new DaVinciDatabase(transactionService, _fileSystem.Catalog.DaVinciDatabaseFilePath, _fileSystem.Catalog.HistoryDatabaseFilePath, _fileSystem.Catalog.TypeDatabaseFilePath);
			_container.RegisterStaticInstance(database);
			_container.RegisterStaticInstance(database.QualityManagementDal);

			// These static providers must be assigned before the SystemSettings and
			// HistorySettings sections are registered. UpdateSettings also writes through them.
			TypeDataSettings.Provider = new TypeDataProvider(database);
			SystemSettings.Provider = new SystemSettingsProvider(database.SettingDal, _fileSystem);

			_container.RegisterStaticInstance<IGeneralSettings>(SystemSettings.General);
			_container.RegisterStaticInstance<BusinessLogic.QualityManagement.Adjustment.IAdjustmentSettings>(SystemSettings.Adjustment);
			_container.RegisterStaticInstance<IBalanceSettings>(SystemSettings.Balance);
			_container.RegisterStaticInstance<ICommunicationSettings>(SystemSettings.Communication);
			_container.RegisterStaticInstance<IDeviceSettings>(SystemSettings.Devices);
			_container.RegisterStaticInstance<IQualityManagementSettings>(SystemSettings.QualityManagement);
			_container.RegisterStaticInstance<ISecuritySettings>(SystemSettings.Security);
			// One Authentication object is registered under both the user-provider and
			// authentication-provider interfaces.
			var authentication = new BusinessLogic.Utilities.Authentication(SystemSettings.Security);
			_container.RegisterStaticInstance<BusinessLogic.Utilities.IAuthenticatedUserProvider>(authentication);
			_container.RegisterStaticInstance<BusinessLogic.Utilities.IAuthenticationProvider>(authentication);
			_container.RegisterStaticInstance<IServiceSettings>(SystemSettings.Service);
			_container.RegisterStaticInstance<ITransferSettings>(SystemSettings.Transfer);
			_container.RegisterStaticInstance<ILicenseSettings>(SystemSettings.License);
			_container.RegisterStaticInstance<IModulesDosingSettings>(SystemSettings.ModulesDosing);

			HistorySettings.Provider = new HistorySettingsProvider(database.SettingDal);
			_container.RegisterStaticInstance<IHistorySettings>(HistorySettings.General);

			MockSettings.Provider = new MockSettingsProvider();
			_container.RegisterStaticInstance<IMockSettings>((IMockSettings) MockSettings.General);
		}

		public virtual void InitializeInfrastructure()
		{
			_container.RegisterStaticInstance<ITimerFactory>(new TimerFactory());
			_container.RegisterStaticInstance<IDateTimeAccess>(new DateTimeWrapper());

			var productVersionInfo = ProductSoftwareInfo.CreateFromInstallation();
			_container.RegisterStaticInstance<IProductSoftwareInfo>(productVersionInfo);
			Log.InfoFormat(CultureInfo.InvariantCulture, "Terminal Software Versions: package={0}, app={1}, os={2}, bootloader={3}, bootloaderConfig={4}, XSR terminal={5}, terminal serial number={6}",
				productVersionInfo.Version, productVersionInfo.TerminalApplicationVersion, productVersionInfo.TerminalOperatingSystemVersion,
				productVersionInfo.TerminalBootloaderVersion, productVersionInfo.TerminalBootloaderConfigurationVersion,
				TypeDataSettings.IsXsrTerminal, TypeDataSettings.TerminalSerialNumber);
			// A missing serial number is only logged as a warning; startup continues.
			if (string.IsNullOrEmpty(TypeDataSettings.TerminalSerialNumber))
			{
				Log.Warn("No terminal serial number configured. Invalid terminal type data detected.");
			}
			Log.InfoFormat(CultureInfo.InvariantCulture, "LabX interface: version='{0}', terminal module version='{1}'",
				"3.0.0.0",
				BusinessLogic.MtRpc.LabX.CommonService.LabXInterfaceInformation.GetTerminalModuleVersion(productVersionInfo));

			// Resolves DaVinciDatabase from the container, so InitializeDatabase must have run;
			// the MethodDal is cast to ICommandFactory to get a raw command.
			ICommandFactory commandFactory = (ICommandFactory) _container.GetInstance<DaVinciDatabase>().MethodDal;
			using (IDbCommand command = commandFactory.CreateCommand())
			{
				command.CommandText = "PRAGMA soft_heap_limit=512000";
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Each argument has the form /type:key=value. For example, "/s:Language=en" gives Type
		/// "s", which is upper-cased to "S" and selects SystemSettings.Provider, and then
		/// SetProperty("Language", "en") is called. An argument that does not match the pattern
		/// leaves the Type group empty, so no provider is chosen and the argument is ignored. A
		/// null or empty args sequence does nothing.
		/// </summary>
		public virtual void UpdateSettings(IEnumerable<string> args)
		{
			if (args != null && args.Any())
			{
				// The type and key are matched without regard to case. The key allows only
				// letters, digits and underscores, and the value may be empty.
				Regex argumentRegEx = new Regex(@"^/(?<Type>(s|setting|system|t|typedata|h|history|m|mock)):(?<Key>[a-z0-9_]+)=(?<Value>.*)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				foreach (string arg in args)
				{
					var match = argumentRegEx.Match(arg);

					string settingsType = DaVinciStringHelper.ToUpper(match.Groups["Type"].Value);
					IConfiguration provider = null;
					switch (settingsType)
					{
						case "S":
						case "SETTING":
						case "SYSTEM":
							provider = SystemSettings.Provider;
							break;
						case "T":
						case "TYPEDATA":
							provider = TypeDataSettings.Provider;
							break;
						case "H":
						case "HISTORY":
							provider = HistorySettings.Provider;
							break;
						case "M":
						case "MOCK":
							provider = MockSettings.Provider;
							break;
					}

					// The provider is also null when the matching static provider has not been
					// assigned yet, for example before InitializeDatabase.
					if (provider != null)
					{
						// This is an ordinal comparison, so only this exact spelling of the key
						// has its value AES-256 encrypted and stored as Base64. Every other key is
						// stored as given.
						if (match.Groups["Key"].Value == "WebServiceSessionClientPassword")
						{
							string encryptedPassword = EncryptWebServicePasswordToBase64String(match.Groups["Value"].Value);
							provider.SetProperty(match.Groups["Key"].Value, encryptedPassword);
						}
						else
						{
							provider.SetProperty(match.Groups["Key"].Value, match.Groups["Value"].Value);
						}
					}
				}
			}
		}

		public virtual void InitializeWorkerThreads()
		{
			// The calling thread takes the same name as the GUI worker created next.
			Thread.CurrentThread.Name = "GuiWorker";

			ISyncWorker gui = new GuiWorker("GuiWorker");
			// With performance logging enabled, the worker is wrapped, and both registrations
			// below then hand out the wrapper.
			if (PerformanceMonitoringSyncWorkerWrapper.IsLogEnabled)
			{
				gui = new PerformanceMonitoringSyncWorkerWrapper(gui, 50);
			}

			// The same object is registered under IWorker and ISyncWorker with the name
			// "GuiWorker"; StartupTerminal resolves it through ISyncWorker.
			_container.RegisterStaticInstance<IWorker>(gui, "GuiWorker");
			_container.RegisterStaticInstance((ISyncWorker) gui, "GuiWorker");

			var creatorAndActivator = new WorkerCreatorAndActivator(_container);
			// Create runs before Activate. The instance is registered so that OnApplicationExit
			// can find it to deactivate and dispose it.
			creatorAndActivator.Create();
			creatorAndActivator.Activate();
			_container.RegisterStaticInstance(creatorAndActivator);
		}

		public void InitializeGuiBridge()
		{
			using (var bridgeInitializer = new MainXRBridgeInitializer(_container))
			{
				var viewModelRepository = new IocViewModelRepository(_container);
				var viewModelRepositoryBuilder = new FactoryMethodViewModelRepository(viewModelRepository, _container);
				_container.RegisterStaticInstance<IViewModelFactoryMethodRegistry>(viewModelRepositoryBuilder);
				// The navigation root is registered both in this container and in
				// IocContainer.Default, so lookups in either one find it.
				INavigationRoot navigationRoot = NavigationRoot.Initialize(viewModelRepositoryBuilder);
				_container.RegisterStaticInstance(navigationRoot);
				IocContainer.Default.RegisterStaticInstance(navigationRoot);

				// The exception handler is given the navigation root and registered before GUI
				// events are hooked.
				var exceptionHandler = new GeneralExceptionHandler(navigationRoot);
				_container.RegisterStaticInstance<IGeneralExceptionHandler>(exceptionHandler);
				exceptionHandler.RegisterGuiEvents();

				// The handlers are attached before Run is called. The bridge initializer is
				// disposed once Run returns.
				Application.Current.Startup += OnApplicationStartup;
				Application.Current.Exit += OnApplicationExit;
				Application.Current.Disposed += OnApplicationDisposed;

				bridgeInitializer.Run();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom")]
		private IDisposable InitializeGuiSystemTestAssembly()
		{
			// The system test service loads only when a directory named IsEnabled exists under the
			// system test directory.
			string setupDirectory = Path.Combine(FileSystem.Catalog.SystemTestDirectory, "IsEnabled");
			if (Directory.Exists(setupDirectory))
			{
				string appDirectory = FileSystem.Catalog.ApplicationDirectory;
				string assemblyFilePath = Path.Combine(appDirectory, "PRIRONOR.DaVinci.Gui.SystemTest.Service.dll");
				// The copy in the application directory takes precedence; the system test
				// directory is the fallback.
				if (!File.Exists(assemblyFilePath))
				{
					assemblyFilePath = Path.Combine(FileSystem.Catalog.SystemTestDirectory, "PRIRONOR.DaVinci.Gui.SystemTest.Service.dll");
				}
				try
				{
					if (File.Exists(assemblyFilePath))
					{
						byte[] mainAssemblyKey = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKey();
						Version mainAssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

						System.Reflection.Assembly uiTestAssembly = System.Reflection.Assembly.LoadFrom(assemblyFilePath);
						byte[] testAssemblyKey = uiTestAssembly.GetName().GetPublicKey();
						// If the main assembly has no public key, the key comparison is skipped
						// entirely.
						bool isMainAssemblySigned = (mainAssemblyKey != null && mainAssemblyKey.Length > 0);
						Version testAssemblyVersion = uiTestAssembly.GetName().Version;

						// Otherwise, the test assembly's key must have the same length and Compare
						// must report a match.
						if (!isMainAssemblySigned || (testAssemblyKey != null && testAssemblyKey.Length == mainAssemblyKey.Length && mainAssemblyKey.Compare(testAssemblyKey)))
						{
							if (mainAssemblyVersion.Equals(testAssemblyVersion))
							{
								Log.InfoFormat("UI test assembly '{0}' loaded.", assemblyFilePath);
								// Assembly.CreateInstance returns null when the type is not found,
								// so the caller can still receive null here.
								var entryPoint = (IDisposable) uiTestAssembly.CreateInstance("PRIRONOR.DaVinci.Gui.SystemTest.Service.EntryPoint");
								return entryPoint;
							}
						}
						// Reached when the key check or the version check fails.
						Log.WarnFormat("UI test assembly '{0}' doesn't have the same version and public key as the application", assemblyFilePath);
					}
					else
					{
						Log.WarnFormat("Expected UI test assembly '{0}' not found.", assemblyFilePath);
					}
				}
				catch (Exception ex)
				{
					// Any failure is logged and null is returned, so startup continues without the
					// test service.
					Log.ErrorFormat("Unexpected error during loading of '{0}'. {1}", assemblyFilePath, ex.GetFullMessage());
				}
			}
			return null;
		}

		[Conditional("DEBUG")]
		private static void LogUndisposedObjects()
		{
			foreach (XamlBridgeObjectInfo objectInfo in XamlBridgeHelper.QueryObjectInfos())
			{
				Log.Warn(String.Format(CultureInfo.InvariantCulture, "Possible leak: [{0}]", objectInfo));
			}
		}

		private void OnApplicationStartup(object sender, StartupEventArgs args)
		{
			// Worker threads are created inside the application Startup event.
			// InitializeWorkerThreads must run before either terminal variant resolves workers.
			InitializeWorkerThreads();

			if (!SystemSettings.General.ProductionTerminalEnabled)
			{
				StartupTerminal();
			}
			else
			{
				StartupProductionTerminal();
			}
		}

		private void StartupTerminal()
		{			
			JitCompilerWorkaroundForSlowLoadingClasses.Preload();
			
			// The "BusinessWorker" worker must already be in the container when this line runs.
			var businessLogic = new DaVinciBusinessLogicCreatorAndActivator(_container, _container.GetInstance<IWorker>("BusinessWorker"));			
			businessLogic.Create();

			// Worker exception events are registered only after the business logic has been
			// created.
			_container.GetInstance<IGeneralExceptionHandler>().RegisterWorkerEvents();
			StartScreen.DisplayStartupProgress(4);

			INavigationRoot navigationRoot = _container.GetInstance<INavigationRoot>();
			ISyncWorker guiWorker = _container.GetInstance<ISyncWorker>("GuiWorker");
			_gui = new DaVinciGui(_container, navigationRoot, guiWorker);
			StartScreen.DisplayStartupProgress(5);
			StartScreen.DisplayStartupProgress(6);

			// DLC activation happens after the GUI is built.
			businessLogic.ActivateDlc();
			StartScreen.DisplayStartupProgress(7);

			DisplayVersionInfo();

			// Stays null when the system test service is disabled or fails to load.
			_guiSystemTestService = InitializeGuiSystemTestAssembly();
		}

		private void StartupProductionTerminal()
		{
			// Stored in a field so that OnApplicationExit can dispose it.
			_businessLogic = DaVinciProductionBusinessLogic.Create(_container);
			_container.GetInstance<IGeneralExceptionHandler>().RegisterWorkerEvents();
			StartScreen.DisplayStartupProgress(4);

			INavigationRoot navigationRoot = _container.GetInstance<INavigationRoot>();
			_gui = new DaVinciProductionGui(_container, navigationRoot);

			_businessLogic.Start();

			_guiSystemTestService = InitializeGuiSystemTestAssembly();
		}


		private void DisplayVersionInfo()
		{
			IProductSoftwareInfo version = _container.GetInstance<IProductSoftwareInfo>();
			// For example, Id "T1" and version "2.0" produce "System:\nT1 v2.0".
			string output = StringHelper.Format("System:\n{0} v{1}", version.Id, version.TerminalApplicationVersion);
			StartScreen.DisplayTextDuringStartup(output);
		}

		private void OnApplicationExit(object sender, EventArgs exitEventArgs)
		{
			// The finally block runs the full teardown even when Deactivate throws.
			IDaVinciBusinessLogicCreatorAndActivator businessLogic = null;
			try
			{
				if (_container.TryGetInstance(out businessLogic))
				{
					businessLogic.Deactivate();
				}
			}
			finally
			{
				// Teardown order: start screen, GUI, navigation root, production logic, business
				// logic, workers, database, exception handler and test service.
				// ActiveObject.StopAll follows, then an optional reboot.
				if (_startScreenInitialVisible)
				{
					StartScreen.Show();
				}
				if (_gui != null)
				{
					_gui.Dispose();
				}
				INavigationRoot navigationRoot;
				if (_container.TryGetInstance(out navigationRoot))
				{
					((IDisposable) navigationRoot).Dispose();
				}
				if (_businessLogic != null)
				{
					_businessLogic.Dispose();
				}
				if (businessLogic != null)
				{
					((IDisposable) businessLogic).Dispose();
				}

				WorkerCreatorAndActivator workerCreatorAndActivator;
				if (_container.TryGetInstance(out workerCreatorAndActivator))
				{
					workerCreatorAndActivator.Deactivate();
					workerCreatorAndActivator.Dispose();
				}
				DaVinciDatabase database;
				if (_container.TryGetInstance(out database))
				{
					// The database is unregistered before it is disposed, so later lookups cannot
					// return the disposed instance.
					_container.UnregisterEntries<DaVinciDatabase>();
					database.Dispose();
				}
				IGeneralExceptionHandler exceptionHandler;
				if (_container.TryGetInstance(out exceptionHandler))
				{
					((IDisposable) exceptionHandler).Dispose();
				}

				if (_guiSystemTestService != null)
				{
					_guiSystemTestService.Dispose();
					_guiSystemTestService = null;
				}
				ActiveObject.StopAll();

				if (FirmwareUpdateService.RebootTerminalOnApplicationShutdown)
				{
					Log.Info("Trigger reboot of terminal");
					OperatingSystemServicesLocator.Current.GetInstance<IOperatingSystemImageInstallerService>().Reboot();
					// After requesting the reboot, this thread blocks forever, so the exit handler
					// never returns.
					Thread.Sleep(Timeout.Infinite);
				}
			}
		}

		private static void OnApplicationDisposed(object sender, EventArgs eventArgs)
		{
		}

		private static string EncryptWebServicePasswordToBase64String(string plainPassword)
		{
			var encryptionService = new Base.Encryption.Aes256EncryptionService();
			// A new encryption service is created on each call.
			return encryptionService.EncryptToBase64String(plainPassword);
		}
	}
}
