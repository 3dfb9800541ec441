/*
 * Shows an invisible busy indicator while the alibi memory service runs background tasks, and
 * hides it for any other state. Construction and disposal must happen on the UI thread. The event
 * handler moves itself onto the dispatcher before it touches the indicator. Disposal unsubscribes
 * and hides the stored indicator.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.Devices.AlibiMemory;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class AlibiMemoryGuiService : IDisposable
	{
		private bool _disposed;
		private readonly Dispatcher _dispatcher;

		private IAlibiMemoryService _alibiMemory;
		private volatile IBusyIndicatorService _busyIndicatorService;
		/// <summary>
		/// Holds the id returned by the latest ShowInvisible, which later Hide calls receive.
		/// </summary>
		private Guid _busyIndicatorId;

		public AlibiMemoryGuiService(IAlibiMemoryService alibiMemory, IBusyIndicatorService busyIndicatorService)
		{
			_dispatcher = Application.Current.Dispatcher;
			CheckUiThread();

			_alibiMemory = alibiMemory.ThrowIfNull("alibiMemory");
			_busyIndicatorService = busyIndicatorService.ThrowIfNull("busyIndicatorService");

			_alibiMemory.BackgroundTaskStateChanging += AlibiMemoryOnBackgroundTaskStateChanging;
		}

		private void AlibiMemoryOnBackgroundTaskStateChanging(object sender, BackgroundTasksStateChangeEventArgs args)
		{
			if (!_dispatcher.CheckAccess())
			{
				// Re-posts the same call asynchronously, so the code below runs only on the UI
				// thread.
				_dispatcher.BeginInvoke(new Action(() => AlibiMemoryOnBackgroundTaskStateChanging(sender, args)));
				return;
			}

			// Events queued before disposal can still arrive after it, when both service fields
			// are null.
			if (_disposed)
			{
				return;
			}

			if (args.NewState == BackgroundTasksState.Working)
			{
				_busyIndicatorId = _busyIndicatorService.ShowInvisible();
			}
			else
			{
				_busyIndicatorService.Hide(_busyIndicatorId);
			}
		}

		private void CheckUiThread()
		{
			if (!_dispatcher.CheckAccess())
			{
				throw new InvalidOperationException("GuiService must be used on UI thread");
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Throws when called off the UI thread, so _disposed and the indicator are only
			// touched on that thread.
			CheckUiThread();
			if (!_disposed)
			{
				_disposed = true;

				if (disposing)
				{
					_alibiMemory.BackgroundTaskStateChanging -= AlibiMemoryOnBackgroundTaskStateChanging;
					_alibiMemory = null;

					_busyIndicatorService.Hide(_busyIndicatorId);
					_busyIndicatorService = null;
				}
			}
		}
	}
}
