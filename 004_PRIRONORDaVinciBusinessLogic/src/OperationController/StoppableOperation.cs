/*
 * Adapts a start delegate and a cancel delegate to IOperation and logs each call. Finished is
 * raised when a cancel succeeds or when Stop is called. Start runs the handler synchronously,
 * hands its result to the callback, and does not raise Finished.
 */
using log4net;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
	public class StoppableOperation : IOperation
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof(StoppableOperation));

		private readonly StartOperationHandler _startOperationHandler;
		private readonly CancelOperationHandler _cancelOperationHandler;

		public StoppableOperation(StartOperationHandler startOperationHandler, CancelOperationHandler cancelOperationHandler)
		{
			_startOperationHandler = startOperationHandler.ThrowIfNull("startOperationHandler");
			_cancelOperationHandler = cancelOperationHandler.ThrowIfNull("cancelOperationHandler");
		}

		public event EventHandler<EventArgs> Finished;

		public void Start(OperationStartCallback startCallback)
		{
			Logger.Debug("Start operation.");

			var result = _startOperationHandler();
			startCallback(result);
		}

		public void Cancel(OperationCancelCallback cancelCallback, bool forceCancel)
		{
			Logger.Debug("Cancel operation.");

			// The handler reports its outcome through the lambda, which may run later, and
			// OnCanceled forwards that outcome.
			_cancelOperationHandler(isCanceled => OnCanceled(isCanceled, cancelCallback), forceCancel);
		}

		private void OnCanceled(bool isCanceled, OperationCancelCallback cancelCallback)
		{
			// The same outcome is passed as both callback arguments, and the callback runs before
			// Finished is raised.
			cancelCallback(isCanceled, isCanceled);

			if (isCanceled)
			{
				Finished.WhenNotNull(handler => handler(this, EventArgs.Empty));
			}
		}

		public void Stop()
		{
			Logger.Debug("Stop operation.");
			// Raises Finished without calling the cancel handler.
			Finished.WhenNotNull(handler => handler(this, EventArgs.Empty));
		}
	}
}
