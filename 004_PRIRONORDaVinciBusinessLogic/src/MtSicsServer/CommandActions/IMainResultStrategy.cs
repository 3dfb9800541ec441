using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Strategy which creates and cancels main results.
    /// </summary>
    public interface IMainResultStrategy
    {
        /// <summary>
        /// Requests new MainResult
        /// </summary>
        /// <param name="timeout">Indicates time in ms, when sample had to be stabilized. </param>
        /// <param name="captureDelay">Indicates time in ms, when result will be recorded.</param>
        /// <param name="suppressAlibiId">If <c>true</c>, the alibi id dialog will not be shown, even if
        /// <see cref="PRIRONOR.DaVinci.BusinessLogic.Alibi.AlibiIdGeneratorSettings.AlibiIdOnWeighing"/> is set to <c>true</c>.
        /// If <c>false</c>, the alibi id dialog will be shown depending on the
        /// <see cref="PRIRONOR.DaVinci.BusinessLogic.Alibi.AlibiIdGeneratorSettings.AlibiIdOnWeighing"/> setting.</param>
        /// <param name="resultCallback">Callback which is fired when main result is available</param>
        void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResultWithState> resultCallback);
        
        /// <summary>
        /// Cancels a pending CreateMainResult request. As with host results, the ushort timeout
        /// allows at most 65535 ms and captureDelay is an int.
        /// </summary>
        void CancelMainResult();
    }
}
