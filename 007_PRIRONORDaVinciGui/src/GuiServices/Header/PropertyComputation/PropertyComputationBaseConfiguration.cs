/*
 * Bundles the shared services that each header property computation passes to its base class. It
 * has a parameterless constructor and settable auto-properties only, so callers fill it, for
 * example with an object initializer, before handing it to the computations. Nothing here
 * validates the values, and a property that is never assigned stays null until a consumer reads
 * it.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;

    internal class PropertyComputationBaseConfiguration
    {
        //------------------------------------------------------------
        // Constructor
        //------------------------------------------------------------
        public PropertyComputationBaseConfiguration()
        {
        }

        //------------------------------------------------------------
        // Properties
        //------------------------------------------------------------
        public IDaVinciApplication DaVinciApplication
        {
            get;
            set;
        }

        public IApplicationGuiStateProvider ApplicationGuiStateProvider
        {
            get;
            set;
        }

        public ISystemMessageService SystemMessageService
        {
            get;
            set;
        }


        /// <summary>
        /// No property depends on another, so the assignment order does not matter.
        /// </summary>
        public ILevelingMonitor LevelingMonitor
        {
            get;
            set;
        }

        public IFlyInGuiService FlyInGuiService
        {
            get;
            set;
        }

        public IServiceModeController ServiceModeController
        {
            get;
            set;
        }


        public IGlobalProperties GlobalProperties
        {
            get;
            set;
        }
    }
}
