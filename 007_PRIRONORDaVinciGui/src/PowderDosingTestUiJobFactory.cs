/*
 * Creates powder dosing test UI jobs. The GUI worker, display conditions, routine test GUI
 * service, data validator and loadcell are given once, and every job this factory makes shares
 * those same instances. Each call adds its own test and test GUI service.
 */
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    public class PowderDosingTestUiJobFactory : IPowderDosingTestUiJobFactory
    {
        private readonly IWorker _guiWorker;
        private readonly IUiJobDisplayConditions _uiJobDisplayConditions;
        private readonly IRoutineTestGuiService _routineTestGuiService;
        private readonly IPowderDosingTestDataValidator _powderDosingTestDataValidator;
        private readonly ILoadcell _loadcell;

        /// <summary>
        /// Each dependency passes through ThrowIfNull before it is stored, so the creation method
        /// below can pass the fields on without checking them again.
        /// </summary>
        public PowderDosingTestUiJobFactory(
            IWorker guiWorker,
            IUiJobDisplayConditions uiJobConditions,
            IRoutineTestGuiService routineTestGuiService,
            IPowderDosingTestDataValidator powderDosingTestDataValidator, 
            ILoadcell loadcell)
        {
            _guiWorker = guiWorker.ThrowIfNull("guiWorker");
            _uiJobDisplayConditions = uiJobConditions.ThrowIfNull("uiJobDisplayConditions");
            _routineTestGuiService = routineTestGuiService.ThrowIfNull("routineTestGuiService");
            _powderDosingTestDataValidator = powderDosingTestDataValidator.ThrowIfNull("powderDosingTestDataValidator");
            _loadcell = loadcell.ThrowIfNull("loadcell");
        }

        /// <summary>
        /// Each call builds a new job; the two arguments are passed on unchecked, placed between
        /// the routine service and the validator.
        /// </summary>
        public IPowderDosingTestUiJob CreateUiJob(IPowderDosingTestGuiService powderDosingTestGuiService, PowderDosingTest powderDosingTest)
        {
            return new PowderDosingTestUiJob(_guiWorker, _uiJobDisplayConditions, _routineTestGuiService, powderDosingTestGuiService, powderDosingTest, _powderDosingTestDataValidator, _loadcell);
        }
    }

}
