/*
 * Creates a dosing head reserver of a given head type, either for a head id or from an existing
 * reservation id.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public interface IDosingHeadReserverFactory
    {
        IDosingHeadReserver CreateDosingHeadReserver(DosingHeadType dosingHeadType, Guid headId);
        IDosingHeadReserver CreateDosingHeadReserverFromReservation(DosingHeadType dosingHeadType, Guid reservationId);
    }
}
