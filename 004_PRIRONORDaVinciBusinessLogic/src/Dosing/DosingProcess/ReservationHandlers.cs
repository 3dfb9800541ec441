/*
 * Bundles the optional reservers a dosing run may need behind named properties: antistatic, static
 * detection, dosing module, dosing lift, pump and dosing head. It also exposes the non-null ones
 * as one sequence, for code that handles them all the same way. The properties are set only in the
 * constructor. NullReservationHandlers is the instance with nothing to reserve.
 */
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public sealed class ReservationHandlers
  {
    private readonly List<IReserver> _reservers = new List<IReserver>();

    public ReservationHandlers(IReservableResourceReserver<IAntistaticService> antistaticReserver, IReservableResourceReserver<IStaticDetectionService> staticDetectionReserver, IReservableResourceReserver<Guid> dosingModuleReserver, IReservableResourceReserver<Guid> dosingLiftReserver, IReservableResourceReserver<Guid> pumpReserver, IDosingHeadReserver dosingHeadReserver)
    {
      this.AntistaticReserver = antistaticReserver;
      this.StaticDetectionReserver = staticDetectionReserver;
      this.DosingModuleReserver = dosingModuleReserver;
      this.DosingLiftReserver = dosingLiftReserver;
      this.PumpReserver = pumpReserver;
      this.DosingHeadReserver = dosingHeadReserver;
      // Null reservers are dropped, so the list keeps the constructor's order without the gaps;
      // for NullReservationHandlers it ends up empty.
      this._reservers = new List<IReserver>((new IReserver[] { antistaticReserver, staticDetectionReserver, dosingModuleReserver, dosingLiftReserver, pumpReserver, dosingHeadReserver }).Where(reserver => reserver != null));
    }

    [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification="ReservationHandlers is immutable")]
    public static readonly ReservationHandlers NullReservationHandlers = new ReservationHandlers(null, null, null, null, null, null);

    public IReservableResourceReserver<Guid> DosingModuleReserver { get; private set; }

    public IReservableResourceReserver<Guid> DosingLiftReserver { get; private set; }

    public IReservableResourceReserver<IAntistaticService> AntistaticReserver { get; private set; }

    public IReservableResourceReserver<IStaticDetectionService> StaticDetectionReserver { get; private set; }

    public IReservableResourceReserver<Guid> PumpReserver { get; private set; }

    public IDosingHeadReserver DosingHeadReserver { get; private set; }

    public IEnumerable<IReserver> Reservers
    {
      get
      {
        // Returns a copy, so callers can enumerate or alter the result without touching the
        // internal list.
        return this._reservers.ToList();
      }
    }
  }
}
