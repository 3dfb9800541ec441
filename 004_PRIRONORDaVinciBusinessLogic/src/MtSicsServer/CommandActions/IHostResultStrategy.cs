using System;
using PRIRONOR.DaVinci.BusinessLogic.Communication;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Strategy which creates and cancels host results.
    /// </summary>
    public interface IHostResultStrategy
    {
        /// <summary>
        /// Requests new HostResult
        /// </summary>
        /// <param name="timeout">Indicates time in ms, when sample had to be stabilized. </param>
        /// <param name="captureDelay">Indicates time in ms, when result will be recorded.</param>
        /// <param name="suppressAlibiId">If <c>true</c>, the alibi id dialog will not be shown, even if
        /// <see cref="PRIRONOR.DaVinci.BusinessLogic.Alibi.AlibiIdGeneratorSettings.AlibiIdOnWeighing"/> is set to <c>true</c>.
        /// If <c>false</c>, the alibi id dialog will be shown depending on the
        /// <see cref="PRIRONOR.DaVinci.BusinessLogic.Alibi.AlibiIdGeneratorSettings.AlibiIdOnWeighing"/> setting.</param>
        /// <param name="resultCallback">Callback which is fired when host result is available</param>
        void CreateHostResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<HostResultWithState> resultCallback);
        
        /// <summary>
        /// Cancels a pending CreateHostResult request. The timeout is a ushort, so it caps at 65535
        /// ms, about 65.5 s, while captureDelay is an int.
        /// </summary>
        void CancelHostResult();
    }
}
