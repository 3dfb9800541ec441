using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Tells whether the service tool (LARS) is now connected.
    /// </summary>
    public class IsLarsConnectedChangedEventArgs : EventArgs
    {
        public IsLarsConnectedChangedEventArgs(bool isLarsConnected)
        {
            IsLarsConnected = isLarsConnected;
        }

        public bool IsLarsConnected { get; private set; }
    }
}
