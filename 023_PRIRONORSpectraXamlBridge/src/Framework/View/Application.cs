using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using PRIRONOR.Spectra.XamlBridge.Bridge;

using log4net;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
	/// <summary>
	/// Contains objects and properties that are related to an application.
	/// </summary>
	public class Application : IDisposable
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(Application));
		private readonly Queue<Exception> _exceptions = new Queue<Exception>();

		private EventHandler _disposed;

		private bool _shutdownRequested;
		private bool _inExceptionHandler;

		/// <summary>
		/// Raised when the Dispose method is called.
		/// </summary>
		public event EventHandler Disposed
		{
			add
			{
				// Each handler field is changed only under this lock, so concurrent add and remove
				// calls can't lose a handler.
				lock (this)
				{
					_disposed += value;
				}
			}
			remove
			{
				lock (this)
				{
					_disposed -= value;
				}
			}
		}

		private EventHandler<ApplicationUnhandledExceptionEventArgs> _unhandledException;

		/// <summary>
		/// Occurs when an exception is thrown by application code, but is not handled.
		/// </summary>
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException
		{
			add
			{
				lock (this)
				{
					_unhandledException += value;
				}
			}
			remove
			{
				lock (this)
				{
					_unhandledException -= value;
				}
			}
		}

		private StartupEventHandler _startup;

		/// <summary>
		/// Occurs after the silverlight application and plug-in have been initialized.
		/// </summary>
		public event StartupEventHandler Startup
		{
			add
			{
				lock (this)
				{
					_startup += value;
				}
			}
			remove
			{
				lock (this)
				{
					_startup -= value;
				}
			}
		}

		private EventHandler _exit;

		/// <summary>
		/// Occurs when the Silverlight application is shutting down.
		/// </summary>
		public event EventHandler Exit
		{
			add
			{
				lock (this)
				{
					_exit += value;
				}
			}
			remove
			{
				lock (this)
				{
					_exit -= value;
				}
			}
		}

		/// <summary>
		/// Returns a reference to the current Application object.
		/// </summary>
		public static Application Current => BridgeRoot.Application;

		/// <summary>
		/// Gets the Dispatcher for the current thread. 
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By design: This class mimics the Browser Silverlight API")]
		public Dispatcher Dispatcher => BridgeRoot.Dispatcher;

		internal static string ResourceAssembly { get; set; }

		/// <summary>
		/// Gets or sets the root visual element of the object model.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Compatibility to Silverlight API")]
		public UIElement RootVisual
		{
			get
			{
				if (!BridgeRoot.IsInitialized)
				{
					return null;
				}
				var children = BridgeRoot.WindowRoot.Children;
				// Only the first child of the window root is treated as the root visual; any
				// further children are ignored here.
				return children.Count > 0 ? children[0] : null;
			}
			set
			{
				if (!BridgeRoot.IsInitialized)
				{
					throw new InvalidOperationException("The bridge has not been initialized.");
				}

				var children = BridgeRoot.WindowRoot.Children;

				// The setter replaces the first child, or adds one when the window root is empty.
				if (children.Count > 0)
				{
					children[0] = value;
				}
				else
				{
					children.Add(value);
				}
			}
		}

		/// <summary>
		/// Loads the resource dictionary from the specified URI and merges it with the current resource dictionary. 
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By Design")]
		public void LoadResourceDictionary(Uri resourceDictionary)
		{
			BridgeRoot.ViewBridge.LoadResourceDictionary(resourceDictionary);
		}

		/// <summary>
		/// Requests that the runtime terminate the currently running silverlight application.
		/// </summary>
		public void Shutdown()
		{
			Shutdown(0);
		}

		/// <summary>
		/// Requests that the runtime terminate the currently running silverlight application and return the specified value.
		/// </summary>
		/// <param name="exitCode">The exit code of the application.</param>
		public void Shutdown(int exitCode)
		{
			// Repeat calls are ignored. A call made before the bridge is initialized sets no flag,
			// so a later call after initialization still shuts down.
			if (!_shutdownRequested && BridgeRoot.IsInitialized)
			{
				_shutdownRequested = true;

				// The dispatcher is asked to shut down before the view bridge receives the exit
				// code.
				Dispatcher.RequestShutdown();
				BridgeRoot.ViewBridge.RequestShutdown(exitCode);
			}
		}		

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="The exception is recorded and rethrown later.")]
		internal void RaiseStartup()
		{
			try
			{
				if (_startup != null)
					_startup(this, new StartupEventArgs());
			}
				// we should never take down the workbench due to an exception.
			catch (Exception ex)
			{
				ProcessException(ex, true);
			}

		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="The exception is recorded and rethrown later.")]
		internal void RaiseExit()
		{
			try
			{
				if (_exit != null)
					_exit(this, EventArgs.Empty);
			}
				// we should never take down the workbench due to an exception.
			catch (Exception ex)
			{
				ProcessException(ex, false);
			}

		}

		internal bool ProcessException(Exception exception, bool shutdownProcess)
		{
			// Exceptions left unhandled are kept for RethrowExceptions. Only startup failures also
			// request shutdown with exit code -1; exit failures are just queued.
			bool handled = RaiseUnhandledException(exception);
			if (!handled)
			{
				_exceptions.Enqueue(exception);
				if (shutdownProcess)
					Shutdown(-1);
			}
			return handled;
		}

		internal void RethrowExceptions()
		{
			while (_exceptions.Count > 0)
			{
				Exception ex = _exceptions.Dequeue();
				// Each call throws at most one queued exception, oldest first, wrapped so its
				// original stack trace is kept as the inner exception; any others stay queued for
				// later calls.
				throw new TargetInvocationException(ex);
			}
		}

		
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="This is already a the last possibility to fix an exception. If the error handler throws another one there is no other possible handler.")]
		bool RaiseUnhandledException(Exception exception)
		{
			bool handled = false;
			// A nested call, such as an exception raised while a handler is still running, skips
			// the handlers and returns false, so the caller queues that exception instead.
			if (!_inExceptionHandler)
			{
				_inExceptionHandler = true;
				// The delegate is copied once so that handlers added or removed during the call
				// don't change which handlers run.
				EventHandler<ApplicationUnhandledExceptionEventArgs> unhandledException = _unhandledException;
				if (unhandledException != null)
				{
					try
					{
						var eventArgs = new ApplicationUnhandledExceptionEventArgs(exception);
						unhandledException(this, eventArgs);
						handled = eventArgs.Handled;
					}
					catch (Exception ex)
					{
						// an exception in the exception handler - we have no possibility to do anything anymore.

						try {
							Logger.Error("Exception in exception handler.", ex);

							// Now - a process crash is deterministic, so this call cannot make the problem worse.
							// And most important: We can see the "Exception in exception handler" in the log.
							OperatingSystemInterface.OssLogManager.FlushLog();
						} catch (Exception) {
							// Don't worry, this is a chain reaction. Already in our exception handler, none of those
							//   exception paths should go to the crash logger.
						}

						// A failing handler counts as not handled, so the original exception is
						// still queued.
						handled = false;
					}
				}
				_inExceptionHandler = false;
			}
			return handled;
		}

		/// <summary>
		/// Protected dispose method.
		/// </summary>
		/// <param name="disposing">When `true` a call to a the interface Dispose method. When `false` the call comes from the finalizer.</param>
		protected virtual void Dispose(bool disposing)
		{
			// A false argument does nothing here.
			if (disposing)
			{
				var contentControl = BridgeRoot.WindowRoot;

				if (contentControl != null)
				{
					// Children are disposed before their container.
					foreach (var child in contentControl.Children)
						child.Dispose();

					contentControl.Dispose();

					// Clearing the window root makes a second Dispose skip this block.
					BridgeRoot.WindowRoot = null;
				}

				if (_disposed != null)
				{
					_disposed(this, EventArgs.Empty);
					// Handlers are cleared after being raised, so Disposed fires at most once.
					_disposed = null;
				}
			}
		}

		/// <summary>
		/// Public dispose method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
