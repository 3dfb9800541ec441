/*
 * Returns the first registered start condition whose predicate is false, checking them in the
 * order they were added, or a fixed success entry when all of them pass. One lock guards both
 * adding and checking, and disposal empties the list once.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    public class AdjustmentStartConditionService : IAdjustmentStartConditionService, IDisposable
    {
        private List<AdjustmentStartCondition> _startConditions = new List<AdjustmentStartCondition>();
        private readonly object _lock = new object();
        private readonly AdjustmentStartCondition _successStartCondition;
        private volatile bool _disposed;

        public AdjustmentStartConditionService()
        {
            // Shared success result; its predicate is never called here.
            _successStartCondition = new AdjustmentStartCondition("All start conditions met", AdjustmentStartResult.Success, () => true);
        }

        public void AddStartCondition(string description, AdjustmentStartResult startResult, Func<bool> startCondition)
        {
            lock(_lock)
            {
                _startConditions.Add(new AdjustmentStartCondition(description, startResult, startCondition));
            }
        }

        public IAdjustmentStartCondition GetAdjustmentStartCondition()
        {
            lock(_lock)
            {
                // With A true, B false and C false, B is returned and C is never evaluated.
                foreach(var startCondition in _startConditions)
                {
                    // Predicates run while the lock is held, so a slow one delays
                    // AddStartCondition calls.
                    if (!startCondition.Condition())
                    {
                        return startCondition;
                    }
                }
                return _successStartCondition;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            // When disposing is false, only the flag is set.
            if (disposing == false)
            {
                return;
            }

            lock(_lock)
            {
                _startConditions.Clear();
                _startConditions = null;
            }
        }
    }
}
