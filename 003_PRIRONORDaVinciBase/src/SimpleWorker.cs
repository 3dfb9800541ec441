/*
 * Implements IWorker on top of ActiveObject: each task passed to DoTask is wrapped and queued on
 * the base object to run later. CheckAccess is re-exposed as a public member that returns the base
 * result.
 */
using System;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base
{
    public class SimpleWorker : ActiveObject, IWorker
    {
        public SimpleWorker(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Rejects a null task at once, on the caller's thread, instead of when it would run.
        /// </summary>
        public void DoTask(Action task)
        {
            if(task == null)
            {
                throw new ArgumentNullException("task");
            }
            QueueTask(new ActiveObjectAction(task));
        }

        /// <summary>
        /// Hides the base CheckAccess with a public method that returns the same result.
        /// </summary>
        public new bool CheckAccess()
        {
            return base.CheckAccess();
        }
    }
}
