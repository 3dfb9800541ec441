using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using System;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Gui view model responding to weighing input relevant LabX contracts.
    /// </summary>
    public interface ILabXWeighingViewModel : ILabXWindowViewModel<ShowWeighingScreenRequest>,
            ILabXDataViewModel<IWeighingInConfiguration>, ILabXDataViewModel<InstructionLinesData>, 
            ILabXDataViewModel<string[]> {

        /// <summary>
        /// Gets or sets the VialPlaced rfid command action.
        /// </summary>
        Action VialPlacedAction { get; set; }

        /// <summary>
        /// Gets the instruction text.
        /// </summary>
        string Instruction { get; }

        /// <summary>
        /// Gets the instruction comment.        
        /// </summary>
        string InstructionComment { get; }
    }
}
