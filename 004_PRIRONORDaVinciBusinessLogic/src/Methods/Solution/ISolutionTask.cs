using System;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Interface for Solution Task.
    /// </summary>
    public interface ISolutionTask : IDosingTask
    {
        /// <summary>
        /// Gets or sets the expiry date.
        /// </summary>
        DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Gets or sets the production date.
        /// </summary>
        DateTime? ProductionDate { get; set; }

        /// <summary>
        /// Gets or sets the stock solution concentration.
        /// </summary>
        ValueWithPrecision StockSolutionConcentration { get; set; }

        /// <summary>
        /// Gets or sets the stock solution concentration unit.
        /// </summary>
        string StockSolutionConcentrationUnit { get; set; }

        /// <summary>
        /// Updates the current item from the solute dosing head.
        /// </summary>
        /// <param name="dosingHeadSubstanceData">The dosing head substance data.</param>
        void UpdateCurrentItemFromSoluteDosingHead(DosingHeadSubstanceData dosingHeadSubstanceData);

        /// <summary>
        /// Updates the current item from the solvent dosing head.
        /// </summary>
        /// <param name="dosingHeadType">Type of the dosing head.</param>
        /// <param name="dosingHeadSubstanceData">The dosing head substance data.</param>
        void UpdateCurrentItemFromSolventDosingHead(DosingHeadType dosingHeadType, DosingHeadSubstanceData dosingHeadSubstanceData);
    }
}
