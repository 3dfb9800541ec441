using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    /// <summary>
    /// Raised when a weighing task has added a result.
    /// </summary>
    public class ResultAddedEventArgs : EventArgs
    {
        public ResultAddedEventArgs(IWeighingResult weighingResult, CustomUnitDefinition customUnitDefinition, bool automaticResultTransfer)
        {
            WeighingResult = weighingResult;
            CustomUnitDefinition = customUnitDefinition;
            AutomaticResultTransfer = automaticResultTransfer;
        }

        public IWeighingResult WeighingResult { get; private set; }

        public CustomUnitDefinition CustomUnitDefinition { get; private set; }

        /// <summary>
        /// Whether the method transfers each result automatically (the method's AutomaticWeightTransfer).
        /// </summary>
        public bool AutomaticResultTransfer { get; private set; }
    }
}
