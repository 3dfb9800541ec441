/*
 * Builds dosing head reservers for the Powder, PowderTest and Liquid head types, each type mapped
 * to its own data service and a fixed resource name. A new reservation yields a DosingHeadReserver
 * bound to the matching service and head id. An existing reservation yields a
 * DosingHeadExistingReservationReserver, which uses no service and only carries the given
 * reservation id. Both methods first resolve the resource name, so an unsupported type throws
 * NotSupportedException before any reserver is created.
 */
using System;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// <seealso cref="IDosingHeadReserverFactory"/>
    /// </summary>
    public class DosingHeadReserverFactory : IDosingHeadReserverFactory
    {
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DosingHeadReserverFactory"/> class.
        /// </summary>
        public DosingHeadReserverFactory(
            IPowderDosingHeadDataService powderDosingHeadDataService,
            IPowderDosingTestHeadDataService powderDosingTestHeadDataService,
            ILiquidDosingHeadDataService liquidDosingHeadDataService)
        {
            _powderDosingHeadDataService = ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _powderDosingTestHeadDataService = ParameterHelper.ThrowIfNull(powderDosingTestHeadDataService, "powderDosingTestHeadDataService");
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
        }

        /// <summary>
        /// <seealso cref="IDosingHeadReserverFactory.CreateDosingHeadReserver"/>
        /// </summary>
        public IDosingHeadReserver CreateDosingHeadReserver(DosingHeadType dosingHeadType, Guid headId)
        {
            // Called before the service switch, so an unsupported type already throws here with
            // the same message the switch default would give.
            string resourceName = GetResourceName(dosingHeadType);

            IDosingHeadDataService dosingHeadDataService;
            // Each supported type maps to its own injected service; the PowderTest service is
            // stored through the IDosingHeadDataService variable like the other two.
            switch (dosingHeadType)
            {
                case DosingHeadType.Powder:
                    dosingHeadDataService = _powderDosingHeadDataService;
                    break;
                case DosingHeadType.PowderTest:
                    dosingHeadDataService = _powderDosingTestHeadDataService;
                    break;
                case DosingHeadType.Liquid:
                    dosingHeadDataService = _liquidDosingHeadDataService;
                    break;
                default:
                    string message = "{0}.{1} is not supported".FormatInvariant(
                    typeof(DosingHeadType).Name, dosingHeadType);

                    throw new NotSupportedException(message);
            }

            // Create a DosingHeadReserver instance.
            return new DosingHeadReserver(dosingHeadDataService, headId, dosingHeadType, resourceName);
        }

        /// <summary>
        /// <seealso cref="IDosingHeadReserverFactory.CreateDosingHeadReserverFromReservation"/>
        /// </summary>
        public IDosingHeadReserver CreateDosingHeadReserverFromReservation(DosingHeadType dosingHeadType, Guid reservationId)
        {
            // Only the resource name depends on the type here; the created reserver throws
            // ArgumentException if reservationId is Guid.Empty.
            string resourceName = GetResourceName(dosingHeadType);

            // Create a DosingHeadExistingReservationReserver instance.
            return new DosingHeadExistingReservationReserver(dosingHeadType, reservationId, resourceName);
        }

        /// <summary>
        /// Returns one of three fixed resource names, one per supported type, which the created
        /// reservers expose as ResourceName; any other type throws NotSupportedException.
        /// </summary>
        private static string GetResourceName(DosingHeadType dosingHeadType)
        {
            string resourceName;
            switch (dosingHeadType)
            {
                case DosingHeadType.Powder:
                    resourceName = "Powder dosing head data service";
                    break;
                case DosingHeadType.PowderTest:
                    resourceName = "Powder dosing test head data service";
                    break;
                case DosingHeadType.Liquid:
                    resourceName = "Liquid dosing head data service";
                    break;
                default:
                    string message = "{0}.{1} is not supported".FormatInvariant(
                    typeof(DosingHeadType).Name, dosingHeadType);

                    throw new NotSupportedException(message);
            }

            return resourceName;
        }
    }
}
