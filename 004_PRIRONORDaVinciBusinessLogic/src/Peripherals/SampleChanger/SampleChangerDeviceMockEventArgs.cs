using System;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger
{
    /// <summary>
    /// Carries a sample changer position and status, which is never null.
    /// </summary>
    public class PositionAndStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAndStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="positionAndStatus">The position and status.</param>
        public PositionAndStatusChangedEventArgs(SampleChangerPositionAndStatus positionAndStatus)
        {
            // A null value is rejected here so that handlers never have to check for it.
            PositionAndStatus = ParameterHelper.ThrowIfNull(positionAndStatus, "positionAndStatus");
        }

        /// <summary>
        /// Sample information of the mtp
        /// </summary>
        public SampleChangerPositionAndStatus PositionAndStatus { get; private set; }
    }

    /// <summary>
    /// Carries a new adjustment distance for the sample changer; the value is stored as given, with
    /// no range check.
    /// </summary>
    public class AdjustmentDistanceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentDistanceChangedEventArgs"/> class.
        /// </summary>
        /// <param name="distance">The adjustement distance</param>
        public AdjustmentDistanceChangedEventArgs(int distance)
        {
            Distance = distance;
        }

        /// <summary>
        /// Distance
        /// </summary>
        public int Distance { get; private set; }
    }
}
