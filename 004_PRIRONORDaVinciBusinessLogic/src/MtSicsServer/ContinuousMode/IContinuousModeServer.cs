/*
 * A disposable server that is given its client's writable SICS port through SetClientPort.
 */
using System;
using PRIRONOR.DaVinci.Base.Communication;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
    public interface IContinuousModeServer : IDisposable
    {
        void SetClientPort(IWritableSicsPort writableSicsPort);
    }
}
