using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines dose step strategies for the process.
    /// </summary>
    public interface IDoseStepStrategy
    {
        /// <summary>
        /// Reads the rfid data from a currently coupled dosing head.
        /// </summary>
        /// <param name="readRfidDataFinished">The <see cref="AsyncCallback"/> for reporting the result of the asynchronous operation.</param>
        void ReadRfidData(AsyncCallback readRfidDataFinished);

        /// <summary>
        /// Updates and writes the rfid data to a currently coupled dosing head.
        /// </summary>
        /// <param name="weightInGram">The current weight in G.</param>
        /// <param name="updateAlgorithmParameter">If set to <c>true</c>, the algorithm parameters are updated.</param>
        /// <param name="writeRfidDataFinished">The <see cref="AsyncCallback"/> for reporting the result of the asynchronous operation.</param>
        void UpdateAndWriteRfidData(decimal weightInGram, bool updateAlgorithmParameter, AsyncCallback writeRfidDataFinished);

        /// <summary>
        /// Cancels an ongoing dosing.
        /// </summary>
        void CancelDosing();

        /// <summary>
        /// Starts the dosing with the given parameters.
        /// </summary>
        /// <param name="targetWeightG">The target weight in G.</param>
        /// <param name="lowerToleranceInPercent">The lower tolerance in percent.</param>
        /// <param name="upperToleranceInPercent">The upper tolerance in percent.</param>
        /// <param name="isSafePosEqualDosingPos">if set to <c>true</c> safe position and dosing position are the same, otherwise not.</param>
        /// <param name="dosingFinished">The <see cref="AsyncCallback{TResultType}" /> for reporting the result of the asynchronous operation.</param>
        void StartDosing(decimal targetWeightG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> dosingFinished);
    }
}
