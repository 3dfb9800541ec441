namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    using System;
    using System.Linq;
    using Base.Exceptions;
    using CommandExecution;
    using PRIRONOR.Spectra.BaseFramework;
    using Notification;
    using WebServiceContracts.DosingAutomation;
    using WebServiceContracts.Responses;

    /// <summary>
    /// Represents a command for interrupting the current procession of dosing jobs list.
    /// </summary>
    internal class CancelCurrentDosingJobListAsyncCommand : AsyncCommand<CancelCurrentDosingJobListAsyncRequest, CancelCurrentDosingJobListAsyncResponse, DosingAutomationAsyncNotification>, IDisposable
    {
        /// <summary>
        /// Stores a SessionFacade instance which provides access to other commands.
        /// </summary>
        private readonly ISessionFacade _sessionFacade;

        /// <summary>
        /// Stores an object which can be used as synchronization lock.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// A flag which indicates if this instance is already disposed or not.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// A flag which indicates if a notification was already sent or not.
        /// </summary>
        private volatile bool _notified;

        /// <summary>
        /// The command to stop dosing job.
        /// </summary>
        private StartExecuteDosingJobListAsyncCommand _command;

        /// <summary>
        /// Initializes a new instance of the <see cref="CancelCurrentDosingJobListAsyncCommand" /> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if one of the parameters is null.
        /// </exception>
        public CancelCurrentDosingJobListAsyncCommand(ISessionFacade sessionFacade)
        {
            this._sessionFacade = ParameterHelper.ThrowIfNull(sessionFacade, "sessionFacade");
        }

        /// <summary>
        /// Executes the specified request in the context of an asynchronous command.
        /// </summary>
        /// <param name="request">The web service request.</param>
        /// <returns>The corresponding response on the request.</returns>
        protected override CancelCurrentDosingJobListAsyncResponse Execute(CancelCurrentDosingJobListAsyncRequest request, INotificationProducer notificationProducer)
        {
            // The list command is looked up twice, once here and once after subscribing, so that
            // an end of the list between the two lookups is still noticed.
            StartExecuteDosingJobListAsyncCommand command;

            lock (this._lockObject)
            {
                // Only the first running list command is taken. If none is running, the request
                // still succeeds and no notification is sent.
                this._command = this._sessionFacade.GetAsyncCommands<StartExecuteDosingJobListAsyncCommand>().FirstOrDefault();
            }

            if (this._command != null)
            {
                // Subscribing before the second lookup leaves no gap. If the list ends after this
                // line, the event fires. If it ended before, the lookup below finds nothing.
                this._command.CommandTerminatedEvent += this.OnCommandTerminatedEvent;

                command = this._sessionFacade.GetAsyncCommands<StartExecuteDosingJobListAsyncCommand>().FirstOrDefault();

                // The list ended between the two lookups, so the finished notification is sent
                // here instead of asking for a cancel.
                if (command == null)
                {
                    // Job finished.
                    this.NotifiyFinished();
                }
                else
                {
                    // The success response below only means the cancel was requested, not that the
                    // list has already stopped.
                    this._command.RequestCancel();
                }

                return CreateSuccessResponse();
            }
            else
            {
                // No dosing job started.
                // For information only, dosing seems to be already finished.
                return new CancelCurrentDosingJobListAsyncResponse
                {
                    Outcome = Outcome.Success
                };
            }
        }

        /// <summary>
        /// Occurs after a command was terminated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution.CommandTerminatedEventEventArgs" /> instance containing the event data.</param>
        private void OnCommandTerminatedEvent(object sender, CommandTerminatedEventEventArgs e)
        {
            lock (this._lockObject)
            {
                // Whichever of this handler and NotifiyFinished takes the lock first sets
                // _notified and unhooks the event. The other one then returns.
                if (this._notified)
                {
                    return;
                }

                this.UnregisterEvent();

                this._notified = true;
            }

            this.SendNotification(new DosingAutomationFinishedAsyncNotification
            {
                Outcome = Outcome.Success
            }, true);
        }

        /// <summary>
        /// Notifies the finish.
        /// </summary>
        private void NotifiyFinished()
        {
            DosingAutomationFinishedAsyncNotification notification;

            lock (this._lockObject)
            {
                if (this._notified)
                {
                    return;
                }

                this.UnregisterEvent();

                this._notified = true;
            }

            // The _notified check above lets this run at most once per instance. The notification
            // is built and sent outside the lock.
            notification = new DosingAutomationFinishedAsyncNotification
            {
                Outcome = Outcome.Success
            };

            this.SendNotification(notification, true);
        }

        /// <summary>
        /// Cancel the command.
        /// </summary>
        /// <returns>True if the command was successfully cancelled; false otherwise.</returns>
        protected override bool Cancel()
        {
            // This only detaches from the list command and never asks it to stop. It always
            // returns true.
            this.UnregisterEvent();

            return true;
        }

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // The flag is set first so that a second Dispose call does nothing.
                    this._disposed = true;

                    this.UnregisterEvent();
                    this.Cancel();
                }
            }
        }

        private void UnregisterEvent()
        {
            // The local copy makes the null check and the removal use the same reference, even if
            // _command is reassigned in between.
            StartExecuteDosingJobListAsyncCommand command = this._command;

            if (command != null)
            {
                command.CommandTerminatedEvent -= this.OnCommandTerminatedEvent;
            }
        }
        
        #endregion
    }
}
