/*
 * Event arguments for a finished action: a null exception, which the parameterless constructor
 * passes, means success, and FinishedWithError is derived from it.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public class BluetoothActionFinishedEventArgs : EventArgs
    {
        public BluetoothActionFinishedEventArgs()
            : this(null)
        { }

        public BluetoothActionFinishedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public bool FinishedWithError => Exception != null;
        public Exception Exception { get; private set; }
    }
}
