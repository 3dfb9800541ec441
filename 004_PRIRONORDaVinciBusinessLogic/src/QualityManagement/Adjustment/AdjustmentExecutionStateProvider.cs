/*
 * Tracks the execution state of whichever adjustment the adjustment service reports as in
 * execution, and exposes that state through lock-guarded properties and one change event. The
 * constructor subscribes to the service's PropertyChanged and mirrors its AdjustmentInExecution.
 * Each swap of that adjustment moves the PropertyChanged subscription from the old adjustment to
 * the new one. AdjustmentInExecutionStateChanged fires both when the adjustment reference changes
 * and when the current adjustment reports an ExecutionState change, and Dispose removes both
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Helpers;
namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    internal class AdjustmentExecutionStateProvider : IAdjustmentExecutionStateProvider, IDisposable
    {
        #region members
        /// <summary>
        /// Set at the end of Dispose(bool) whether or not disposing is true, so a later call skips
        /// the unsubscribe steps.
        /// </summary>
        private volatile bool _disposed;
        private IAdjustmentService _adjustmentService;
        private BaseAdjustment _adjustmentInExecution;
        /// <summary>
        /// Guards swaps of _adjustmentInExecution and reads of its state; C# locks are reentrant,
        /// so IsExecuting taking this lock and then reading AdjustmentInExecutionState, which takes
        /// it again, does not block the same thread.
        /// </summary>
        private readonly object _lockObject = new object();
        #endregion

        #region cnstr
        public AdjustmentExecutionStateProvider(IAdjustmentService adjustmentService)
        {
            _adjustmentService = adjustmentService;
            _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;
            // Reads the service's current adjustment at construction, so the state is right before
            // any service notification; going through the setter also subscribes to that
            // adjustment and fires the change event.
            AdjustmentInExecution = _adjustmentService.AdjustmentInExecution;
        }
        #endregion

        #region IAdjustmentExecutionStateProvider Members
        public event EventHandler AdjustmentInExecutionStateChanged;

        public AdjustmentExecutionState AdjustmentInExecutionState
        {
            get
            {
                AdjustmentExecutionState state;
                lock (_lockObject)
                {
                    // A null adjustment counts as NotExecuting; otherwise the adjustment's own
                    // ExecutionState is returned.
                    state = (AdjustmentInExecution == null ? AdjustmentExecutionState.NotExecuting : AdjustmentInExecution.ExecutionState);
                }
                return state;
            }
        }

        public bool IsExecuting
        {
            get
            {
                bool isExecuting;
                lock (_lockObject)
                {
                    // Every state other than NotExecuting, including Completed, counts as
                    // executing.
                    isExecuting = (AdjustmentInExecutionState != AdjustmentExecutionState.NotExecuting);
                }
                return isExecuting;
            }
        }

        public bool IsExecutingAndCompleted
        {
            get
            {
                bool isExecutingAndCompleted;
                lock (_lockObject)
                {
                    // True only when the current adjustment's state is Completed; with no
                    // adjustment the state is NotExecuting, so this is false.
                    isExecutingAndCompleted = (AdjustmentInExecutionState == AdjustmentExecutionState.Completed);
                }
                return isExecutingAndCompleted;
            }
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    var service = _adjustmentService;
                    if(service != null)
                    {
                        // Detaches from the service so it no longer calls into this provider once
                        // it is disposed.
                        service.PropertyChanged -= OnAdjustmentServicePropertyChanged;
                        _adjustmentService = null;
                    }

                    var adjustment = AdjustmentInExecution;
                    if (adjustment != null)
                    {
                        adjustment.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                        _adjustmentInExecution = null;
                    }
                }
            }
            _disposed = true;
        }
        #endregion

        #region local event handling
        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AdjustmentInExecution":
                    // Only this property name is handled; every other service property change is
                    // ignored.
                    AdjustmentInExecution = _adjustmentService.AdjustmentInExecution;
                    break;
            }
        }
        #endregion
        #region local properties

        private BaseAdjustment AdjustmentInExecution
        {
            get { return _adjustmentInExecution;  }
            set {
                lock (_lockObject)
                {
                    // Assigning the same reference returns early: no resubscription and no change
                    // event.
                    if (_adjustmentInExecution == value)
                        return;

                    if (_adjustmentInExecution != null)
                    {
                        _adjustmentInExecution.PropertyChanged -= OnAdjustmentInExecutionPropertyChanged;
                    }
                    _adjustmentInExecution = value;
                    if (_adjustmentInExecution != null)
                    {
                        _adjustmentInExecution.PropertyChanged += OnAdjustmentInExecutionPropertyChanged;
                    }
                }
                // Raised after the lock is released, and only when the reference actually changed,
                // including a change to null.
                FireChangeEvent();
            }
        }

        private void OnAdjustmentInExecutionPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Other property changes on the adjustment do not fire the event.
            if (args.PropertyName == "ExecutionState")
                FireChangeEvent();
        }
        #endregion

        private void FireChangeEvent()
        {
            // Passes the current adjustment, which may be null, to EventExtensions.Raise along
            // with the event's handlers.
            EventExtensions.Raise(AdjustmentInExecutionStateChanged, AdjustmentInExecution);
        }
    }
}
