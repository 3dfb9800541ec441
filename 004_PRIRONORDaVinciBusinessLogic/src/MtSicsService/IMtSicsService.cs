/*
 * A disposable MT-SICS service with a Start call, its mode, a settable USB device SICS port and a
 * SendInitialI4 flag.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsService
{
    public interface IMtSicsService : IDisposable
    {
        MtSicsMode MtSicsServiceMode { get; }

        IWritableSicsPort UsbDeviceSicsPort { get; set; }

        bool SendInitialI4 { get; }

        void Start();
    }
}
