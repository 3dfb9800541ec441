using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Carries the input that a LabX element reports to the host.
    /// </summary>
    public class NotifyingInputEventArgs : EventArgs
    {
        public NotifyingInputEventArgs(LabXElementInputData inputData)
        {
            InputData = inputData;
        }

        public LabXElementInputData InputData { get; private set; }
    }
}
