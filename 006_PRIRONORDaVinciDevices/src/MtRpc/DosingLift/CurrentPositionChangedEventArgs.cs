/*
 * Event data that carries one lift position as a float; the dosing lift mock raises it after every
 * simulated movement step.
 */
namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingLift
{
    using System;

    public class CurrentPositionChangedEventArgs : EventArgs
    {
        public CurrentPositionChangedEventArgs(float currentPosition)
        {
            this.CurrentPosition = currentPosition;
        }

        public float CurrentPosition { get; private set; }
    }
}
