/*
 * Creates DosingProcessBuilder instances that share the lift and sample-changer services, and
 * gives each builder a factory that turns its step lists and reservers into a Process. The
 * reservers a builder collects are combined through the resources reserver factory into one
 * reserver for a user process, and every process created this way receives the same background
 * worker.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

public class DosingProcessBuilderFactory : IDosingProcessBuilderFactory
{
    private readonly IDosingLiftService _dosingLiftService;
    private readonly ISampleChangerService _sampleChangerService;
    private readonly IResourcesReserverFactory _resourcesReserverFactory;
    private readonly IWorker _backgroundWorker;

    public DosingProcessBuilderFactory(IDosingLiftService dosingLiftService, ISampleChangerService sampleChangerService, IResourcesReserverFactory resourcesReserverFactory,
        IWorker backgroundWorker)
    {
        _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
        _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
        _resourcesReserverFactory = ParameterHelper.ThrowIfNull(resourcesReserverFactory, "resourcesReserverFactory");
        _backgroundWorker = ParameterHelper.ThrowIfNull(backgroundWorker, "backgroundWorker");
    }

    [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
    public IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> CreateBuilder<TProcessAbortReason, TStepIdentifier>() where TProcessAbortReason : struct where TStepIdentifier : struct
    {
        // The lambda captures this factory's fields and runs only when the builder's Build is
        // called; ToArray turns the builder's reserver sequence into the array the reserver
        // factory takes.
        return new DosingProcessBuilder<TProcessAbortReason, TStepIdentifier>(_dosingLiftService, _sampleChangerService,
            (steps, postAbortSteps, reservers) => new Base.Process.Process<TProcessAbortReason, TStepIdentifier>(
                steps, postAbortSteps, _resourcesReserverFactory.CreateResourcesReserverForUserProcess(reservers.ToArray()), _backgroundWorker));
    }
}
