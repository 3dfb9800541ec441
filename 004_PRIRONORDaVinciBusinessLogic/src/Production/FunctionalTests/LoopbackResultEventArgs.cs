using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    /// <summary>
    /// Result of an interface loopback test, with a message for an error.
    /// </summary>
    public class LoopbackResultEventArgs : EventArgs
    {
        public LoopbackResultStatus ResultStatus { get; set; }

        public string Message { get; set; }
    }
}
