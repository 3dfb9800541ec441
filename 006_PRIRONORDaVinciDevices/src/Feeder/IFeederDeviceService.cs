using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.Devices.Feeder
{
    /// <summary>
    /// Interface to control the feeder
    /// </summary>
    public interface IFeederDeviceService : IRpcDeviceService, IDisposable
    {
        /// <summary>
        /// Starts vibration with discharge time out and sets the feed rate to minimum.
        /// </summary>
        /// <returns>true, if successful</returns>
        bool Start();

        /// <summary>
        /// Stops vibration and sets feed rate to minimum.
        /// </summary>
        /// <returns>true, if successful</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId="Stop")]
        bool Stop();

        /// <summary>
        /// Starts vibration without time out and with minimum feed rate 
        /// until light barrier signal appears.
        /// </summary>
        /// <returns>true, if successfull</returns>
        bool Feed();

        /// <summary>
        /// Sets the feed rate.
        /// </summary>
        /// <param name="level">The feed rate level to be set.</param>
        /// <returns>true, if successful</returns>
        bool SetFeedRate(FeedRateLevel level);

        /// <summary>
        /// Stops feeding and starts vibration generation in size discharge mode.
        /// </summary>
        /// <returns>true, if successful</returns>
        bool Discharge();

        /// <summary>
        /// Gets raised when the status of the feeder has changed.
        /// </summary>
        event EventHandler<FeederStatusEventArgs> StatusChanged;
    }
}
