/*
 * Holds the optional reservers for the dosing module, dosing lift and antistatic service. It
 * exposes each one, and the non-null ones as a list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    public sealed class ReservationHandlers
    {
        /// <summary>
        /// All three reservers are null here, so its Reservers list is empty. The process factory
        /// treats it as the case where the caller supplied nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
                         Justification = "ReservationHandlers is immutable")]
        public static readonly ReservationHandlers NullReservationHandlers =
            new ReservationHandlers(null, null, null);

        private readonly List<IReserver> _reservers;

        public ReservationHandlers(IReservableResourceReserver<Guid> dosingModuleReserver,
                                   IReservableResourceReserver<Guid> dosingLiftReserver,
                                   IReservableResourceReserver<IAntistaticService> antistaticReserver)
        {
            DosingModuleReserver = dosingModuleReserver;
            DosingLiftReserver = dosingLiftReserver;
            AntistaticReserver = antistaticReserver;
            // Nulls are filtered out, leaving the non-null reservers in the order dosing module,
            // lift, antistatic.
            _reservers = new List<IReserver>(new IReserver[] { dosingModuleReserver, dosingLiftReserver, antistaticReserver }
                                            .Where(reserver => reserver != null));
        }

        public IReservableResourceReserver<Guid> DosingModuleReserver { get; private set; }

        public IReservableResourceReserver<Guid> DosingLiftReserver { get; private set; }

        public IReservableResourceReserver<IAntistaticService> AntistaticReserver { get; private set; }

        public IEnumerable<IReserver> Reservers
        {
            get
            {
                // A new list is returned on every read, so callers cannot change the stored
                // reservers.
                return _reservers.ToList();
            }
        }
    }
}
