/*
 * Declares a disposable service method that can be activated, deactivated and given a display unit
 * chosen from its available units.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    public interface IServiceMethod : IDisposable
    {
        void Activate();
        void Deactivate();
        IEnumerable<Devices.MtRpc.Weighing.WeightUnit> AvailableDisplayUnits { get; }
        Devices.MtRpc.Weighing.WeightUnit DisplayUnit { get; set; }
    }
}
