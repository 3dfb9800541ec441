using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Newton.Updater
{
    /// <summary>
    /// Event argument for event UpdateProgress.
    /// </summary>
    internal class UpdateProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UpdateProgressEventArgs(UpdateState state, int stateProgress)
        {
            State = state;
            StateProgress = stateProgress;
        }

        /// <summary>
        /// The state having the progress.
        /// </summary>
        public UpdateState State { get; private set; }

        /// <summary>
        /// New progress of the state.
        /// </summary>
        public int StateProgress { get; private set; }
    }

    /// <summary>
    /// Current progress of the update.
    /// </summary>
    internal class UpdateProgress
    {
        /// <summary>
        /// Current state of update process.
        /// </summary>
        private UpdateState _state;

        /// <summary>
        /// Current progress of the current state.
        /// </summary>
        private int _stateProgress;

        /// <summary>
        /// Notification of changes.
        /// </summary>
        public event EventHandler<UpdateProgressEventArgs> Changed;

        /// <summary>
        /// Current state of the update.
        /// </summary>
        public UpdateState State
        {
            get { return _state; }
            internal set
            {
                // Setting the same state again does not reset progress or raise Changed.
                if (_state == value)
                {
                    return;
                }

                _state = value;
                // A new state starts at 0; Idle uses -1 for no progress.
                _stateProgress = _state != UpdateState.Idle ? 0 : -1;
                OnChanged();
            }
        }

        /// <summary>
        /// Progress of the current state.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="Used by Updater")]
        public int StateProgress
        {
            get { return _stateProgress; }
            internal set
            {
                // Unchanged values raise no event, so repeated progress reports do not flood
                // listeners.
                if (_stateProgress == value)
                {
                    return;
                }

                _stateProgress = value;
                OnChanged();
            }
        }

        private void OnChanged()
        {
            // Raised synchronously on the thread that changed the value.
            if (Changed != null)
            {
                Changed(this, new UpdateProgressEventArgs(State, StateProgress));
            }
        }
    }
}
