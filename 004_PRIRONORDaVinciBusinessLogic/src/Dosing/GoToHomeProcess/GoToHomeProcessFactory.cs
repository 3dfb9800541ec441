/*
 * Builds go-home processes for a Q3 dosing module, which move the dosing lift to position 0 and
 * decouple the dosing head. Each process gets reservers for the dosing module, the dosing lift and
 * the antistatic service. Reservers supplied by the caller are reused, and missing ones are
 * created here. Steps come from the injected steps factory. The finished step lists, plus only the
 * reservers created here, are handed to the injected process factory. The cancelable and
 * not-cancelable variants differ only in which lift-move step is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess
{
    public class GoToHomeProcessFactory : IGoToHomeProcessFactory
    {
        /// <summary>
        /// Target lift position handed to the move step in both variants.
        /// </summary>
        private const int HomePositionInMillimeter = 0;

        /// <summary>
        /// Resource names passed to the reservers created in CreateReservationHandlers, one per
        /// reserved resource.
        /// </summary>
        private const string DosingModuleServiceResourceName = "DosingModuleService";
        private const string DosingLiftServiceResourceName = "DosingLiftService";
        private const string AntistaticServiceResourceName = "AntistaticService";

        private readonly IGoToHomeStepsFactory _stepsFactory;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IDosingLiftService _dosingLiftService;
        private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;

        /// <summary>
        /// Called with the cleanupBack steps, the cleanupFront steps and the reservers the process
        /// owns, in that order.
        /// </summary>
        private readonly Factory<IList<KeyValuePair<GoToHomeProcessStepIdentifier, object>>,
                                IList<KeyValuePair<GoToHomeProcessStepIdentifier, object>>,
                                IEnumerable<IReserver>,
                                IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier>> _processFactory;

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
                         Justification = "Convenience to facilitate testing.")]
        public GoToHomeProcessFactory(IGoToHomeStepsFactory stepsFactory,
                                      IDosingModuleService dosingModuleService,
                                      IDosingLiftService dosingLiftService,
                                      IResourceManager<IAntistaticService> antistaticServiceResourceManager,
                                      Factory<IList<KeyValuePair<GoToHomeProcessStepIdentifier, object>>,
                                              IList<KeyValuePair<GoToHomeProcessStepIdentifier, object>>,
                                              IEnumerable<IReserver>,
                                              IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier>
                                              > processFactory)
        {
            _stepsFactory = ParameterHelper.ThrowIfNull(stepsFactory, "stepsFactory");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
            _processFactory = ParameterHelper.ThrowIfNull(processFactory, "processFactory");
            _antistaticServiceResourceManager = ParameterHelper.ThrowIfNull(antistaticServiceResourceManager, "antistaticServiceResourceManager");
        }

        public ReservationHandlers CreateReservationHandlers()
        {
            // Starting from NullReservationHandlers makes all three reservers new. The result is a
            // full set the caller can later pass to CreateCancelableProcess or
            // CreateNotCancelableProcess.
            return CreateReservationHandlers(ReservationHandlers.NullReservationHandlers);
        }

        private ReservationHandlers CreateReservationHandlers(ReservationHandlers reservationHandlers)
        {
            // Each reserver already present in reservationHandlers is kept by reference. Only null
            // slots are filled, with a new reserver built on the matching service or resource
            // manager.
            var dosingModuleReserver = reservationHandlers.DosingModuleReserver ??
                                       new ReservableResourceReserver<Guid>(_dosingModuleService,
                                                                            DosingModuleServiceResourceName);

            var dosingLiftReserver = reservationHandlers.DosingLiftReserver ??
                                     new ReservableResourceReserver<Guid>(_dosingLiftService,
                                                                          DosingLiftServiceResourceName);

            var antistaticReserver = reservationHandlers.AntistaticReserver ??
                                     new ManagedResourceReserver<IAntistaticService>(_antistaticServiceResourceManager,
                                                                                     AntistaticServiceResourceName);

            return new ReservationHandlers(dosingModuleReserver, dosingLiftReserver, antistaticReserver);
        }

        public IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateNotCancelableProcess()
        {
            return CreateProcess(ReservationHandlers.NullReservationHandlers, false);
        }

        public IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateNotCancelableProcess(
            ReservationHandlers reservationHandlers)
        {
            // A null argument is treated like no external reservers, so every reserver is created
            // here and owned by the process.
            return CreateProcess(reservationHandlers ?? ReservationHandlers.NullReservationHandlers, false);
        }

        public IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateCancelableProcess()
        {
            return CreateProcess(ReservationHandlers.NullReservationHandlers, true);
        }

        public IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier> CreateCancelableProcess(
            ReservationHandlers reservationHandlers)
        {
            return CreateProcess(reservationHandlers ?? ReservationHandlers.NullReservationHandlers, true);
        }

        private IProcess<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier>
                CreateProcess(ReservationHandlers externalReservationHandlers, bool cancelable)
        {
            // The module type is checked on every call, before any reserver or step is created.
            // Any type other than Q3 throws NotSupportedException.
            if (_dosingModuleService.ModuleType != DosingModuleType.Q3)
            {
                throw new NotSupportedException("GoToHomeProcess is only supported for Q3 Module.");
            }

            ReservationHandlers reservationHandlers = CreateReservationHandlers(externalReservationHandlers);

            var cleanupBackSteps = new List<KeyValuePair<GoToHomeProcessStepIdentifier, object>>();
            var cleanupFrontSteps = new List<KeyValuePair<GoToHomeProcessStepIdentifier, object>>();

            // Only this step depends on the cancelable flag; the decouple step is the same in both
            // variants.
            IStep<GoToHomeProcessAbortReason> moveDosingLiftStep = cancelable
                ? _stepsFactory.CreateCancelableMoveDosingLiftStep(reservationHandlers.DosingLiftReserver, HomePositionInMillimeter)
                : _stepsFactory.CreateNotCancelableMoveDosingLiftStep(reservationHandlers.DosingLiftReserver, HomePositionInMillimeter);
            IStep<GoToHomeProcessAbortReason> decoupleDosingHeadStep = _stepsFactory.CreateDecoupleDosingHeadStep(reservationHandlers.DosingModuleReserver);

            // Order within cleanupBackSteps: the lift moves home first, then the head is
            // decoupled.
            cleanupBackSteps.Add(
                new KeyValuePair<GoToHomeProcessStepIdentifier, object>(GoToHomeProcessStepIdentifier.MoveDosingLiftToHomeStep,
                                                                        moveDosingLiftStep));

            cleanupBackSteps.Add(
                new KeyValuePair<GoToHomeProcessStepIdentifier, object>(GoToHomeProcessStepIdentifier.DecoupleDosingHeadStep,
                                                                        decoupleDosingHeadStep));

            // A second DecoupleDosingHeadStep instance is built because each instance keeps its
            // own callback, abort reason and exception.
            IStep<GoToHomeProcessAbortReason> decoupleDosingHeadStepRollback = _stepsFactory.CreateDecoupleDosingHeadStep(reservationHandlers.DosingModuleReserver);

            // cleanupFrontSteps holds only this decouple step. Both lists use the same dosing
            // module reserver.
            cleanupFrontSteps.Add(
                new KeyValuePair<GoToHomeProcessStepIdentifier, object>(GoToHomeProcessStepIdentifier.DecoupleDosingHeadStep,
                                                                        decoupleDosingHeadStepRollback));

            // Except drops the reservers that came from the caller, using its default equality, so
            // the process gets only those created above. Example: if the caller supplies only a
            // lift reserver, the list holds the new dosing module and antistatic reservers. No
            // step here uses the antistatic reserver; it reaches the process only through this
            // list.
            var localResers = reservationHandlers.Reservers.Except(externalReservationHandlers.Reservers);
            return _processFactory(cleanupBackSteps, cleanupFrontSteps, localResers);
        }
    }
}
