using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Base.Threading
{
    /// <summary>
    /// This class encapsulates the "global" lock instance of the DaVinci Base framework.
    /// </summary>
    public static class ServiceLock
    {
        /// <summary>
        /// Gets the singleton instance of the service lock.
        /// </summary>
        /// <value>The instance.</value>
        public static ReentrantLock Instance
        {
            get { return Lock; }
        }

        /// <summary>
        /// One static instance shared by every caller in the process. Code that nests it with other
        /// locks must always take them in the same order to avoid deadlock.
        /// </summary>
        private static readonly ReentrantLock Lock = new ReentrantLock("ServiceLock");
    }
}
