namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.OperationController;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Must be running on UI Thread always!
    /// </summary>
    public class GuiOperation : IOperation
    {
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GuiOperation));

        /// <summary>
        /// The cancel gui operation handler.
        /// </summary>
        private readonly CancelGuiOperationHandler _cancelGuiOperationHandler;

        /// <summary>
        /// The gui worker.
        /// </summary>
        private readonly IWorker _guiWorker;

        /// <summary>
        /// The start handler.
        /// </summary>
        private StartGuiOperationHandler _startHandler;

        /// <summary>
        /// The start handler async.
        /// </summary>
        private StartGuiOperationHandlerAsync _startHandlerAsync;

        /// <summary>
        /// Initializes a new instance of the <see cref="GuiOperation"/> class.
        /// </summary>
        /// <exception cref="ArgumentNullException">
        /// Is raised when at least one parameter is NULL.
        /// </exception>
        /// <param name="guiWorker">
        /// The gui worker.
        /// </param>
        /// <param name="cancelGuiOperationHandler">
        /// The cancel gui operation handler.
        /// </param>
        public GuiOperation(
            IWorker guiWorker,
            CancelGuiOperationHandler cancelGuiOperationHandler)
        {
            // Both dependencies are checked here, so every later use of the worker and cancel
            // handler can skip a null check.
            this._guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            this._cancelGuiOperationHandler =
                ParameterHelper.ThrowIfNull(cancelGuiOperationHandler, "cancelGuiOperationHandler");
        }

        /// <summary>
        /// Notifies that operation finished.
        /// </summary>
        public event EventHandler<EventArgs> Finished;

        /// <summary>
        /// Gets or sets the start handler.
        /// </summary>
        public StartGuiOperationHandler StartHandler
        {
            get
            {
                return this._startHandler;
            }

            set
            {
                // StartHandler and StartHandlerAsync are mutually exclusive: once one is non-null,
                // setting the other throws. Setting this one to null leaves the other free to be
                // set.
                if (this._startHandlerAsync != null)
                {
                    throw new InvalidOperationException("You must not set both StartHandler and StartHandlerAsync.");
                }

                this._startHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the start handler async.
        /// </summary>
        public StartGuiOperationHandlerAsync StartHandlerAsync
        {
            get
            {
                return this._startHandlerAsync;
            }

            set
            {
                // This mirrors the StartHandler setter. Start checks the synchronous handler
                // first, so allowing both would silently ignore the async one.
                if (this._startHandler != null)
                {
                    throw new InvalidOperationException("You must not set both StartHandler and StartHandlerAsync.");
                }

                this._startHandlerAsync = value;
            }
        }

        /// <summary>
        /// Starts the gui task.
        /// </summary>
        /// <param name="startCallback">
        /// asynchronous callback to tell OperationController if the Core has started or not.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// Is raised if GuiOperation is operated without StartHandler.
        /// </exception>
        public void Start(OperationStartCallback startCallback)
        {
            Logger.Debug("Start operation.");

            // must be started on UI thread.
            if (!this._guiWorker.CheckAccess())
            {
                // Start re-enters itself through the worker so the handler always runs on the UI
                // thread. It returns at once, so the callback fires later and not before Start
                // returns.
                this._guiWorker.DoTask(() => this.Start(startCallback));
                return;
            }

            StartGuiOperationHandler startFunction = this.StartHandler;
            StartGuiOperationHandlerAsync startFunctionAsync = this.StartHandlerAsync;
            if (startFunction != null)
            {
                // only on UI thread, so can be done here
                bool started = startFunction();

                // tell callback whether the gui has started or not
                if (startCallback != null)
                {
                    startCallback(started);
                }
            }
            else if (startFunctionAsync != null)
            {
                // An empty callback is passed when none was given, so the async handler can always
                // invoke what it receives without a null check.
                startFunctionAsync(startCallback ?? (started => { }));
            }
            else
            {
                // Reached only when neither handler was set. The startCallback is not invoked in
                // this case.
                throw new InvalidOperationException("GuiOperation without StartHandler must not be started.");
            }
        }

        /// <summary>
        /// Cancels the gui task.
        /// </summary>
        /// <param name="cancelCallback">
        /// The cancel Callback.
        /// </param>
        /// <param name="forceCancel">
        /// Force the gui operation to cancel.
        /// </param>
        public void Cancel(OperationCancelCallback cancelCallback, bool forceCancel)
        {
            Logger.Debug("Cancel operation.");

            // must be started on UI thread.
            if (!this._guiWorker.CheckAccess())
            {
                // Cancel is marshalled like Start, so the cancel handler always runs on the UI
                // thread.
                this._guiWorker.DoTask(() => this.Cancel(cancelCallback, forceCancel));
                return;
            }

            this._cancelGuiOperationHandler(
                cancelAccepted =>
                    {
                        // cancelCallback is called without a null check, so callers must always
                        // supply one. Acceptance is passed as both arguments. The caller is told
                        // before Finished fires.
                        cancelCallback(cancelAccepted, cancelAccepted);
                        // Finished fires only on accepted cancellation. A refused cancel leaves
                        // the operation running and raises no event.
                        if (cancelAccepted)
                        {
                            // all Operations are stopped, gui can be canceled
                            this.FireFinished();
                        }
                    },
                forceCancel);
        }

        /// <summary>
        /// Stops gui operation.
        /// </summary>
        public void Stop()
        {
            Logger.Debug("Stop operation.");

            // must be started on UI thread.
            if (!this._guiWorker.CheckAccess())
            {
                // Unlike Start and Cancel, Stop is not marshalled. A call from another thread
                // throws, and Finished is not raised.
                throw new InvalidOperationException("Must only be called on UI thread");
            }

            this.FireFinished();
        }

        /// <summary>
        /// Fires event Finished
        /// </summary>
        private void FireFinished()
        {
            // The delegate is copied to a local so a subscriber removed between the null check and
            // the call cannot cause a NullReferenceException.
            var finished = this.Finished;
            if (finished != null)
            {
                finished(this, new EventArgs());
            }
        }
    }
}
