/*
 * Collects dosing-lift and sample-changer steps into a main list and a post-abort list, then hands
 * both lists and the reservers those steps use to a process factory. Each Add method builds a step
 * bound to one reserver per device, created on first use, so the first step for a device fixes its
 * reserver and any later With call for that device throws. A step whose abort reason type differs
 * from the process abort reason type is wrapped in an AbortReasonDecoratorStep using the supplied
 * mapper, while a step with a matching type is added unwrapped. Build requires at least one main
 * step and passes only the reservers that were set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

/// <summary>
/// Fluent builder: every public method returns this, so calls can be chained before Build.
/// </summary>
public class DosingProcessBuilder<TProcessAbortReason, TStepIdentifier> : IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier>
    where TProcessAbortReason : struct where TStepIdentifier : struct
{
    private readonly IDosingLiftService _dosingLiftService;
    private readonly ISampleChangerService _sampleChangerService;
    /// <summary>
    /// Receives the main steps, the post-abort steps and the reservers, and returns the process;
    /// Build passes it the builder's own step lists.
    /// </summary>
    private readonly Factory<IList<KeyValuePair<TStepIdentifier, object>>, IList<KeyValuePair<TStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<TProcessAbortReason, TStepIdentifier>> _processFactory;

    /// <summary>
    /// Pairs of step identifier and step object (the step itself or its decorator), in the order
    /// the Add methods were called; duplicate identifiers are not checked.
    /// </summary>
    private readonly List<KeyValuePair<TStepIdentifier, object>> _steps;
    /// <summary>
    /// Filled only by AddMoveToHomePostAbortStep and kept apart from the main steps.
    /// </summary>
    private readonly List<KeyValuePair<TStepIdentifier, object>> _postAbortSteps;
    /// <summary>
    /// Null until a With call or the first sample-changer step sets it; while null, the sample
    /// changer is left out of the reservers passed to the process.
    /// </summary>
    private IReservableResourceReserver<Guid> _sampleChangerReserver;
    /// <summary>
    /// Same rule as the sample-changer reserver, for the dosing lift.
    /// </summary>
    private IReservableResourceReserver<Guid> _dosingLiftReserver;

    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public DosingProcessBuilder(IDosingLiftService dosingLiftService, ISampleChangerService sampleChangerService,
        Factory<IList<KeyValuePair<TStepIdentifier, object>>, IList<KeyValuePair<TStepIdentifier, object>>, IEnumerable<IReserver>, IProcess<TProcessAbortReason, TStepIdentifier>> processFactory)
    {
        _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
        _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");

        _processFactory = ParameterHelper.ThrowIfNull(processFactory, "processFactory");

        _steps = [];
        _postAbortSteps = [];
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithSpecificDosingLiftReserver(IReservableResourceReserver<Guid> reservableResourceReserver)
    {
        ParameterHelper.ThrowIfNull(reservableResourceReserver, "reservableResourceReserver");

        // Non-null means an earlier With call or an already added lift step set the reserver;
        // replacing it would leave earlier steps holding a different reserver than the process.
        if (_dosingLiftReserver != null)
        {
            throw new InvalidOperationException(
                "A reserver is already specified. Call the method before adding steps.");
        }
        _dosingLiftReserver = reservableResourceReserver;

        return this;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithExistingDosingLiftReservation(Guid reservationId)
    {
        if (_dosingLiftReserver != null)
        {
            throw new InvalidOperationException(
                "A reserver is already specified. Call the method before adding steps.");
        }
        // Uses a reservation id that was made elsewhere instead of creating a new reservation for
        // the lift.
        _dosingLiftReserver = new ReservableExistingReservationReserver<Guid>(reservationId, "DosingLift");

        return this;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftDetectVialStep(TStepIdentifier stepIdentifier, Action<decimal> onVialDetected,
        AbortReasonMapper<DetectVialAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        // From here on the lift reserver is fixed for this builder.
        var step = new DetectVialStep(_dosingLiftService, GetOrCreateDosingLiftReserver(), onVialDetected);
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }


    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftMoveToPositionStep(TStepIdentifier stepIdentifier, Func<decimal> funcTargetPositionInMillimeter,
        Action<decimal> onLiftPositioned, AbortReasonMapper<MoveLiftToPositionAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        var step = new MoveLiftToPositionStep(_dosingLiftService, GetOrCreateDosingLiftReserver(), funcTargetPositionInMillimeter, onLiftPositioned);
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftFineAdjustDosingHeadPositionStep(TStepIdentifier stepIdentifier, DosingLiftDirection dosingLiftDirection,
        Action<decimal> onLiftMovedByOffset,
        AbortReasonMapper<FineAdjustDosingHeadPositionAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        var step = new FineAdjustDosingHeadPositionStep(_dosingLiftService, GetOrCreateDosingLiftReserver(), dosingLiftDirection, onLiftMovedByOffset);

        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }


    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddMoveToHomePostAbortStep(TStepIdentifier stepIdentifier, Action<decimal> onLiftPositioned,
        AbortReasonMapper<MoveLiftToPositionAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        // The target position function always returns 0, so this step moves the lift to 0 mm; it
        // goes to the post-abort list and so does not satisfy the step check in Build.
        var step = new MoveLiftToPositionStep(_dosingLiftService, GetOrCreateDosingLiftReserver(), () => 0, onLiftPositioned);
        EnsureExpectedAbortReasonMappingAndAddPostAbortStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }

    private IReservableResourceReserver<Guid> GetOrCreateDosingLiftReserver()
    {
        // Creates the default reserver over the lift service only on first use, so every lift step
        // of this builder shares one reserver instance.
        _dosingLiftReserver ??= new ReservableResourceReserver<Guid>(_dosingLiftService, "DosingLift");

        return _dosingLiftReserver;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithSpecificSampleChangerReserver(IReservableResourceReserver<Guid> reservableResourceReserver)
    {
        ParameterHelper.ThrowIfNull(reservableResourceReserver, "reservableResourceReserver");

        if (_sampleChangerReserver != null)
        {
            throw new InvalidOperationException(
                "A reserver is already specified. Call the method before adding steps.");
        }
        _sampleChangerReserver = reservableResourceReserver;

        return this;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithExistingSampleChangerReservation(Guid reservationId)
    {
        if (_sampleChangerReserver != null)
        {
            throw new InvalidOperationException(
                "A reserver is already specified. Call the method before adding steps.");
        }
        _sampleChangerReserver = new ReservableExistingReservationReserver<Guid>(reservationId, "SampleChanger");

        return this;
    }

    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveStep(TStepIdentifier stepIdentifier, MoveDirection direction, int numberOfPositions,
        AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        var step = new MoveSampleChangerStep(_sampleChangerService, GetOrCreateSampleChangerReserver(), direction, numberOfPositions);
        // Passes AddStep explicitly, which is what the three-argument overload does as well.
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper, AddStep);

        return this;
    }


    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveToVialPositionStep(TStepIdentifier stepIdentifier, int vialPosition,
        AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        var step = new MoveSampleChangerToVialPositionStep(_sampleChangerService, GetOrCreateSampleChangerReserver(), vialPosition);
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }


    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveVialToPositionStep(TStepIdentifier stepIdentifier, int vialPosition, int targetPosition,
        AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper)
    {
        var step = new MoveSampleChangerVialToPositionStep(_sampleChangerService, GetOrCreateSampleChangerReserver(), vialPosition, targetPosition);
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper);

        return this;
    }


    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddAdjustSampleChangerStep(TStepIdentifier stepIdentifier, MoveDirection direction,
        SampleChangerAdjustmentMoveSize moveSize)
    {
        var step = new AdjustSampleChangerStep(_sampleChangerService, GetOrCreateSampleChangerReserver(), direction, moveSize);
        // The step's abort reason type is NoAbortReason, so a null mapper is replaced by
        // NoAbortReasonMapper unless the process abort reason type is NoAbortReason too, in which
        // case the step is added unwrapped.
        EnsureExpectedAbortReasonMappingAndAddStep<NoAbortReason>(stepIdentifier, step, null);

        return this;
    }

    private IReservableResourceReserver<Guid> GetOrCreateSampleChangerReserver()
    {
        // Same lazy creation as for the lift, over the sample-changer service.
        _sampleChangerReserver ??= new ReservableResourceReserver<Guid>(_sampleChangerService, "SampleChanger");

        return _sampleChangerReserver;
    }

    public IProcess<TProcessAbortReason, TStepIdentifier> Build()
    {
        // Post-abort steps alone do not count, so a builder holding only a move-to-home step still
        // throws here.
        if (_steps.Count == 0)
        {
            throw new InvalidOperationException("At least one step must be added.");
        }

        var reservers = BuildReservers();
        // Each call creates a new process from the current step lists and reservers.
        var process = _processFactory(_steps, _postAbortSteps, reservers);

        return process;
    }

    /// <summary>
    /// Adds the lift reserver first and then the sample-changer reserver, skipping null ones; with
    /// only sample-changer steps added, the result holds one reserver.
    /// </summary>
    private IEnumerable<IReserver> BuildReservers()
    {
        var reservers = new List<IReserver>();

        if (_dosingLiftReserver != null)
        {
            reservers.Add(_dosingLiftReserver);
        }
        if (_sampleChangerReserver != null)
        {
            reservers.Add(_sampleChangerReserver);
        }

        return reservers;
    }

    private void EnsureExpectedAbortReasonMappingAndAddStep<TStepAbortReason>(TStepIdentifier stepIdentifier, IStep<TStepAbortReason> step,
        AbortReasonMapper<TStepAbortReason, TProcessAbortReason> abortReasonMapper) where TStepAbortReason : struct
    {
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper, AddStep);
    }

    private void EnsureExpectedAbortReasonMappingAndAddPostAbortStep<TStepAbortReason>(TStepIdentifier stepIdentifier, IStep<TStepAbortReason> step,
        AbortReasonMapper<TStepAbortReason, TProcessAbortReason> abortReasonMapper) where TStepAbortReason : struct
    {
        EnsureExpectedAbortReasonMappingAndAddStep(stepIdentifier, step, abortReasonMapper, AddPostAbortStep);
    }

    /// <summary>
    /// Rules: if the step and process abort reason types are equal, the mapper must be null
    /// (ArgumentException otherwise) and the step is added as is; if they differ, a mapper is
    /// required and the step is wrapped in a decorator. For example, a MoveLiftToPositionStep in a
    /// process whose abort reason is MoveLiftToPositionAbortReason goes in directly, while in a
    /// process with any other abort reason type it needs a mapper.
    /// </summary>
    private static void EnsureExpectedAbortReasonMappingAndAddStep<TStepAbortReason>(TStepIdentifier stepIdentifier, IStep<TStepAbortReason> step,
        AbortReasonMapper<TStepAbortReason, TProcessAbortReason> abortReasonMapper, Action<TStepIdentifier, object> actionAddStep) where TStepAbortReason : struct
    {
        var expectedProcessAbortReasonType = typeof(TProcessAbortReason);
        var expectedStepAbortReasonType = typeof(TStepAbortReason);
        // The types are compared at run time because the generic constraints allow any struct for
        // both.
        var isSameReasonType = expectedProcessAbortReasonType == expectedStepAbortReasonType;
        if (!isSameReasonType)
        {
            if (expectedStepAbortReasonType == typeof(NoAbortReason) && abortReasonMapper == null)
            {
                // A step that reports NoAbortReason needs no caller-supplied mapper; the method
                // group is converted to NoAbortReasonMapper of the step's abort reason type.
                abortReasonMapper = NoAbortReasonMapper;
            }

            // Reached with a null mapper only when the step has a real abort reason type that
            // differs from the process type.
            ParameterHelper.ThrowIfNull(abortReasonMapper, "abortReasonMapper");
        }
        else if (abortReasonMapper != null)
        {
            throw new ArgumentException($"Abort reason mapper is not required if process abort reason is the same as the step abort reason.", nameof(abortReasonMapper));
        }

        if (isSameReasonType)
        {
            actionAddStep(stepIdentifier, step);
        }
        else
        {
            // The decorator takes the step's abort reason and converts it with the mapper into the
            // process abort reason type.
            var decoratorStep = new AbortReasonDecoratorStep<TStepAbortReason, TProcessAbortReason>(step, abortReasonMapper);
            actionAddStep(stepIdentifier, decoratorStep);
        }
    }

    /// <summary>
    /// Passed as a delegate to the static helper, which can therefore fill either list without
    /// knowing which one it is.
    /// </summary>
    private void AddStep(TStepIdentifier stepIdentifier, object step)
    {
        _steps.Add(new KeyValuePair<TStepIdentifier, object>(stepIdentifier, step));
    }

    private void AddPostAbortStep(TStepIdentifier stepIdentifier, object step)
    {
        _postAbortSteps.Add(new KeyValuePair<TStepIdentifier, object>(stepIdentifier, step));
    }

    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reason", Justification = "Parameter cannot be removed because it is required for delegate AbortReasonMapper<TStepAbortReason, TProcessAbortReason>.")]
    private static TProcessAbortReason NoAbortReasonMapper<TStepAbortReason>(TStepAbortReason reason)
    {
        throw new InvalidOperationException("{0} has no value to map.".FormatInvariant(typeof(TStepAbortReason).Name));
    }
}
