using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Reset
{
    /// <summary>
    /// A service that provides different forms of device reset.
    /// </summary>
    public interface IResetService : IDisposable
    {
        /// <summary>
        /// Performs an Application Reset.
        /// </summary>
        /// <param name="formatOptions">The storage format option.</param>
        void PerformApplicationReset(ApplicationStorageFormatOptions formatOptions);

        /// <summary>
        /// Performs a factory reset.
        /// </summary>
        void PerformFactoryReset();

        /// <summary>
        /// Performs the type data reset.
        /// </summary>
        void PerformTypeDataReset();

        /// <summary>
        /// Reboots the application.
        /// </summary>
        void Reboot();
    }
}
