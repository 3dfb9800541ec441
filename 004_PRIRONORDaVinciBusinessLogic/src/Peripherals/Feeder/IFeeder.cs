/*
 * A feeder peripheral with a model, a software version and a status event. Each command, from
 * start and stop to feed, feed rate and discharge, returns a bool.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Feeder;
using PRIRONOR.DaVinci.Devices.Feeder.Generated;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder
{
    public interface IFeeder : IPeripheral
    {
        FeederModel Model { get; }

        string SoftwareVersion { get; }

        bool Start();

        /// <summary>
        /// The suppression lets the method keep the name Stop.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        bool Stop();

        bool Feed();

        bool SetFeedRate(FeedRateLevel level);

        bool Discharge();

        event EventHandler<FeederStatusEventArgs> StatusChanged;
    }
}
