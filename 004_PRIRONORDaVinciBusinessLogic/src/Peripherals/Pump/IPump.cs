/*
 * An updateable pressure pump. BuildPressure and ReleasePressure finish through an async callback
 * that carries a PumpStatus. A hold duration and a timeout reset govern held pressure, and status
 * updates arrive as events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump
{
    public interface IPump : IUpdateableDevice
    {
        event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        void BuildPressure(decimal pressure, AsyncCallback<PumpStatus> finishedCallback);

        void ReleasePressure(AsyncCallback<PumpStatus> finishedCallback);

        void SetPressureHoldDuration(int duration);

        void ResetPressureHoldTimeout();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        PumpStatus GetCurrentStatus();

        string Name { get; }

        bool IsDeviceReadyToUse { get; }

        /// <summary>
        /// PumpId is a Guid, separate from the serial number inherited from IUpdateableDevice.
        /// </summary>
        Guid PumpId { get; }

        PumpModel Model { get; }
    }
}
