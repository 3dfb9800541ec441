using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Worker that executes tasks on the GUI dispatcher
    /// </summary>
    public class GuiWorker : ISyncWorker, IWorker
	{
		/// <summary>
		/// Captured when the object is built, so the instance must be created after the application
		/// exists; every task goes to that one dispatcher.
		/// </summary>
		private readonly Dispatcher _dispatcher = Application.Current.Dispatcher;

        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="name">The worker's name</param>
        public GuiWorker(String name)
        {
            this.Name = name;
            // Never updated, so it always reports zero; queued work lives in the dispatcher, not
            // here.
            this.TaskQueueSize = 0;
        }

        #region Implementation of IWorker

        /// <summary>
        /// Occurs when a task throws an unhandled exception.
        /// </summary>
        public event EventHandler<WorkerUnhandledExceptionEventArgs> TaskUnhandledException;

        /// <summary>
        /// Occurs when the worker thread exits with an unhandled exception.
        /// </summary>
        public event EventHandler<WorkerUnhandledExceptionEventArgs> ThreadExitUnhandledException;

        /// <summary>
        /// Worker thread starts execution of the method referenced by the specified delegate..
        /// </summary>
        /// <param name="task">The user task.</param>
        public void DoTask(Action task)
        {
            // Queued without waiting; exceptions thrown by the task are not routed to
            // TaskUnhandledException here.
            _dispatcher.BeginInvoke(task);
        }

        /// <summary>
        /// Gets the name of the given Worker implementation.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the number of jobs queued, not yet processed by internal thread.
        /// </summary>
        public int TaskQueueSize { get; private set; }

        #endregion Implementation of IWorker

		#region ISyncWorker

		/// <summary>
		/// Does task sync.
		/// </summary>
		/// <typeparam name="T">The type of the return value</typeparam>
		/// <param name="task">The task to perform.</param>
		/// <param name="timeout">Operation will time out after the specified interval. The value is specified in milliseconds.</param>
		/// <returns>
		///  Result from the task.
		/// </returns>
		public T DoSyncTask<T>(Func<T> task, int timeout)
		{
			// Running inline on the interface thread avoids a blocking Invoke from that same
			// thread.
			if (_dispatcher.CheckAccess())
			{
				return task.Invoke();
			}


			SyncGuiTask<T> guiTask = new SyncGuiTask<T>();

			// Blocks until the task has run; the timeout argument is not passed on, so the wait
			// has no limit.
			_dispatcher.Invoke(() => guiTask.Execute(task));

			if (guiTask.TaskException != null)
			{
				// Rethrowing from here resets the exception's stack trace to this line.
				throw guiTask.TaskException;
			}

			return guiTask.Result;
		}

		/// <summary>
		/// Checks if the caller's thread has access to this worker thread
		/// </summary>
		public bool CheckAccess()
		{
			return _dispatcher.CheckAccess();
		}

		#endregion

		/// <summary>
		/// Carries the result or exception from the interface thread back to the waiting caller, so
		/// a failing task throws on the caller's thread instead of the dispatcher's.
		/// </summary>
		private class SyncGuiTask<T>
		{
			private T _result;
			private volatile Exception _taskException;

			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exception gets re thrown on the caller thread.")]
			public void Execute(Func<T> task)
			{
				T retVal;

				try
				{
					retVal = task();
				}
				catch (Exception e)
				{
					_taskException = e;
					// On failure the result is left at its default and only the exception is
					// meaningful.
					retVal = default(T);
				}

				_result = retVal;
			}

			public T Result
			{
				get { return _result; }
			}

			public Exception TaskException
			{
				get { return _taskException; }
			}
		}
    }
}
