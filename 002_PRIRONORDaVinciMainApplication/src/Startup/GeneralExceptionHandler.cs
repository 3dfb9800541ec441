using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.PellaLix.Server;
using PRIRONOR.Spectra.WebService;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.MainApplication.Startup
{
	/// <summary>
	/// Logs every exception that escapes the GUI, the workers, the thread pool, the web service and the
	/// SICS servers. An exception that is not fatal counts as handled, so that thread carries on.
	/// </summary>
	internal class GeneralExceptionHandler : IGeneralExceptionHandler
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(GeneralExceptionHandler));

		private readonly INavigationRoot _navigationRoot;

		private readonly List<IWorker> _workers = new List<IWorker>();

		private readonly List<IWebServiceDispatcher> _webServiceDispatchers = new List<IWebServiceDispatcher>();

		private bool _guiEventsRegistered;

		public GeneralExceptionHandler(INavigationRoot navigationRoot)
		{
			_navigationRoot = navigationRoot;
		}

		public static void RegisterApplicationEvents()
		{
			AppDomain.CurrentDomain.UnhandledException += (sender, args) => Log.Fatal("Unhandled exception, the application ends.", args.ExceptionObject as Exception);
			ThreadPoolDispatcher.TaskUnhandledException += (sender, args) => args.Handled = Handle("thread pool", args.ExceptionObject);
		}

		public bool IsFatalException(Exception exception)
		{
			return exception.IsFatal();
		}

		public void RegisterGuiEvents()
		{
			_navigationRoot.UnhandledException += OnNavigationRootUnhandledException;
			Application.Current.UnhandledException += OnApplicationUnhandledException;
			_guiEventsRegistered = true;
		}

		public void RegisterWorkerEvents()
		{
			foreach (IWorker worker in IocContainer.Default.CollectInstances<IWorker>())
			{
				worker.TaskUnhandledException += OnWorkerUnhandledException;
				worker.ThreadExitUnhandledException += OnWorkerUnhandledException;
				_workers.Add(worker);
			}
		}

		public void RegisterWebServiceEvents(IWebServiceDispatcher webServiceDispatcher)
		{
			webServiceDispatcher.OnUnhandledException += OnWebServiceUnhandledException;
			_webServiceDispatchers.Add(webServiceDispatcher);
		}

		public void RegisterSicsServerEvents(ISicsServer sicsServer)
		{
			sicsServer.OnUnhandledException += OnSicsServerUnhandledException;
		}

		public void UnregisterSicsServerEvents(ISicsServer sicsServer)
		{
			sicsServer.OnUnhandledException -= OnSicsServerUnhandledException;
		}

		public void Dispose()
		{
			if (_guiEventsRegistered)
			{
				_navigationRoot.UnhandledException -= OnNavigationRootUnhandledException;
				Application.Current.UnhandledException -= OnApplicationUnhandledException;
				_guiEventsRegistered = false;
			}
			foreach (IWorker worker in _workers)
			{
				worker.TaskUnhandledException -= OnWorkerUnhandledException;
				worker.ThreadExitUnhandledException -= OnWorkerUnhandledException;
			}
			_workers.Clear();
			foreach (IWebServiceDispatcher dispatcher in _webServiceDispatchers)
			{
				dispatcher.OnUnhandledException -= OnWebServiceUnhandledException;
			}
			_webServiceDispatchers.Clear();
		}

		private static bool Handle(string source, Exception exception)
		{
			bool fatal = exception.IsFatal();
			Log.Error(string.Format("Unhandled exception in {0}{1}.", source, fatal ? ", fatal" : string.Empty), exception);
			return !fatal;
		}

		private void OnNavigationRootUnhandledException(object sender, NavigationRootUnhandledExceptionEventArgs args)
		{
			args.Handled = Handle("navigation", args.ExceptionObject);
		}

		private void OnApplicationUnhandledException(object sender, ApplicationUnhandledExceptionEventArgs args)
		{
			args.Handled = Handle("GUI", args.ExceptionObject);
		}

		private void OnWorkerUnhandledException(object sender, WorkerUnhandledExceptionEventArgs args)
		{
			args.Handled = Handle("worker", args.ExceptionObject);
		}

		private void OnWebServiceUnhandledException(object sender, Spectra.WebService.UnhandledExceptionEventArgs args)
		{
			Handle("web service", args.Exception);
		}

		private void OnSicsServerUnhandledException(object sender, Spectra.PellaLix.Server.UnhandledExceptionEventArgs args)
		{
			Handle("SICS server", args.Exception);
		}
	}
}
