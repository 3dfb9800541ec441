/*
 * Reserver for a dosing head that provides a Guid reservation and reports its head type.
 */
using System;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface IDosingHeadReserver : IReserver, IReservationProvider<Guid>
    {
        DosingHeadType DosingHeadType { get; }
    }
}
