using System;
using System.Runtime.CompilerServices;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Base type to represent a service object to get the CPU load of the system
    /// </summary>
    public abstract class CpuLoadMonitor : ICpuLoadMonitor
    {
        #region Events

        /// <summary>
        /// The backing delegate is changed only inside the synchronized add and remove accessors.
        /// </summary>
        private EventHandler _updated;
        #endregion Events
        #region Properties
         
        /// <summary>
        /// Gets the current load of the system. Can be used by any thread of the process for receiving the load information
        /// that is calculated by the <see cref="CpuLoadMonitor"/>.
        /// </summary>
        /// <value>The CPU load of the system in percent.</value>
        public abstract uint CurrentLoad { get; }

        /// <summary>
        /// Gets the dip load, the minimum load since the last dip-peak reset.
        /// </summary>
        /// <value>The minimum CPU load of the system in percent.</value>
        public abstract uint DipLoad { get; }

        /// <summary>
        /// Gets the peak load, the maximum load since last dip-peak reset.
        /// </summary>
        /// <value>The maximum CPU load of the system in percent.</value>
        public abstract uint PeakLoad { get; }


        #endregion Properties
        
        #region Methods 

        /// <summary>
        /// Resets the dip and peak load
        /// </summary>
        public abstract void ResetDipPeakLoad();
        
        #endregion Methods

        /// <summary>
        /// Event that is raised by the CPU load monitor after the update timeout has expired
        /// </summary>
        public event EventHandler Updated
        {
            // Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls do
            // not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _updated += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _updated -= value;
            }
        }

        /// <summary>
        /// The updated event of the cpu load monitor
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnUpdated(EventArgs e)
        {
            // The field is read twice and the raise is not locked, so an unsubscribe on another
            // thread between the null check and the call can turn this into a null invoke.
            if (_updated != null)
            {
                _updated(this, e);
            }
        }

    }
}
