namespace PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction {
	using System;
	using PRIRONOR.DaVinci.BusinessLogic.Barcode;
	using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
	using PRIRONOR.DaVinci.BusinessLogic.WebService.Notification;
	using PRIRONOR.DaVinci.WebServiceContracts.Responses;
	using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;
	using PRIRONOR.Spectra.BaseFramework;
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.DaVinci.Base.Threading;

	/// <summary>
	/// Command that handles the processing of <see cref="ForwardBarcodeScannerInputAsyncRequest"/>.
	/// </summary>
	internal class ForwardBarcodeScannerInputAsyncCommand : AsyncCommand<ForwardBarcodeScannerInputAsyncRequest, ForwardBarcodeScannerInputAsyncResponse, ForwardBarcodeScannerInputAsyncNotification>, IDisposable
	{
		#region Fields

		/// <summary>
		/// Volatile so that the flag written in Dispose is seen by reads made through the
		/// dispatcher's lambda on other threads.
		/// </summary>
		private volatile bool _disposed;

		private readonly IBarcodeScannerService _barcodeScannerService;
		private readonly WorkerDispatcher _workerDispatcher;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="ForwardBarcodeScannerInputAsyncCommand"/> class.
		/// </summary>
		public ForwardBarcodeScannerInputAsyncCommand(IBarcodeScannerService barcodeScannerService, IWorker worker)
		{
			_barcodeScannerService = ParameterHelper.ThrowIfNull(barcodeScannerService, "barcodeScannerService");

			// The worker is checked here but not stored; it is only held by the dispatcher.
			ParameterHelper.ThrowIfNull(worker, "worker");
			// The lambda reads _disposed each time it is called, so the dispatcher sees the
			// current flag, not the value at construction.
			_workerDispatcher = new WorkerDispatcher(worker, () => _disposed);
		}

		#endregion

		#region Methods

		/// <inheritdoc />
		protected override ForwardBarcodeScannerInputAsyncResponse Execute(ForwardBarcodeScannerInputAsyncRequest request, INotificationProducer notificationProducer)
		{
			// Listen to barcode scanner service and send new barcodes via notification to the clients.
			_barcodeScannerService.BarcodeReceived += BarcodeScannerServiceBarcodeReceived;

			// Request is immediately answered by a success response.
			return new ForwardBarcodeScannerInputAsyncResponse { Outcome = Outcome.Success };
		}

		/// <inheritdoc />
		protected override bool Cancel()
		{
			_barcodeScannerService.BarcodeReceived -= BarcodeScannerServiceBarcodeReceived;
			// Cancel always reports success once the handler is removed.
			return true;
		}

		/// <summary>
		/// Called when the barcode scanner service has received a barcode.
		/// </summary>
		private void BarcodeScannerServiceBarcodeReceived(object sender, BarcodeReceivedEventArgs e)
		{
			// Dispatch to clients.
			_workerDispatcher.DispatchToWorker(() => SendNotification(e.Barcode));
		}

		/// <summary>
		/// Sends the notification <see cref="ForwardBarcodeScannerInputAsyncNotification"/> containing the <paramref name="barcode"/>.
		/// </summary>
		private void SendNotification(string barcode)
		{
			var notification = new ForwardBarcodeScannerInputAsyncNotification() { Barcode = barcode };
			SendNotification(notification, false);
		}

		#endregion

		#region Implementation of IDisposable

		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Performs the actual disposal.
		/// </summary>
		private void Dispose(bool disposing)
		{
			// A repeated Dispose returns here, so the unsubscribe runs only once.
			if (_disposed)
				return;

			if (disposing)
			{
				// Set before unsubscribing, so the dispatcher's lambda already reports disposal
				// while the handler can still be called.
				_disposed = true;
				_barcodeScannerService.BarcodeReceived -= BarcodeScannerServiceBarcodeReceived;
			}
		}

		#endregion
	}
}
