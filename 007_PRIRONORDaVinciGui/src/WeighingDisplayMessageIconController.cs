using System;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.Spectra.BaseFramework.Threading;

#pragma warning disable 612,618

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Handles the message icon of the weighing display
	/// </summary>
	/// <remarks>
	/// Setting the message icon is not part of the Spectra core runtime since the device must be switched off
	/// when no labX is connected. Handling the message icon in the <see cref="ISystemMessageService"/> is not sufficient
	/// because the connection to the Lars is closed first which again would lead to an unnecessary loss of connection.
	/// </remarks>
	internal class WeighingDisplayMessageIconController : IDisposable
	{
		private ISystemMessageService _systemMessageService;

		private IServiceModeController _serviceModeController;

		private IDaVinciApplication _application;

		private IWeighingDisplayService _weighingDisplay;

		private bool _disposed;

		private volatile IWorker _guiWorker;

		/// <summary>
		/// Initializes a new instance of the <see cref="WeighingDisplayMessageIconController" /> class.
		/// </summary>
		public WeighingDisplayMessageIconController(IWeighingDisplayService weighingDisplay, ISystemMessageService systemMessageService, IServiceModeController serviceModeController, IDaVinciApplication daVinciApplication)
		{
			_weighingDisplay = weighingDisplay;
			_systemMessageService = systemMessageService;
			_serviceModeController = serviceModeController;
			_application = daVinciApplication;
		}

		/// <summary>
		/// Initializes the instance immediately before the first use
		/// </summary>
		public void Initialize()
		{
			// The worker is resolved once and kept, and it must exist before CheckThread, which
			// uses it to test the calling thread.
			_guiWorker = _guiWorker ?? Base.Ioc.ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

			// Initialize must run on the GUI worker's thread; subscribing and the first icon
			// update happen there.
			CheckThread();
			CheckDisposed();

			// listen to system message changes
			_systemMessageService.PropertyChanged += SystemMessageServiceOnPropertyChanged;
			_serviceModeController.IsLarsConnectedChanged += ServiceModeControllerOnIsLarsConnectedChanged;
			_application.OperationStateChanged += ApplicationOnOperationStateChanged;

			// set initial message icon state
			UpdateMessageIcon();
		}

		private void HandleEvent(Action invoke)
		{
			// do not handle further events if the controller is already disposed
			if (_disposed)
			{
				return;
			}

			// Events may be raised on any thread and are re-posted to the GUI worker. The queued
			// call passes through HandleEvent again, so a dispose in between still stops it.
			if (!_guiWorker.CheckAccess())
			{
				_guiWorker.DoTask(() => HandleEvent(invoke));
			}
			else
			{
				invoke();
			}
		}

		private void SystemMessageServiceOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			if (args.PropertyName.Equals(nameof(ISystemMessageService.SystemMessages)))
			{
				HandleEvent(UpdateMessageIcon);
			}
		}

		private void ApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs args)
		{
			HandleEvent(UpdateMessageIcon);
		}

		private void ServiceModeControllerOnIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs args)
		{
			HandleEvent(UpdateMessageIcon);
		}

		/// <summary>
		/// The icon is hidden with no pending messages, and also while service mode is active,
		/// whatever the messages.
		/// </summary>
		private bool ShouldHideMessageIcon(int messageCount)
		{
			return messageCount <= 0 || _serviceModeController.IsServiceActive;
		}

		private void UpdateMessageIcon()
		{
			// Nothing is written while the bridge is not connected; the next operation-state or
			// connection event sets the icon again.
			if (!_application.OperationState.IsBridgeConnected())
			{
				return;
			}

			// The snapshot keeps the count and both severity checks on the same set of messages.
			var systemMessages = _systemMessageService.SystemMessages.ToList();

			if (ShouldHideMessageIcon(systemMessages.Count))
			{
				_weighingDisplay.MessageIcon = Devices.WeighingDisplay.Generated.MessageIcon.None;
				return;
			}

			// Precedence is Fault or Maintenance, then Error, then any other severity as Message.
			// For example, one Error and one Maintenance message show Fault.
			if (systemMessages.Any(m => m.Severity == SystemMessageSeverity.Fault || m.Severity == SystemMessageSeverity.Maintenance))
			{
				_weighingDisplay.MessageIcon = Devices.WeighingDisplay.Generated.MessageIcon.Error;
			}
			else if (systemMessages.Any(m => m.Severity == SystemMessageSeverity.Error))
			{
				_weighingDisplay.MessageIcon = Devices.WeighingDisplay.Generated.MessageIcon.Error;
			}
			else
			{
				_weighingDisplay.MessageIcon = Devices.WeighingDisplay.Generated.MessageIcon.Message;
			}
		}

		private void ReleaseResources()
		{
			_weighingDisplay = null;

			if (_serviceModeController != null)
			{
				_serviceModeController.IsLarsConnectedChanged -= ServiceModeControllerOnIsLarsConnectedChanged;
				_serviceModeController = null;
			}

			if (_application != null)
			{
				_application.OperationStateChanged -= ApplicationOnOperationStateChanged;
				_application = null;
			}

			if (_systemMessageService != null)
			{
				_systemMessageService.PropertyChanged -= SystemMessageServiceOnPropertyChanged;
				_systemMessageService = null;
			}
		}

		private void CheckDisposed()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}
		}

		private void CheckThread()
		{
			if (!_guiWorker.CheckAccess())
			{
				throw new InvalidOperationException("Dispose must be called on UI thread");
			}
		}

		#region IDisposable members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!_disposed)
				{
					if (_guiWorker != null)
					{
						CheckThread();
					}

					// The flag is set before unsubscribing so that already queued events return
					// early; a second Dispose does nothing.
					_disposed = true;

					ReleaseResources();
				}
			}
		}

		#endregion
	}
}

#pragma warning restore 612,618
