/*
 * Builds a liquid-head purge process by creating three reservers (dosing module, liquid dosing
 * head by id, pump), a normal step list and an abort step list, and handing all three collections
 * to the injected process factory delegate. The reserver objects are shared: each step receives
 * the same instances that go into the reserver list, so steps read their reservations from those
 * reservers. Most steps come from the dosing step factory and are wrapped so their dosing abort
 * reasons are translated into purge abort reasons by MapAbortReason, while the purge step itself
 * is built directly. Each step is paired with a PurgeProcessStepIdentifier key.
 */
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Collections.Generic;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess
{
    public class PurgeProcessFactory : IPurgeProcessFactory
    {
        private readonly IDosingStepFactory _dosingStepFactory;
        private readonly IPumpService _pumpService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly IDosingModuleService _dosingModuleService;
        private readonly IDosingHeadReserverFactory _dosingHeadReserverFactory;
        /// <summary>
        /// Delegate that turns the step list, the abort step list and the reserver list, in that
        /// parameter order, into the process; because it is injected, the concrete process type is
        /// chosen by the caller rather than here.
        /// </summary>
        private readonly Factory<IList<KeyValuePair<PurgeProcessStepIdentifier, object>>, IList<KeyValuePair<PurgeProcessStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<PurgeProcessAbortReason, PurgeProcessStepIdentifier>> _processFactory;

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
             "Microsoft.Design",
             "CA1006:DoNotNestGenericTypesInMemberSignatures",
             Justification = "Convenience to facilitate testing.")]
        public PurgeProcessFactory(
            IDosingStepFactory dosingStepFactory, 
            IPumpService pumpService, 
            ILiquidDosingHeadDataService liquidDosingHeadDataService, 
            IDosingModuleService dosingModuleService, 
            IDosingHeadReserverFactory dosingHeadReserverFactory,
            Factory<IList<KeyValuePair<PurgeProcessStepIdentifier, object>>, IList<KeyValuePair<PurgeProcessStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<PurgeProcessAbortReason, PurgeProcessStepIdentifier>> processFactory)
        {
            // ThrowIfNull returns its argument, so each field is validated and assigned in one
            // call and a missing dependency fails at construction rather than when a process is
            // built.
            _dosingStepFactory = ParameterHelper.ThrowIfNull(dosingStepFactory, "dosingStepFactory");
            _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingHeadReserverFactory = ParameterHelper.ThrowIfNull(dosingHeadReserverFactory, "dosingHeadReserverFactory");
            _processFactory = ParameterHelper.ThrowIfNull(processFactory, "processFactory");
        }

        /// <summary>
        /// Every call creates fresh reservers and steps, so two processes never share step or
        /// reserver instances; purgeDurationInMilliseconds reaches only the purge step and
        /// dosingHeadId only the head reserver.
        /// </summary>
        public IProcess<PurgeProcessAbortReason, PurgeProcessStepIdentifier> CreatePurgeProcess(uint purgeDurationInMilliseconds, Guid dosingHeadId)
        {
            var dosingModuleReserver = CreateDosingModuleReserver();
            var dosingHeadReserver = CreateDosingHeadReserver(dosingHeadId);
            var pumpReserver = CreatePumpReserver();

            // The reservers in this list are the same objects passed to the steps below, which is
            // what ties each step's reservation reads to the reservers handed to the process.
            var reservers = new List<IReserver>
                                {
                                    dosingModuleReserver,
                                    dosingHeadReserver,
                                    pumpReserver
                                };

            // Order: suspend automatic pressure release, build pressure using pump and head, purge
            // the head, then resume automatic pressure release, so the resume at the end pairs
            // with the suspend at the start.
            var steps = new List<KeyValuePair<PurgeProcessStepIdentifier, object>>
                            {
                                CreateSuspendAutomaticPressureReleaseStep(pumpReserver),
                                CreateBuildPressureStep(dosingHeadReserver, pumpReserver),
                                CreatePurgeStep(dosingHeadReserver, dosingModuleReserver, purgeDurationInMilliseconds),                                
                                CreateResumeAutomaticPressureReleaseStep(pumpReserver)
                            };

            // The abort list gets its own resume step instance rather than reusing the one in the
            // normal list, so the two lists share no step object; resume is placed before the
            // abort step.
            var abortSteps = new List<KeyValuePair<PurgeProcessStepIdentifier, object>>
                                  {
                                      CreateAbortStepResumeAutomaticPressureRelease(pumpReserver),
                                      CreateAbortStep(pumpReserver)
                                  };

            return _processFactory(steps, abortSteps, reservers);
        }

        private ReservableResourceReserver<Guid> CreateDosingModuleReserver()
        {
            // The module and pump reservers are generic ReservableResourceReserver<Guid> built
            // over the service itself plus a descriptive name.
            return new ReservableResourceReserver<Guid>(_dosingModuleService, "Dosing module service");
        }

        private IDosingHeadReserver CreateDosingHeadReserver(Guid dosingHeadId)
        {
            // The head type is fixed to Liquid, matching the liquid dosing head data service the
            // purge step reads its algorithm data from.
            return _dosingHeadReserverFactory.CreateDosingHeadReserver(DosingHeadType.Liquid, dosingHeadId);
        }

        private ReservableResourceReserver<Guid> CreatePumpReserver()
        {
            return new ReservableResourceReserver<Guid>(_pumpService, "Pump service");
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreateSuspendAutomaticPressureReleaseStep(ReservableResourceReserver<Guid> pumpReserver)
        {
            var suspendAutomaticPressureReleaseStep = _dosingStepFactory.CreateSuspendAutomaticPressureReleaseStep(pumpReserver);

            // Wrapping lets a step that reports DosingProcessAbortReason sit in a process typed on
            // PurgeProcessAbortReason; MapAbortReason does the translation.
            var step = new AbortReasonDecoratorStep<DosingProcessAbortReason, PurgeProcessAbortReason>(suspendAutomaticPressureReleaseStep, MapAbortReason);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.SuspendAutomaticPressureReleaseStep, step);
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreateBuildPressureStep(IDosingHeadReserver dosingHeadReserver, ReservableResourceReserver<Guid> pumpReserver)
        {
            var buildPressureStep = _dosingStepFactory.CreateBuildPressureStep(pumpReserver, dosingHeadReserver);

            var step = new AbortReasonDecoratorStep<DosingProcessAbortReason, PurgeProcessAbortReason>(buildPressureStep, MapAbortReason);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.BuildPressureStep, step);
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreatePurgeStep(IDosingHeadReserver dosingHeadReserver, ReservableResourceReserver<Guid> dosingModuleReserver, uint purgeDurationInMilliseconds)
        {
            // PurgeStep already derives from StepBase<PurgeProcessAbortReason>, so it is added
            // without the abort-reason wrapper; it gets the liquid data service to read parameters
            // and the module service to write them and purge.
            var step = new PurgeStep(dosingHeadReserver, dosingModuleReserver, _liquidDosingHeadDataService, _dosingModuleService, purgeDurationInMilliseconds);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.PurgeLiquidHeadStep, step);
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreateResumeAutomaticPressureReleaseStep(ReservableResourceReserver<Guid> pumpReserver)
        {
            var resumeAutomaticPressureReleaseStep = _dosingStepFactory.CreateResumeAutomaticPressureReleaseStep(pumpReserver);

            var step = new AbortReasonDecoratorStep<DosingProcessAbortReason, PurgeProcessAbortReason>(resumeAutomaticPressureReleaseStep, MapAbortReason);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.ResumeAutomaticPressureReleaseStep, step);
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreateAbortStepResumeAutomaticPressureRelease(ReservableResourceReserver<Guid> pumpReserver)
        {
            // Same factory method as the normal resume step, but registered under a distinct abort
            // identifier.
            var step = _dosingStepFactory.CreateResumeAutomaticPressureReleaseStep(pumpReserver);

            var wrappedStep = new AbortReasonDecoratorStep<DosingProcessAbortReason, PurgeProcessAbortReason>(step, MapAbortReason);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.AbortStepResumeAutomaticPressureRelease, wrappedStep);
        }

        private KeyValuePair<PurgeProcessStepIdentifier, object> CreateAbortStep(ReservableResourceReserver<Guid> pumpReserver)
        {
            var abortStep = _dosingStepFactory.CreateAbortWithoutDosingLiftStepWithoutIonizing(pumpReserver, null);

            var step = new AbortReasonDecoratorStep<DosingProcessAbortReason, PurgeProcessAbortReason>(abortStep, MapAbortReason);

            return new KeyValuePair<PurgeProcessStepIdentifier, object>(PurgeProcessStepIdentifier.AbortStep, step);
        }

        /// <summary>
        /// Only RfidTagError and PumpError have purge counterparts: a wrapped step reporting
        /// DosingProcessAbortReason.PumpError surfaces as PurgeProcessAbortReason.PumpError, while
        /// any other reason throws NotSupportedException when the mapping is invoked.
        /// </summary>
        private static PurgeProcessAbortReason MapAbortReason(DosingProcessAbortReason stepAbortReason)
        {
            switch (stepAbortReason)
            {
                case DosingProcessAbortReason.RfidTagError:
                    return PurgeProcessAbortReason.RfidTagError;

                case DosingProcessAbortReason.PumpError:
                    return PurgeProcessAbortReason.PumpError;

                default:
                    throw new NotSupportedException("The abort reason was not expected: " + stepAbortReason);
            }
        }
    }
}
