//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.Gui.GuiServices.DosingHeadDataGuiService
{
    /// <summary>
    /// Interface representation for the DosingHeadDataGuiService. 
    /// </summary>
    public interface IDosingHeadDataGuiService : IDisposable
    {
        /// <summary />
        void PrintReport(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary />
        void PrintReport(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary />
        void PrintLabel(PowderDosingHeadSubstanceData powderDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);

        /// <summary />
        void PrintLabel(LiquidDosingHeadSubstanceData liquidDosingHeadSubstanceData, DosingHeadProductionData dosingHeadProductionData);
    }
} 
