/*
 * Lets several callers suspend one weight trigger independently. Each Suspend returns a new Guid
 * token, and the trigger stays suspended while any token is outstanding. One lock guards all
 * state, and UpdateSuspension turns the token list into Suspend or Resume calls only when the
 * trigger's current state differs.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class WeightTriggerWithMultipleSuspends
    {
        private IWeightTrigger _weightTrigger;
        private readonly List<Guid> _suspends;
        private readonly object _lock;

        public WeightTriggerWithMultipleSuspends()
        {
            _suspends = new List<Guid>();
            _lock = new object();
        }

        public IWeightTrigger WeightTrigger
        {
            get { lock (_lock) { return _weightTrigger; } }
            // Disposes the old trigger, then applies the outstanding tokens to the new one before
            // starting it, so a trigger set while suspended starts already suspended.
            set
            {
                Deactivate();
                lock (_lock)
                {
                    _weightTrigger = value;

                    if (_weightTrigger != null)
                    {
                        UpdateSuspension();

                        _weightTrigger.Start();
                    }
                }
            }
        }

        public bool IsSuspended { get { lock (_lock) { return _suspends.Any(); } } }

        public Guid Suspend()
        {
            var suspendId = Guid.NewGuid();
            lock (_lock)
            {
                _suspends.Add(suspendId);
                UpdateSuspension();
            }
            return suspendId;
        }

        /// <summary>
        /// Remove ignores an unknown or already used token; the trigger resumes only when the last
        /// token goes.
        /// </summary>
        public void Resume(Guid suspendId)
        {
            lock (_lock)
            {
                _suspends.Remove(suspendId);
                UpdateSuspension();
            }
        }

        /// <summary>
        /// Callers must hold _lock, since this reads the token list and the trigger.
        /// </summary>
        private void UpdateSuspension()
        {
            if (_weightTrigger == null)
            {
                return;
            }

            if (_suspends.Any() && !_weightTrigger.IsSuspended)
            {
                _weightTrigger.Suspend();
            }
            if (!_suspends.Any() && _weightTrigger.IsSuspended)
            {
                _weightTrigger.Resume();
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                if (_weightTrigger != null)
                {
                    _weightTrigger.Reset();
                }
            }
        }

        /// <summary>
        /// Disposes the trigger but keeps both the reference and the outstanding tokens.
        /// </summary>
        public void Deactivate()
        {
            lock (_lock)
            {
                if (_weightTrigger != null)
                {
                    _weightTrigger.Dispose();
                }
            }
        }
    }
}
